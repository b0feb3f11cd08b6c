/*
 * Generic helpers read and edit a tree table named after the TModel type, sharing one static
 * database accessor. GetAllNodes loads every row and places the built children under a synthetic,
 * opened root node. Other methods fetch or update a row, remove link rows for an org or entry id,
 * pick the next sort number, or swap two rows' sort order.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using GARVIVEX.Base;
using GARVIVEX.Data;
using AgriAdmin.Model;

namespace GARVIVEX.Web
{
  public partial class TreeHelper<TModel> where TModel : TreeBaseModel, new()
  {
    private static IDbAccess adminDB = DBFactory.DefaultDbAccess;
    public static TreeNode GetAllNodes(string rootName, int? level = null, bool expandAll = false)
    {
      var root = new TreeNode() { id = 0, parentid = 999999, text = rootName, type = "default" };
      var models = adminDB.Query<TModel>("select id,parentid,fullid,type,text,sortindex from " + typeof(TModel).Name);
      var childs = GetChilds(root, models, level, 0, expandAll);
      root.state = new TreeNodeState() { opened = true };
      root.children = childs;
      return root;
    }
    public static TModel Get(int id)
    {
      return adminDB.Get<TModel>(id);
    }
    public static void Update(TModel entry)
    {
      adminDB.Update(entry);
    }

    public static void DeleteRelateData(int id)
    {
      // Only org and entry models have link rows removed; any other model type leaves the database
      // unchanged.
      if (typeof(TModel) == typeof(T_Orgs))
      {
        adminDB.Delete<R_User_Org>(s => s.orgid == id);
        adminDB.Delete<R_Org_Entry>(s => s.orgid == id);
        adminDB.Delete<R_Org_Opr>(s => s.orgid == id);
        adminDB.Delete<E_Org_Cooperative>(id);
      }
      else if (typeof(TModel) == typeof(T_Entrys))
      {
        adminDB.Delete<R_Org_Entry>(s => s.entryid == id);
        adminDB.Delete<R_User_Entry>(s => s.entryid == id);
      }
    }

    public static int GetNewSortNo()

    {
      var maxSortIndex = adminDB.ExecuteScalar("select max(sortindex) sortno from " + typeof(TModel).Name);
      // An empty table has no maximum, so numbering starts at 1; otherwise a maximum of 7 gives 8.
      if (maxSortIndex == null || maxSortIndex is DBNull) return 1;
      return Convert.ToInt32(maxSortIndex) + 1;
    }

    public static void ChangeSortIndex(int previd, int nextid)
    {
      TModel prev, next;
      prev = adminDB.Get<TModel>(previd);
      next = adminDB.Get<TModel>(nextid);
      // Swaps the two sort indexes without a temporary: prev 3 and next 5 become prev 2, then next
      // 3, then prev 5.
      prev.sortindex = next.sortindex - prev.sortindex;
      next.sortindex = next.sortindex - prev.sortindex;
      prev.sortindex = next.sortindex + prev.sortindex;
      adminDB.Update(new TModel[] { prev, next },true);
    }
  }
}
