/*
 * Exercises the notice endpoints over HTTP. An administrator saves two notices, then users of
 * different organisations query and read them to check who receives each one. A disposable fixture
 * supplies the organisations and users. The finally block removes the notices and read history
 * even when an assertion fails, before the fixture is disposed.
 */
using System.Linq;
using AgriAdmin.Model;
using GARVIVEX.Data;
using Xunit;

namespace CommonWeb.Tests
{
    public class InfoTests
    {
        [Fact]
        public void NoticeReachesOnlyItsReceivers()
        {
            var admin = Served.Admin;
            using (var fx = new Fixture())
            {
                var org = fx.Org();
                string nameIn, nameOut;
                // userIn belongs to the receiving org; the second user is put in a freshly created
                // org, so it must not see the notice.
                var userIn = fx.User(org, out nameIn);
                fx.User(fx.Org(), out nameOut);
                var title = Served.Unique("cwt_notice");
                // Receiver ids are sent as a comma-terminated list, and the content carries
                // escaped markup with one image, from which the save derives mainimage.
                var info = Served.Post<T_Infos>(admin, "Info/Save", "FuncType", "Add", "FormData", Served.Json(new
                {
                    title,
                    content = "&lt;p&gt;通知&lt;img src=\"/CommonWeb/SysModule/Pics/1\"&gt;&lt;/p&gt;",
                    contenttext = "通知",
                    receiveids = org + ",",
                    receivenames = "town"
                }));
                // addressed to another org whose id ends in this org's id
                var other = Served.Post<T_Infos>(admin, "Info/Save", "FuncType", "Add", "FormData", Served.Json(new { title = title + "x", content = "x", contenttext = "x", receiveids = "9" + org + "," }));
                try
                {
                    Assert.Equal("/CommonWeb/SysModule/Pics/1", info.mainimage);
                    var cookieIn = Served.Login(nameIn, "123456");
                    var cookieOut = Served.Login(nameOut, "123456");
                    Assert.Contains(Served.Post<TableResult<T_Infos>>(cookieIn, "Info/QueryMyInfo", "query", Served.Query()).data, i => i.id == info.id);
                    Assert.DoesNotContain(Served.Post<TableResult<T_Infos>>(cookieOut, "Info/QueryMyInfo", "query", Served.Query()).data, i => i.id == info.id);
                    // This user must not see the look-alike notice even though its id list ends
                    // with this org's id, so receivers are matched on whole ids.
                    Assert.DoesNotContain(Served.Post<TableResult<T_Infos>>(cookieIn, "Info/QueryMyInfo", "query", Served.Query()).data, i => i.id == other.id);
                    // the administrator sees every notice, filtered by the key word
                    Assert.Equal(new[] { info.id, other.id }, Served.Post<TableResult<T_Infos>>(admin, "Info/QueryMyInfo", "query", Served.Query(), "qkey", title).data.Select(i => i.id).OrderBy(i => i));

                    var read = Served.Post<T_Infos>(cookieIn, "Info/Read", "id", info.id.ToString());
                    Assert.Equal(title, read.title);
                    // Reading records a history row keyed by notice and reader, checked directly
                    // in the admin database.
                    Assert.True(DBFactory.AdminDbAccess.Exist<E_InfoReadHistory>(s => s.infoid == info.id && s.userid == userIn));
                }
                finally
                {
                    Served.Post(admin, "Info/Delete", "id", info.id.ToString());
                    Served.Post(admin, "Info/Delete", "id", other.id.ToString());
                    DBFactory.AdminDbAccess.Delete<E_InfoReadHistory>(s => s.infoid == info.id);
                }
            }
        }
    }
}
