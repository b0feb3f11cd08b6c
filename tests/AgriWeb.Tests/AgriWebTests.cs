/*
 * Tests drive the AgriWeb controllers against database rows prepared by AgriWebFixture, in the
 * region chain 99001 to 99004 with cooperatives 99005 and 99006 and a second town 99014. Each test
 * builds a controller with With(form, Token), optionally adding uploaded files, and calls one
 * action. It deserializes the JSON the action returns with ServiceStack and checks rows read back
 * through DBFactory.ProjectDbAccess or DBFactory.AdminDbAccess. Helpers insert extra T_Works and
 * T_Machines rows directly, so several tests build on rows that stay in the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AgriAdmin.Model;
using AgriProject.Model;
using AgriWeb.Areas.BaseInfo.Controllers;
using AgriWeb.Areas.CoopOrg.Controllers;
using AgriWeb.Areas.Work.Controllers;
using GARVIVEX.Data;
using GARVIVEX.Web;
using GARVIVEX.Web.Tests;
using NPOI.XSSF.UserModel;
using ServiceStack.Text;
using Xunit;
using static AgriWeb.Tests.AgriWebFixture;

namespace AgriWeb.Tests
{
    /// <summary>
    /// The AgriWeb jobs through their controllers, against the running MariaDB (own rows, see AgriWebFixture).
    /// </summary>
    public class AgriWebTests : IClassFixture<AgriWebFixture>
    {
        /// <summary>
        /// Builds the serialized TableQuery that the Query, QueryList and QueryQuick actions take:
        /// the first page of up to 100 rows, with the search text passed through unchanged; one
        /// test passes a JSON object here.
        /// </summary>
        private static string Query(string search = "")
        {
            return JsonSerializer.SerializeToString(new TableQuery() { limit = 100, offset = 0, search = search });
        }

        [Fact]
        public void MachineAddEditDeleteAndListByOrg()
        {
            // FuncType "Add" makes Save insert the FormData row; the form gives no region fields,
            // so the asserts below show Save fills them in from org 99005.
            var add = new MachinesController().With(Form("FuncType", "Add", "FormData", "{\"carno\":\"AW-001\",\"orgid\":99005,\"mtype\":1,\"worktype\":1,\"terminalid\":\"T-AW-001\"}"), Token);
            // Save answers with the stored row as JSON; its id is used to read the row back from
            // the project database.
            var saved = JsonSerializer.DeserializeFromString<T_Machines>(add.Save());
            var stored = DBFactory.ProjectDbAccess.Get<T_Machines>(saved.id);
            // the region ids come from the cooperative's fullid "99001.99002.99003.99004.99005."
            Assert.Equal(new int?[] { 99001, 99002, 99003, 99004 }, new[] { stored.provid, stored.cityid, stored.countyid, stored.townid });
            Assert.Equal("测试省>测试市>测试县>测试镇>测试合作社", stored.ownplace);

            // FuncType "Modify" with the same id updates that row, and only the changed carno is
            // checked afterwards.
            var edit = new MachinesController().With(Form("FuncType", "Modify", "FormData", "{\"id\":" + saved.id + ",\"carno\":\"AW-001B\",\"orgid\":99005}"), Token);
            edit.Save();
            Assert.Equal("AW-001B", DBFactory.ProjectDbAccess.Get<T_Machines>(saved.id).carno);

            // the county lists the machines of every org below it, the cooperative its own, the root none
            foreach (var parent in new[] { "99003", "99005" })
            {
                // County 99003 and cooperative 99005 both lie on the chain above the machine, so
                // each list must contain it.
                var list = JsonSerializer.DeserializeFromString<TableResult<T_Machines>>(new MachinesController().With(Form("parentid", parent), Token).Query(Query()));
                Assert.Contains(list.data, m => m.id == saved.id);
            }
            // Parent id "0" gives a total of 0 rows in the result.
            var none = JsonSerializer.DeserializeFromString<TableResult<T_Machines>>(new MachinesController().With(Form("parentid", "0"), Token).Query(Query()));
            Assert.Equal(0, none.total);

            // After Delete, Get returns null for that id, which shows the row is gone.
            new MachinesController().With(Form(), Token).Delete(saved.id);
            Assert.Null(DBFactory.ProjectDbAccess.Get<T_Machines>(saved.id));
        }

        [Fact]
        public void ExcelImportOfMachines()
        {
            // The header row names the T_Machines fields. The mtype, worktype and hasnav cells
            // hold display texts, not numbers, and the second row leaves buydate and workwidth
            // empty.
            var cols = new[] { "carno", "carbrand", "terminalid", "mtype", "worktype", "hasnav", "buydate", "engineid", "horsepower", "model", "ownername", "ownerrelation", "workwidth" };
            var rows = new[]
            {
                new[] { "AW-X1", "东方红", "T-AW-X1", "联合收割机", "深翻", "有", "2020-05-01", "E1", "120", "LX1204", "张三", "本人", "2.5" },
                new[] { "AW-X2", "雷沃", "T-AW-X2", "拖拉机", "深松", "无", "", "E2", "90", "M904", "李四", "本人", "" }
            };
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet("T_Machines");
            var header = sheet.CreateRow(0);
            for (int c = 0; c < cols.Length; c++) header.CreateCell(c).SetCellValue(cols[c]);
            for (int r = 0; r < rows.Length; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < cols.Length; c++) row.CreateCell(c).SetCellValue(rows[r][c]);
            }
            // The workbook is written to memory and handed to the controller as one uploaded file
            // named machines.xlsx.
            var ms = new MemoryStream();
            book.Write(ms);
            var files = new FakeFiles();
            files.Add(new FakeFile("machines.xlsx", ms.ToArray()));

            // The orgid form field places every imported row under cooperative 99006.
            new MachinesController().With(Form("orgid", "99006"), Token, files).ImportExcel();

            // Ordering by carno fixes imported[0] as AW-X1 and imported[1] as AW-X2 for the
            // asserts below.
            var imported = DBFactory.ProjectDbAccess.Query<T_Machines>("select * from T_Machines where orgid=99006 order by carno").ToList();
            Assert.Equal(new[] { "AW-X1", "AW-X2" }, imported.Select(s => s.carno));
            // display texts become the enum values of T_Enums; the cooperative gives the region ids
            Assert.Equal((short?)2, imported[0].mtype);
            Assert.Equal((short?)2, imported[0].worktype);
            Assert.Equal((short?)1, imported[0].hasnav);
            Assert.Equal((short?)0, imported[1].hasnav);
            // Town 99004 comes from cooperative 99006, which sits under that town.
            Assert.Equal(99004, imported[1].townid);
            Assert.Equal(2.5m, imported[0].workwidth);
        }

        [Fact]
        public void CooperativeAddAndRefusedDelete()
        {
            // the town has no boundary saved yet: its map data still comes back
            var town = JsonSerializer.DeserializeFromString<T_Orgs>(new ManageController().With(Form(), Token).GetParentMapData(99004));
            Assert.Equal("114.8,38", town.centerpoint);
            Assert.Null(town.boundary);

            // The Add form places a new cooperative under town 99004; its usercounts value is
            // stored in the E_Org_Cooperative row with the same id.
            var save = new ManageController().With(Form("FuncType", "Add", "FormData", "{\"parentid\":99004,\"type\":\"Cooper\",\"text\":\"AW新合作社\",\"usercounts\":12}"), Token);
            var coop = JsonSerializer.DeserializeFromString<T_Orgs>(save.Save());
            Assert.True(coop.id >= 100); // from the sequence orgauth_sequece
            Assert.Equal("99001.99002.99003.99004." + coop.id + ".", DBFactory.AdminDbAccess.Get<T_Orgs>(coop.id).fullid);
            Assert.Equal(12, DBFactory.AdminDbAccess.Get<E_Org_Cooperative>(coop.id).usercounts);
            // the towns and regions above count their cooperatives (99005, 99006 and the new one); the other town none
            Assert.Equal(3, DBFactory.AdminDbAccess.Get<T_Orgs>(99004).coopcount);
            Assert.Equal(3, DBFactory.AdminDbAccess.Get<T_Orgs>(99001).coopcount);
            var list = JsonSerializer.DeserializeFromString<TableResult<E_Coopers>>(new ManageController().With(Form("parentid", "99004"), Token).Query(Query()));
            Assert.Equal(12, list.data.Single(s => s.id == coop.id).usercounts);

            // A machine that belongs to the new cooperative makes Delete refuse, so the org row
            // must remain.
            int machineid = DBFactory.ProjectDbAccess.Add(new T_Machines() { carno = "AW-C1", orgid = coop.id, lastpoint = "POINT(0 0)", source = 0 });
            var refused = JsonSerializer.DeserializeFromString<BaseController.ResultInfo>(new ManageController().With(Form(), Token).Delete(coop.id));
            // The flag text compared here is the one the controller returns.
            Assert.Equal("Faile", refused.flag);
            Assert.NotNull(DBFactory.AdminDbAccess.Get<T_Orgs>(coop.id));

            // Once the machine is gone the delete goes through, and the town's count drops from 3
            // back to 2.
            DBFactory.ProjectDbAccess.Delete<T_Machines>(machineid);
            new ManageController().With(Form(), Token).Delete(coop.id);
            Assert.Null(DBFactory.AdminDbAccess.Get<T_Orgs>(coop.id));
            Assert.Equal(2, DBFactory.AdminDbAccess.Get<T_Orgs>(99004).coopcount);
        }

        /// <summary>
        /// Inserts a passed-off, not yet audited work for org 99005 in the region chain 99001 to
        /// 99003, with the given town. It lasts two hours, has area 10 and work type 1, and the new
        /// id is returned.
        /// </summary>
        private static int AddWork(string carno, int townid, DateTime start, short iscompliance)
        {
            return DBFactory.ProjectDbAccess.Add(new T_Works()
            {
                carno = carno, provid = 99001, cityid = 99002, countyid = 99003, townid = townid, orgid = 99005, worktype = 1,
                starttime = start, endtime = start.AddHours(2), workarea = 10m, iscompliance = iscompliance, ispassed = 0,
                workpoint = "POINT(114.8 38.0)", workpolygon = "POLYGON((114.8 38,114.81 38,114.81 38.01,114.8 38))"
            });
        }

        [Fact]
        public void WorkHistoryQueryWithFilters()
        {
            // The filter window runs from 2026-05-31 to 2026-06-02. Only AW-H1 meets all of town
            // 99004, compliance 1 and that window: AW-H3 started ten days before t.
            var t = new DateTime(2026, 6, 1, 8, 0, 0);
            int inside = AddWork("AW-H1", 99004, t, 1);
            AddWork("AW-H2", 99004, t, 0);              // not compliant
            AddWork("AW-H3", 99004, t.AddDays(-10), 1); // before the start
            AddWork("AW-H4", 99014, t, 1);              // another town

            var form = Form("orgtype", "Town", "orgid", "99004", "worktype", "1", "starttime", "2026-05-31", "endtime", "2026-06-02", "iscompliance", "1");
            var result = JsonSerializer.DeserializeFromString<TableResult<T_Works>>(new HistoryController().With(form, Token).QueryList(Query()));
            Assert.Equal(new[] { inside }, result.data.Select(s => s.id));

            // the key word looks in car number, place, owner ...; no region filter at the root
            var byKey = JsonSerializer.DeserializeFromString<TableResult<T_Works>>(new HistoryController().With(Form("orgtype", "default", "worktype", "1", "querykey", "AW-H"), Token).QueryList(Query()));
            // All four rows carry work type 1 and a car number containing "AW-H", so the root
            // query counts every one of them.
            Assert.Equal(4, byKey.total);
        }

        [Fact]
        public void AuditPass()
        {
            int id = AddWork("AW-A1", 99014, new DateTime(2026, 7, 1), 1);
            // Pass(id, 8, 10) stores 8 as the qualified area and a scale of 8 / 10 = 0.8.
            new AuditController().With(Form(), Token).Pass(id, 8m, 10m);
            var work = DBFactory.ProjectDbAccess.Get<T_Works>(id);
            Assert.Equal(8m, work.qualifiedarea);
            Assert.Equal(0.8m, work.qualifiedscale);
            Assert.Equal((short?)1, work.ispassed);

            // UnPass clears the qualified area and sets ispassed back to 0.
            new AuditController().With(Form(), Token).UnPass(id);
            work = DBFactory.ProjectDbAccess.Get<T_Works>(id);
            Assert.Null(work.qualifiedarea);
            Assert.Equal((short?)0, work.ispassed);

            // a work of no area passes too, with no scale
            new AuditController().With(Form(), Token).Pass(id, 0m, 0m);
            work = DBFactory.ProjectDbAccess.Get<T_Works>(id);
            Assert.Equal((short?)1, work.ispassed);
            Assert.Null(work.qualifiedscale);
        }

        [Fact]
        public void OwnersSearchedByTwoFieldsStayOwnersOfTheOrg()
        {
            // The owner is linked to cooperative 99005 through R_User_Org. The finally block
            // removes the link and then the user, even when an assert fails.
            int owner = DBFactory.AdminDbAccess.Add(new T_Users() { sysname = "awowner1", username = "awowner1", accounttype = 2 });
            int link = DBFactory.AdminDbAccess.Add(new R_User_Org() { userid = owner, orgid = 99005 });
            try
            {
                // The search is a JSON object naming two fields, both with the partial text
                // "awowner".
                var search = "{\"sysname\":\"awowner\",\"username\":\"awowner\"}";
                var list = JsonSerializer.DeserializeFromString<TableResult<T_Users>>(new OwnersController().With(Form("parentid", "99005"), Token).QueryQuick(Query(search)));
                Assert.Equal(new[] { owner }, list.data.Select(u => u.id));
            }
            finally
            {
                DBFactory.AdminDbAccess.Delete<R_User_Org>(link);
                DBFactory.AdminDbAccess.Delete<T_Users>(owner);
            }
        }

        [Fact]
        public void PolicySaveAndReadBack()
        {
            // Save(1) and GetData(1, 99004) use the same 1 as the work type in FormData. The
            // policy is saved for town 99004 and read back.
            var save = new PolicysController().With(Form("FuncType", "Add", "FormData", "{\"worktype\":1,\"paramname\":\"DeepthName\",\"conditions\":\"Great\",\"paramvalue\":28,\"orgid\":99004}"), Token);
            save.Save(1);
            var own = JsonSerializer.DeserializeFromString<T_Policys>(new PolicysController().With(Form(), Token).GetData(1, 99004));
            Assert.Equal(28m, own.paramvalue);
            Assert.Equal("Great", own.conditions);

            // The row read back still carries its id, so the Modify below updates it instead of
            // adding a second policy.
            own.paramvalue = 30m;
            new PolicysController().With(Form("FuncType", "Modify", "FormData", JsonSerializer.SerializeToString(own)), Token).Save(1);
            // a cooperative without its own policy works under its town's
            var inherited = JsonSerializer.DeserializeFromString<T_Policys>(new PolicysController().With(Form(), Token).GetData(1, 99005));
            Assert.Equal(own.id, inherited.id);
            Assert.Equal(30m, inherited.paramvalue);
        }

        [Fact]
        public void DispatchCountsOnlineAndOffline()
        {
            // the SQL embeds the time as culture text: the app runs with zh-CN (web.config globalization)
            Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
            // AW-D1 last reported 10 seconds ago and AW-D2 two hours ago; the asserts below expect
            // the first online and the second offline.
            DBFactory.ProjectDbAccess.Add(new T_Machines() { carno = "AW-D1", orgid = 99014, townid = 99014, lastpoint = "POINT(114.8 38.0)", lasttime = DateTime.Now.AddSeconds(-10), source = 0 });
            DBFactory.ProjectDbAccess.Add(new T_Machines() { carno = "AW-D2", orgid = 99014, townid = 99014, lastpoint = "POINT(114.9 38.1)", lasttime = DateTime.Now.AddHours(-2), source = 0 });

            // Counts come back in the JSON as strings, which is why the asserts compare against
            // "2", "1" and "1".
            var json = new AgriWeb.Areas.MainInfo.Controllers.MainController().With(Form(), Token).GetChildOrgs(99014, "Town", null, null);
            var info = JsonObject.Parse(json);
            var root = info.Object("root");
            Assert.Equal("2", root["allcount"]);
            Assert.Equal("1", root["onlinecount"]);
            Assert.Equal("1", root["offlinecount"]);
            var machines = info.ArrayObjects("childmachines");
            // Sorting the "carno:state" pairs keeps the comparison independent of the order the
            // machines come back in.
            Assert.Equal(new[] { "AW-D1:1", "AW-D2:0" }, machines.Select(s => s["carno"] + ":" + s["state"]).OrderBy(s => s));
        }

        [Fact]
        public void DispatchOfCooperativeByWorkTypeAndWorksOfMachineWithoutCounty()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
            // The online machine's id is kept for the GetMachineWorks call at the end.
            int online = DBFactory.ProjectDbAccess.Add(new T_Machines() { carno = "AW-D3", orgid = 99005, worktype = 2, lastpoint = "POINT(114.8 38.0)", lasttime = DateTime.Now.AddSeconds(-10), source = 0 });
            DBFactory.ProjectDbAccess.Add(new T_Machines() { carno = "AW-D4", orgid = 99005, worktype = 2, lastpoint = "POINT(114.9 38.1)", lasttime = DateTime.Now.AddHours(-2), source = 0 });
            AddWork("AW-D3", 99004, new DateTime(2026, 8, 1), 1); // work type 1: not counted below
            // AddWork inserts the second work with work type 1, and this update changes that row
            // to type 2.
            DBFactory.ProjectDbAccess.Excute("update T_Works set worktype=2 where id=@p", new PreParam("p", AddWork("AW-D3", 99004, new DateTime(2026, 8, 2), 1)));

            // With the work type filter "2", the root area "10.00" is the single type-2 work's
            // area of 10. The offline count of 1 is AW-D4.
            var info = JsonObject.Parse(new AgriWeb.Areas.MainInfo.Controllers.MainController().With(Form(), Token).GetChildOrgs(99005, "Cooper", null, "2"));
            Assert.Equal("10.00", info.Object("root")["workarea"]);
            Assert.Equal("1", info.ArrayObjects("childorgs")[0]["offlinecount"]);

            // a machine with no works and no county set yet: no position, no error
            var works = JsonObject.Parse(new AgriWeb.Areas.Work.Controllers.MainController().With(Form(), Token).GetMachineWorks("1", online.ToString()));
            Assert.Equal("", works["lng"]);
        }
    }
}
