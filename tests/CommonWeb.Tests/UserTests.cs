/*
 * Walks one user account through the admin HTTP endpoints: add under org 1, update, move to org 2,
 * reset the password and delete, checking the results after each step. The user row is fetched
 * from the database by its unique sysname. The finally block deletes the row and its org links
 * even when a step fails.
 */
using System.Linq;
using AgriAdmin.Model;
using GARVIVEX.Data;
using Xunit;

namespace CommonWeb.Tests
{
    public class UserTests
    {
        [Fact]
        public void AddUpdateMoveAndDeleteUser()
        {
            var cookie = Served.Admin;
            var sysname = Served.Unique("cwt_u");
            Served.Post(cookie, "User/Add", "orgid", "1", "FormData", Served.Json(new { sysname, username = "测试用户", phoneno = "13800000000", accounttype = 1 }));
            var db = DBFactory.AdminDbAccess;
            var user = db.Get<T_Users>(s => s.sysname == sysname);
            try
            {
                // Query(sysname) narrows the org listing, so Single proves there is exactly one
                // match and that it is the new user.
                Assert.Equal(user.id, Served.Post<TableResult<T_Users>>(cookie, "User/GetUsersByOrg", "query", Served.Query(sysname), "orgid", "1").data.Single().id);

                // the form holds no password: the update keeps it (and the fields not posted)
                Served.Post(cookie, "User/Update", "FormData", Served.Json(new { user.id, sysname, username = "改名用户" }));
                var updated = Served.Post<T_Users>(cookie, "User/GetUser", "id", user.id.ToString());
                Assert.Equal("改名用户", updated.username);
                Assert.Equal(user.passwords, updated.passwords);
                Assert.Equal("13800000000", updated.phoneno);

                // ids is a JSON array string and treeid names the target org.
                Served.Post(cookie, "User/MoveUser", "ids", "[" + user.id + "]", "treeid", "2");
                Assert.Single(Served.Post<TableResult<T_Users>>(cookie, "User/GetUsersByOrg", "query", Served.Query(sysname), "orgid", "2").data);
                Assert.Empty(Served.Post<TableResult<T_Users>>(cookie, "User/GetUsersByOrg", "query", Served.Query(sysname), "orgid", "1").data);

                // a reset password is a new one, shown once, that signs in
                var pwd = Served.Parse(Served.Post(cookie, "User/ResetPwd", "id", user.id.ToString(), "sysname", sysname))["msg"];
                Assert.NotEqual("123456", pwd);
                Served.Login(sysname, pwd);

                Served.Post(cookie, "User/Delete", "ids", "[" + user.id + "]");
                // A deleted user is answered with the literal text null.
                Assert.Equal("null", Served.Post(cookie, "User/GetUser", "id", user.id.ToString()));
                Assert.False(db.Exist<R_User_Org>(s => s.userid == user.id));
            }
            finally
            {
                db.Delete<T_Users>(user.id);
                db.Delete<R_User_Org>(s => s.userid == user.id);
            }
        }
    }
}
