/*
 * Keeps a tree stored as flat TModel rows in adminDB, each with parentid, sortindex and a fullid
 * made of the ids from the root, each ending in a dot. GetChilds builds display nodes by recursing
 * over an in-memory list. Add derives a new row's fullid, depth and type from its parent's fullid.
 * Delete finds a node and all its descendants by fullid prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARVIVEX.Base;
using GARVIVEX.Data;

namespace GARVIVEX.Web
{
    public partial class TreeHelper<TModel> where TModel : TreeBaseModel, new()
    {
        /// <summary>
        /// 由节点列表构造 parent 的下级节点(按 sortindex 排序)。
        /// level: 树的最大层数(null 为不限); depth: parent 所在层(根为 0); expandAll: 全部展开, 否则只展开根
        /// </summary>
        public static List<TreeNode> GetChilds(TreeNode parent, IEnumerable<TModel> models, int? level, int depth, bool expandAll)
        {
            // Materialized once, so every recursive level scans the same list instead of
            // enumerating the source again.
            var list = models as IList<TModel> ?? models.ToList();
            var childs = new List<TreeNode>();
            // Example: level 2 from a root at depth 0 builds two levels below it, and the call at
            // depth 2 returns empty.
            if (level.HasValue && depth >= level.Value)
                return childs;
            foreach (var model in list.Where(s => s.parentid == parent.id).OrderBy(s => s.sortindex))
            {
                var node = new TreeNode()
                {
                    id = model.id,
                    parentid = model.parentid,
                    fullid = model.fullid,
                    sortindex = model.sortindex,
                    text = model.text,
                    type = model.type,
                    state = new TreeNodeState() { opened = expandAll }
                };
                node.children = GetChilds(node, list, level, depth + 1, expandAll);
                childs.Add(node);
            }
            return childs;
        }

        /// <summary>
        /// 新增节点(model.id 已由序列给定): 写入 fullid, 排序号, 以及类型(未给定或不是 TEnum 的名称时取所在层级的名称)
        /// </summary>
        public static void Add<TEnum>(TModel model, int level = 0) where TEnum : struct
        {
            string parentFullid = string.Empty;
            if (model.parentid != 0)
            {
                var parent = adminDB.Get<TModel>(model.parentid);
                if (parent == null)
                    throw new Exception("上级节点不存在！");
                parentFullid = parent.fullid;
            }
            // Depth is the number of fullid segments plus one: a root row gets 1, and parent
            // "3.17." gives 3.
            int depth = parentFullid.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Length + 1;
            // A level of 0 means no limit.
            if (level > 0 && depth > level)
                throw new Exception("超出可用层级！");
            // Example: parent "3.17." and id 42 give "3.17.42.", so the id must be set before this
            // call.
            model.fullid = parentFullid + model.id + ".";
            if (string.IsNullOrEmpty(model.type) || !Enum.IsDefined(typeof(TEnum), model.type))
                model.type = GetTypeName<TEnum>(depth);
            if (model.sortindex == 0)
                model.sortindex = GetNewSortNo();
            adminDB.AddExtension(model);
        }

        private static string GetTypeName<TEnum>(int depth)
        {
            string name = null;
            foreach (int value in Enum.GetValues(typeof(TEnum)))
            {
                // Values come in ascending order, so the last one not above depth wins:
                // OrgNodeType at depth 3 gives County, and at depth 7 gives Group.
                if (value <= depth)
                    name = Enum.GetName(typeof(TEnum), value);
            }
            // When no value is at or below depth, the first name is used; OrgAuthNodeType at depth
            // 1 gives Province.
            return name ?? Enum.GetNames(typeof(TEnum))[0];
        }

        /// <summary>
        /// 删除节点及其全部下级, 以及它们的关联数据
        /// </summary>
        public static void Delete(int id)
        {
            var model = adminDB.Get<TModel>(id);
            if (model == null) return;
            var ids = new List<int>() { id };
            // The prefix "3.17.%" matches the node and its descendants, but because of the
            // trailing dot it does not match "3.170.".
            if (!string.IsNullOrEmpty(model.fullid))
                ids = adminDB.Query<TModel>("select id from " + typeof(TModel).Name + " where fullid like @fullid or id=@id",
                    new PreParam("fullid", model.fullid + "%"), new PreParam("id", id)).Select(s => s.id).ToList();
            // Related data is removed before the rows themselves.
            foreach (var nid in ids)
                DeleteRelateData(nid);
            adminDB.Delete<TModel>(ids.ToArray(), true);
        }
    }
}
