/*
 * Drives the org tree of the served app through one pass. It adds two towns under county 3, checks
 * their place and path, swaps their order, renames one, and checks that nothing can be added under
 * a town. The finally block removes both towns even if an assertion fails.
 */
using System.Linq;
using System.Net.Http;
using AgriAdmin.Model;
using GARVIVEX.Base;
using Xunit;

namespace CommonWeb.Tests
{
    public class OrgTreeTests
    {
        /// <summary>
        /// Depth-first search of the tree; returns null when no node has the id, and treats null
        /// children as none.
        /// </summary>
        private static TreeNode Find(TreeNode node, int id)
        {
            if (node.id == id) return node;
            return (node.children ?? new System.Collections.Generic.List<TreeNode>()).Select(c => Find(c, id)).FirstOrDefault(c => c != null);
        }

        [Fact]
        public void AddUpdateReorderAndDeleteOrgs()
        {
            var cookie = Served.Admin;
            var a = Served.Post<T_Orgs>(cookie, "OrgAuth/Add", "FormData", Served.Json(new { parentid = 3, text = Served.Unique("cwt_a") }));
            var b = Served.Post<T_Orgs>(cookie, "OrgAuth/Add", "FormData", Served.Json(new { parentid = 3, text = Served.Unique("cwt_b") }));
            try
            {
                var county = Find(Served.Post<TreeNode>(cookie, "OrgAuth/GetAllNodes"), 3);
                var nodeA = county.children.Single(c => c.id == a.id);
                Assert.Equal("Town", nodeA.type);
                // fullid is the chain of ancestor ids with a trailing dot; for id 57 the expected
                // value is "1.2.3.57.".
                Assert.Equal("1.2.3." + a.id + ".", nodeA.fullid);
                // Towns added later are expected to sort after earlier ones.
                Assert.True(county.children.FindIndex(c => c.id == a.id) < county.children.FindIndex(c => c.id == b.id));

                // Posting a as previd and b as nextid is expected to swap them, checked on the
                // next line.
                Served.Post(cookie, "OrgAuth/ChangeSortIndex", "previd", a.id.ToString(), "nextid", b.id.ToString());
                county = Find(Served.Post<TreeNode>(cookie, "OrgAuth/GetAllNodes"), 3);
                Assert.True(county.children.FindIndex(c => c.id == a.id) > county.children.FindIndex(c => c.id == b.id));

                // The stored record is fetched and sent back whole, so only text changes.
                var stored = Served.Get<T_Orgs>(cookie, "OrgAuth/GetNode/" + a.id);
                stored.text = "cwt改名";
                Served.Post(cookie, "OrgAuth/Update", "FormData", Served.Json(stored));
                Assert.Equal("cwt改名", Find(Served.Post<TreeNode>(cookie, "OrgAuth/GetAllNodes"), a.id).text);

                // the region tree ends at the towns
                Assert.Throws<HttpRequestException>(() => Served.Post(cookie, "OrgAuth/Add", "FormData", Served.Json(new { parentid = a.id, text = "cwt_c" })));

                Served.Post(cookie, "OrgAuth/Delete", "id", a.id.ToString());
                Assert.Null(Find(Served.Post<TreeNode>(cookie, "OrgAuth/GetAllNodes"), a.id));
            }
            finally
            {
                // On success a is already gone, so this posts its delete a second time.
                Served.Post(cookie, "OrgAuth/Delete", "id", a.id.ToString());
                Served.Post(cookie, "OrgAuth/Delete", "id", b.id.ToString());
            }
        }
    }
}
