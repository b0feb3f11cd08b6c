/*
 * Checks that a user's menu is the union of rights granted to the user's org and to the user. A
 * new menu entry is granted to the org, then entry 3 to the user, and the menu is read back after
 * each step. Deleting the entry and resetting the menu cache must drop it.
 */
using System.Collections.Generic;
using System.Linq;
using AgriAdmin.Model;
using Xunit;

namespace CommonWeb.Tests
{
    public class RightsTests
    {
        class EntryInfos
        {
            public List<T_Entrys> enties { get; set; }
        }

        class UserAuth
        {
            public int[] validids { get; set; }
            public int[] orgvalidids { get; set; }
            public int hasUserId { get; set; }
        }

        /// <summary>
        /// Sorted ids, so menus compare with fixed arrays whatever order the server sends.
        /// </summary>
        private static int[] Menu(string cookie)
        {
            return Served.Post<EntryInfos>(cookie, "OrgAuth/GetEntryInfos").enties.Select(e => e.id).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void OrgAndUserRightsMakeTheUsersMenu()
        {
            var admin = Served.Admin;
            using (var fx = new Fixture())
            {
                var org = fx.Org();
                string sysname;
                var user = fx.User(org, out sysname);
                var entry = Served.Post<T_Entrys>(admin, "Entry/Add", "FormData", Served.Json(new { parentid = 1, text = Served.Unique("cwt_menu"), url = "/CommonWeb/Info/Receive", entrytype = "1" }));
                try
                {
                    var cookie = Served.Login(sysname, "123456");
                    // A new user in a new town starts with no menu.
                    Assert.Empty(Menu(cookie));

                    // inherit "0" is sent with the org grant; the user's menu then shows the
                    // entry.
                    Served.Post(admin, "AuthSet/SetOrgAuth", "orgid", org.ToString(), "entryids", "[" + entry.id + "]", "inherit", "0");
                    Assert.Equal(new[] { entry.id }, Menu(cookie));

                    Served.Post(admin, "AuthSet/SetUserAuth", "userid", user.ToString(), "entryids", "[3]");
                    // Sorted union of user and org rights; the order assumes the new entry's id
                    // exceeds 3.
                    Assert.Equal(new[] { 3, entry.id }, Menu(cookie));

                    var auth = Served.Post<UserAuth>(admin, "AuthSet/GetUserAuth", "userid", user.ToString());
                    // The user's own rights and the org's are reported apart.
                    Assert.Equal(new[] { 3 }, auth.validids);
                    Assert.Equal(new[] { entry.id }, auth.orgvalidids);
                    Assert.Equal(0, auth.hasUserId);

                    // an entry deleted from the menu tree leaves the menus once the menu cache is reset
                    Served.Post(admin, "Entry/Delete", "id", entry.id.ToString());
                    // Without the cache reset the deleted entry could still show in the menu.
                    Served.Post(admin, "Entry/ResetCache");
                    Assert.Equal(new[] { 3 }, Menu(cookie));
                }
                finally
                {
                    Served.Post(admin, "Entry/Delete", "id", entry.id.ToString());
                    // An empty list clears the user's rights before the Fixture removes the user.
                    Served.Post(admin, "AuthSet/SetUserAuth", "userid", user.ToString(), "entryids", "[]");
                }
            }
        }
    }
}
