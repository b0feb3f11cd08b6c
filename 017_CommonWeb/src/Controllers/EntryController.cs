/*
 * Exposes editing of the entry tree (T_Entrys) through TreeHelper. The page reads single nodes or
 * the whole tree, asks for the next sort number, then adds, updates, deletes or reorders nodes.
 * Every action answers with JSON, and ResetCache empties the business cache.
 */
using GARVIVEX.Base;
using AgriAdmin.Model;
using GARVIVEX.Data;
using GARVIVEX.Web;
using System.Web.Mvc;

namespace CommonWeb.Controllers
{
    public class EntryController : BaseController
    {
        // GET: /Entry/

        public ActionResult Edit()
        {
            return View();
        }

        [HttpGet]
        public string GetNode(int id)
        {
            T_Entrys node = TreeHelper<T_Entrys>.Get(id);
            return JsonText(node);
        }

        public string GetAllNodes()
        {
            // The fixed string is passed to TreeHelper as the root label of the returned tree.
            TreeNode node = TreeHelper<T_Entrys>.GetAllNodes("农业信息化平台");
            return JsonText(node);
        }

        [HttpPost]
        public string GetNewSortNo()
        {
            return JsonText(TreeHelper<T_Entrys>.GetNewSortNo());
        }

        [HttpPost]
        public string Add()
        {
            var model = GetFormModel<T_Entrys>();
            // The id is taken from the named sequence before the insert, so the JSON sent back
            // already holds the new id.
            model.id = DBFactory.DefaultSequence.nextval("entry_sequece");
            TreeHelper<T_Entrys>.Add<EntryNodeType>(model);
            return JsonText(model);
        }

        [HttpPost]
        public string Update()
        {
            T_Entrys model = GetFormModel<T_Entrys>();
            TreeHelper<T_Entrys>.Update(model);
            return JsonText(model);
        }

        [HttpPost]
        public string Delete(int id)
        {
            TreeHelper<T_Entrys>.Delete(id);
            return JsonText();
        }

        [HttpPost]
        public string ChangeSortIndex(int previd, int nextid)
        {
            TreeHelper<T_Entrys>.ChangeSortIndex(previd, nextid);
            return JsonText();
        }

        [HttpPost]
        public string ResetCache()
        {
            // FlushAll empties the whole business cache, not only entry data.
            CacheHelper.BusiCache.FlushAll();
            return JsonText();
        }
    }
}
