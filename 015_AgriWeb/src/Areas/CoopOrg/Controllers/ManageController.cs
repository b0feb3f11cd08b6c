/*
 * Manages cooperatives, which are T_Orgs nodes of type Cooper paired by id with an
 * E_Org_Cooperative row holding usercounts. List queries read T_Orgs, filtered to Cooper children
 * of the chosen parent. Get merges both rows into an E_Coopers form model, and Save writes both
 * rows. After Save and Delete, the coopcount of every ancestor listed in the org's fullid is
 * recounted in one transactional batch. GetParentMapData converts a parent's stored map geometry
 * into plain coordinate strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GARVIVEX.Web;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Data;
using AgriAdmin.Model;
using System.Linq.Expressions;
using GARVIVEX.Base;
using ServiceStack.Text;

namespace AgriWeb.Areas.CoopOrg.Controllers
{
    public class ManageController : FormController<E_Coopers>
    {
        public ActionResult List()
        {
            return View();
        }

        public string GetAllNodes()
        {
            // Builds the org tree from the node named 中华人民共和国 and returns it as JSON.
            TreeNode item = TreeHelper<T_Orgs>.GetAllNodes("中华人民共和国", 4, true);
            return JsonText(item);
        }

        protected override string AddWhere(string sql, List<PreParam> list)
        {
            var parentid = Request.Form["parentid"];
            // Only direct children of the given parent whose type is Cooper are listed.
            sql += " and parentid=@parentid and type='" + OrgNodeType.Cooper.ToString() + "'";
            list.Add(new PreParam("parentid", parentid));
            return sql;
        }
        public override string QueryField
        {
            get
            {
                // Centerpoint is read as text through AsText. Usercounts comes from the matching
                // E_Org_Cooperative row by id.
                return "id,text,AsText(centerpoint) centerpoint,(select usercounts from E_Org_Cooperative where id=T_Orgs.id) usercounts";
            }
        }
        /// <summary>
        /// The list reads T_Orgs even though the controller is typed on E_Coopers.
        /// </summary>
        public override string TableName
        {
            get
            {
                return "T_Orgs";
            }
        }
        public override string Get(int id)
        {
            var model = DB.Get<T_Orgs>(id);
            var cooper = DB.Get<E_Org_Cooperative>(id);
            // The org row is serialised and re-read as E_Coopers, so fields with the same names
            // carry over. Usercounts is then copied in only when an extension row exists.
            var modelstr = GetModelString<T_Orgs>(model);
            var entity = GetFormModel<E_Coopers>(modelstr);
            if (cooper != null)
                entity.usercounts = cooper.usercounts;
            return JsonText(entity);
        }

        public override string Save()
        {
            var type = Request.Form["FuncType"];
            var data = Request.Form["FormData"];
            // The same FormData JSON is deserialised twice. The org and the extension row each
            // take the fields they share with it.
            var model = ServiceStack.Text.JsonSerializer.DeserializeFromString<T_Orgs>(data);
            var cooper = ServiceStack.Text.JsonSerializer.DeserializeFromString<E_Org_Cooperative>(data);

            if (type != "Modify")
            {
                // The id comes from the sequence before the tree insert, so the extension row can
                // reuse it.
                model.id = DBFactory.DefaultSequence.nextval("orgauth_sequece");
                TreeHelper<T_Orgs>.Add<OrgNodeType>(model);
                DB.AddExtension(new E_Org_Cooperative
                {
                    id = model.id,
                    usercounts = cooper.usercounts
                });
            }
            else
            {
                DB.Update(model);
                if (DB.Exist<E_Org_Cooperative>(s => s.id == model.id))
                {
                    // On modify, the extension row is updated if present and created otherwise.
                    // Every cooperative therefore ends up with one.
                    DB.Update<E_Org_Cooperative>(s => new E_Org_Cooperative() { usercounts = cooper.usercounts }, s => s.id == model.id);
                }
                else
                {
                    DB.AddExtension(new E_Org_Cooperative
                    {
                        id = model.id,
                        usercounts = cooper.usercounts
                    });
                }
            }

            var updateSql = "";
            var fullidArr = model.fullid.Split('.');
            // Each numeric fullid segment other than the org's own id gets its coopcount
            // recounted. For example, fullid "1.5.12" for org 12 updates orgs 1 and 5. The count
            // covers Cooper orgs whose fullid, with a dot prepended, contains ".5.".
            foreach (string val in fullidArr)
            {
                int orgid;
                if (val != model.id.ToString() && int.TryParse(val, out orgid))
                {
                    updateSql += "update T_Orgs set coopcount= (select countvalue from (select count(1) countvalue from T_Orgs where type='Cooper' and concat('.',fullid) like '%." + orgid + ".%') counttable) where id='" + orgid + "';";
                }
            }
            DB.TransExcute(updateSql);
            return JsonText(model);
        }

        public override string Delete(int id)
        {
            // Deletion is refused if any machines, tools, owner links or work fees reference the
            // org. The checks run in that order, and the first match returns its message.
            if (DBFactory.ProjectDbAccess.Exist<T_Machines>(s => s.orgid == id))
                return JsonText("该合作社下存在农机信息，无法删除！", ResultFlag.Faile);
            if (DBFactory.ProjectDbAccess.Exist<T_Tools>(s => s.orgid == id))
                return JsonText("该合作社下存在农具信息，无法删除！", ResultFlag.Faile);
            if (DBFactory.AdminDbAccess.Exist<R_User_Org>(s => s.orgid == id))
                return JsonText("该合作社下存在机主信息，无法删除！", ResultFlag.Faile);
            if (DBFactory.ProjectDbAccess.Exist<T_WorkFee>(s => s.orgid == id))
                return JsonText("该合作社下存在作业费信息，无法删除！", ResultFlag.Faile);

            // The fullid is read before the delete because the ancestor recount needs it. The
            // recount runs after the delete so the removed org is no longer counted.
            var model = DB.QueryFirstOrDefault<T_Orgs>("select id,fullid from T_Orgs where id='" + id + "'");
            DB.Delete<T_Orgs>(id);
            DB.Delete<E_Org_Cooperative>(id);
            var updateSql = "";
            var fullidArr = model.fullid.Split('.');
            foreach (string val in fullidArr)
            {
                int orgid;
                if (val != model.id.ToString() && int.TryParse(val, out orgid))
                {
                    updateSql += "update T_Orgs set coopcount= (select countvalue from (select count(1) countvalue from T_Orgs where type='Cooper' and concat('.',fullid) like '%." + orgid + ".%') counttable) where id='" + orgid + "';";
                }
            }
            DB.TransExcute(updateSql);
            return JsonText();
        }

        public string GetParentMapData(int parentid)
        {
            var org = DBFactory.AdminDbAccess.Get<T_Orgs>(parentid);
            // The WKT wrappers are stripped from the stored geometry. "POLYGON((1 2,3 4))" becomes
            // "1,2;3,4", and "POINT(1 2)" becomes "1,2". The ?. skips the whole Replace chain when
            // the value is null, so a null stays null.
            org.boundary = org.boundary?.Replace("POLYGON((", "").Replace("))", "").Replace(",", ";").Replace(" ", ",");
            org.centerpoint = org.centerpoint?.Replace("POINT(", "").Replace(")", "").Replace(" ", ",");
            return JsonText(org);
        }
    }
}
