/*
 * Runs the generic FormController against the admin database through small test subclasses.
 * InfosController records what its hooks receive and exposes authorization, and
 * OfficeModelsController narrows queries to a modelkey prefix. Each test signs in with a token
 * made from the seeded admin row and drives actions with form fields such as FuncType and
 * FormData. It then checks the JSON the actions return or queries the database directly, and
 * removes the rows it created in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Mvc;
using AgriAdmin.Model;
using GARVIVEX.Data;
using ServiceStack.Text;
using Xunit;

namespace GARVIVEX.Web.Tests
{
    public class FormControllerTests
    {
        class InfosController : FormController<T_Infos>
        {
            public bool? NewInBeforeSave;
            public int DeletedId;
            /// <summary>
            /// Captures IsNew at save time, so the tests can tell whether FuncType was taken as add
            /// (true) or modify (false).
            /// </summary>
            protected override void BeforeSave(T_Infos model) { NewInBeforeSave = IsNew; }
            protected override void AfterDelete(int id) { DeletedId = id; }

            public ActionResult Authorize()
            {
                // OnAuthorization is protected, so this wrapper calls it with a descriptor for Get
                // and returns whatever Result it set. A null result means the request was not
                // stopped.
                var action = new ReflectedActionDescriptor(typeof(InfosController).GetMethod("Get"), "Get", new ReflectedControllerDescriptor(typeof(InfosController)));
                var ctx = new AuthorizationContext(ControllerContext, action);
                OnAuthorization(ctx);
                return ctx.Result;
            }
        }

        /// <summary>grid of T_OfficeModels restricted to one modelkey prefix (form field mk)</summary>
        class OfficeModelsController : FormController<T_OfficeModels>
        {
            protected override string AddWhere(string sql, List<PreParam> list)
            {
                // The trailing % turns the like test into a prefix match: mk "xlsab12cd34" matches
                // xlsab12cd34_1, _2 and _3.
                list.Add(new PreParam("mk", Request.Form["mk"] + "%"));
                return sql + " and modelkey like @mk";
            }
        }

        private static NameValueCollection Form(params string[] pairs)
        {
            var form = new NameValueCollection();
            // Arguments are read as name, value, name, value, so an odd count indexes past the end
            // of the array.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        private static string AdminToken()
        {
            var admin = DBFactory.AdminDbAccess.Get<T_Users>(s => s.sysname == "admin");
            // The token is derived from the seeded admin user, so these tests need that row to
            // exist in the admin database.
            return UserInfo.ConvertUser(admin).GetToken();
        }

        [Fact]
        public void SaveGetDeleteThroughTheController()
        {
            var token = AdminToken();
            var add = new InfosController().With(Form("FuncType", "Add", "FormData", "{\"title\":\"form test\",\"content\":\"c1\"}"), token);
            var saved = JsonSerializer.DeserializeFromString<T_Infos>(add.Save());
            Assert.True(add.NewInBeforeSave);
            Assert.True(saved.id > 0);
            try
            {
                var modify = new InfosController().With(Form("FuncType", "Modify", "FormData", "{\"id\":" + saved.id + ",\"title\":\"form test 2\",\"content\":\"c2\"}"), token);
                modify.Save();
                Assert.False(modify.NewInBeforeSave);

                var got = JsonSerializer.DeserializeFromString<T_Infos>(new InfosController().With(Form(), token).Get(saved.id));
                Assert.Equal("form test 2", got.title);
                Assert.Equal("c2", got.content);
            }
            finally
            {
                var del = new InfosController().With(Form(), token);
                del.Delete(saved.id);
                Assert.Equal(saved.id, del.DeletedId);
            }
            // This assertion sits after the finally block, so it runs only when the body passed.
            // It confirms that the row is gone from the database, not just that AfterDelete was
            // called.
            Assert.Null(DBFactory.AdminDbAccess.Get<T_Infos>(saved.id));
        }

        [Fact]
        public void OnlyASignedInUserPasses()
        {
            Assert.IsType<HttpUnauthorizedResult>(new InfosController().With(Form()).Authorize());
            // A non-empty principal name is not enough on its own: this token string is refused
            // too.
            Assert.IsType<HttpUnauthorizedResult>(new InfosController().With(Form(), "UserInfo_-1").Authorize());

            var signedIn = new InfosController().With(Form(), AdminToken());
            Assert.Null(signedIn.Authorize());
            Assert.Equal("admin", signedIn.CurrentUser.SysName);
        }

        [Fact]
        public void CheckUserTakesTheSeededAdministrator()
        {
            Assert.NotNull(AuthHelper.CheckUser("admin", "123456"));
            Assert.Null(AuthHelper.CheckUser("admin", "654321"));
        }

        [Fact]
        public void ExcelExportThenImportAddsTheSameRows()
        {
            // A random eight-character suffix keeps this test's rows apart from any other rows in
            // the table.
            var mk = "xls" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var time = new DateTime(2026, 5, 1, 8, 30, 0);
            var db = DBFactory.AdminDbAccess;
            for (int i = 1; i <= 3; i++)
                db.Add(new T_OfficeModels() { modelkey = mk + "_" + i, name = "模板" + i, type = 1, crttime = time.AddDays(i) });
            try
            {
                var token = AdminToken();
                var export = new OfficeModelsController().With(Form("mk", mk), token);
                // Exports the three seeded rows sorted by modelkey, then sends the produced file
                // back as an upload, which must add a copy of each row.
                var file = (FileContentResult)export.ExportExcel("{\"sort\":\"modelkey\",\"order\":\"asc\"}", null);

                var files = new FakeFiles();
                files.Add(new FakeFile("models.xls", file.FileContents));
                var import = new OfficeModelsController().With(Form("mk", mk), token, files);
                import.ImportExcel();

                var rows = db.Query<T_OfficeModels>("select * from T_OfficeModels where modelkey like @mk order by modelkey,id", new PreParam("mk", mk + "%")).ToList();
                // Three seeded rows plus three imported rows. Ordering by modelkey and then id
                // puts each original just before its copy, so the pairs (0,1), (2,3) and (4,5)
                // must match on everything except id.
                Assert.Equal(6, rows.Count);
                for (int i = 0; i < 6; i += 2)
                {
                    Assert.NotEqual(rows[i].id, rows[i + 1].id);
                    Assert.Equal(rows[i].name, rows[i + 1].name);
                    Assert.Equal(rows[i].type, rows[i + 1].type);
                    Assert.Equal(rows[i].crttime, rows[i + 1].crttime);
                }
            }
            finally
            {
                db.Excute("delete from T_OfficeModels where modelkey like @mk", new PreParam("mk", mk + "%"));
            }
        }
    }
}
