/*
 * Exercises TreeHelper on T_Entrys. Ids come from a sequence before Add, which stores each entry
 * with a dotted fullid path and a node type. GetAllNodes builds the tree from a root,
 * ChangeSortIndex swaps sibling order, and Delete removes a subtree along with its R_Org_Entry
 * rows. Each test deletes only its top entry at the end and relies on Delete to take the children
 * with it.
 */
using System;
using System.Linq;
using AgriAdmin.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using Xunit;

namespace GARVIVEX.Web.Tests
{
    public class TreeHelperTests
    {
        private static T_Entrys NewEntry(int parentid, string text)
        {
            var model = new T_Entrys() { parentid = parentid, text = text, url = "/" + text };
            // The id is drawn before Add so the test already knows it and can use it as the
            // parentid of children.
            model.id = DBFactory.DefaultSequence.nextval("entry_sequece");
            return model;
        }

        private static TreeNode Find(TreeNode node, int id)
        {
            if (node.id == id) return node;
            // Depth-first search. A null children list counts as having no children, and the first
            // match in child order wins.
            return (node.children ?? Enumerable.Empty<TreeNode>().ToList()).Select(c => Find(c, id)).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void AddBuildsTheTreeAndChangeSortIndexReordersIt()
        {
            var sys = NewEntry(0, "sys");
            TreeHelper<T_Entrys>.Add<EntryNodeType>(sys);
            try
            {
                var first = NewEntry(sys.id, "first");
                TreeHelper<T_Entrys>.Add<EntryNodeType>(first);
                var second = NewEntry(sys.id, "second");
                TreeHelper<T_Entrys>.Add<EntryNodeType>(second);
                var page = NewEntry(first.id, "page");
                TreeHelper<T_Entrys>.Add<EntryNodeType>(page);

                var stored = TreeHelper<T_Entrys>.Get(page.id);
                // fullid chains the ancestor ids from the top, each followed by a dot. For
                // example, sys 10, first 11 and page 13 give "10.11.13.".
                Assert.Equal(sys.id + "." + first.id + "." + page.id + ".", stored.fullid);
                // No type was set on these entries, yet the top entry comes back as System and the
                // third-level one as Page.
                Assert.Equal(EntryNodeType.Page.ToString(), stored.type);
                Assert.Equal(EntryNodeType.System.ToString(), TreeHelper<T_Entrys>.Get(sys.id).type);

                var node = Find(TreeHelper<T_Entrys>.GetAllNodes("root"), sys.id);
                Assert.Equal(new[] { first.id, second.id }, node.children.Select(c => c.id).ToArray());
                Assert.Equal(page.id, node.children[0].children.Single().id);

                TreeHelper<T_Entrys>.ChangeSortIndex(first.id, second.id);
                node = Find(TreeHelper<T_Entrys>.GetAllNodes("root"), sys.id);
                Assert.Equal(new[] { second.id, first.id }, node.children.Select(c => c.id).ToArray());

                // a level limits the depth of the tree that is built
                node = Find(TreeHelper<T_Entrys>.GetAllNodes("root", 2), sys.id);
                // With level 2 the page under first is left out, and first comes back with an
                // empty list rather than null.
                Assert.Empty(node.children.Single(c => c.id == first.id).children);
            }
            finally
            {
                TreeHelper<T_Entrys>.Delete(sys.id);
            }
        }

        [Fact]
        public void AddKeepsAPostedTypeAndRefusesNodesBelowTheLevel()
        {
            var town = NewEntry(0, "keep");
            town.type = EntryNodeType.Page.ToString();
            // A type already set on the model is kept. Level 1 allows only one level, so adding a
            // child of this entry throws an Exception.
            TreeHelper<T_Entrys>.Add<EntryNodeType>(town, 1);
            try
            {
                Assert.Equal(EntryNodeType.Page.ToString(), TreeHelper<T_Entrys>.Get(town.id).type);
                Assert.Throws<Exception>(() => TreeHelper<T_Entrys>.Add<EntryNodeType>(NewEntry(town.id, "deep"), 1));
            }
            finally
            {
                TreeHelper<T_Entrys>.Delete(town.id);
            }
        }

        [Fact]
        public void DeleteRemovesTheSubtreeAndItsRights()
        {
            var sys = NewEntry(0, "del");
            TreeHelper<T_Entrys>.Add<EntryNodeType>(sys);
            var child = NewEntry(sys.id, "delchild");
            TreeHelper<T_Entrys>.Add<EntryNodeType>(child);
            var db = DBFactory.DefaultDbAccess;
            db.Add(new R_Org_Entry() { orgid = 999999, entryid = child.id });

            TreeHelper<T_Entrys>.Delete(sys.id);

            Assert.Null(TreeHelper<T_Entrys>.Get(sys.id));
            Assert.Null(TreeHelper<T_Entrys>.Get(child.id));
            // The rights row of the child must go too, not only the entry rows.
            Assert.False(db.Exist<R_Org_Entry>(s => s.entryid == child.id));
        }
    }
}
