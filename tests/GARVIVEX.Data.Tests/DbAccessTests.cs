/*
 * Exercises the project database access layer against a live MariaDB. It covers model add, get,
 * update and delete; member-init updates and filter expressions turned into SQL; paging and
 * ordering; geometry columns written and read as WKT text; batch transactions; sequences;
 * extension rows; file storage and enum lookups. Each test instance picks a random org number and
 * tags every tool, machine and work row it adds with it. Dispose, which xUnit calls after each
 * test, deletes that org's rows from the three tables. Admin-side rows are removed in the tests'
 * own finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AgriAdmin.Model;
using AgriProject.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using Xunit;

namespace GARVIVEX.Data.Tests
{
    /// <summary>
    /// Against the MariaDB started and loaded by 016_GARVIVEXData/sql/db.sh (connection strings in App.config).
    /// Each test works on its own rows (orgid = a number no seed row uses) and removes them.
    /// </summary>
    public class DbAccessTests : IDisposable
    {
        private readonly IDbAccess db = DBFactory.ProjectDbAccess;
        /// <summary>
        /// Random.Next excludes its upper bound, so org lies in 100000..899999.
        /// </summary>
        private readonly int org = new Random().Next(100000, 900000);

        public void Dispose()
        {
            db.Excute("delete from T_Tools where orgid=@org", new PreParam("org", org));
            db.Excute("delete from T_Machines where orgid=@org", new PreParam("org", org));
            db.Excute("delete from T_Works where orgid=@org", new PreParam("org", org));
        }

        /// <summary>
        /// Adds one tool in this test's org with a fixed work type and buy date and returns the new
        /// id. The rfid may be null, and the filter test relies on one tool without an rfid.
        /// </summary>
        private int AddTool(string rfid, string brand, decimal width)
        {
            return db.Add(new T_Tools { rfid = rfid, toolbrand = brand, toolwidth = width, orgid = org, worktype = 1, buydate = new DateTime(2020, 5, 6) });
        }

        [Fact]
        public void AddGetUpdateDelete_ByModel()
        {
            var id = AddTool("R1", "东方红", 2.5m);
            var tool = db.Get<T_Tools>(id);
            Assert.Equal("东方红", tool.toolbrand);
            Assert.Equal(2.5m, tool.toolwidth);
            Assert.Equal(new DateTime(2020, 5, 6), tool.buydate);

            // Update(model) writes the properties that are set and keeps the others
            db.Update(new T_Tools { id = id, toolbrand = "雷沃" });
            tool = db.Get<T_Tools>(id);
            Assert.Equal("雷沃", tool.toolbrand);
            Assert.Equal("R1", tool.rfid);

            // Delete by id reports whether a row went away: true the first time, false once it is
            // gone. Get then returns null.
            Assert.True(db.Delete<T_Tools>(id));
            Assert.Null(db.Get<T_Tools>(id));
            Assert.False(db.Delete<T_Tools>(id));
        }

        [Fact]
        public void Update_MemberInit_SetsOnlyMatchedRows_AndWritesNulls()
        {
            var a = AddTool("A", "x", 1);
            var b = AddTool("B", "x", 2);
            // The member-init body becomes the SET list. toolbrand is written, ownername is
            // written as NULL, and toolwidth is computed per row from its own value, so tool A
            // goes from 1 to 11. The filter matches only rfid A, so B keeps brand x.
            db.Update<T_Tools>(s => new T_Tools { toolbrand = "y", ownername = null, toolwidth = s.toolwidth + 10 }, s => s.orgid == org && s.rfid == "A");
            Assert.Equal("y", db.Get<T_Tools>(a).toolbrand);
            Assert.Equal(11m, db.Get<T_Tools>(a).toolwidth);
            Assert.Equal("x", db.Get<T_Tools>(b).toolbrand);

            // The id overload updates a single row. A null assigned in member-init is written as
            // NULL, unlike Update(model), which keeps unset properties.
            db.Update<T_Tools>(s => new T_Tools { rfid = null }, b);
            Assert.Null(db.Get<T_Tools>(b).rfid);
        }

        [Fact]
        public void Query_TranslatesFilters()
        {
            AddTool("F1", "abc", 1);
            AddTool("F2", "xbcx", 2);
            AddTool(null, "q", 3);
            // holder.orgid is a captured member, so the translator must turn it into a parameter
            // value rather than a column.
            var holder = new T_Tools { orgid = org };
            var ids = new List<string> { "F1", "F2" };

            // Runs a filter through QueryIEnumerable, selecting all columns with rfid as the third
            // argument, and returns the rfids in result order.
            Func<System.Linq.Expressions.Expression<Func<T_Tools, bool>>, string[]> rfids = f =>
                db.QueryIEnumerable(f, "*", "rfid").Select(s => s.rfid).ToArray();

            Assert.Equal(new[] { "F1", "F2" }, rfids(s => s.orgid == holder.orgid && s.rfid != null));
            // A comparison with null must become IS NULL, since = NULL matches no row in SQL. The
            // tool added without an rfid is then the only hit.
            Assert.Equal(new string[] { null }, rfids(s => s.orgid == org && s.rfid == null));
            // Like passes the pattern through as written: x% matches xbcx but not abc.
            Assert.Equal(new[] { "F2" }, rfids(s => s.orgid == org && FormulaHelper.Like(s.toolbrand, "x%")));
            Assert.Equal(new[] { "F1" }, rfids(s => s.orgid == org && s.toolwidth < 2));
            // ids.Contains on a local list turns into a set test. Width 3 belongs only to the tool
            // with no rfid, so all three match the OR, and the trailing rfid check leaves F1 and
            // F2.
            Assert.Equal(new[] { "F1", "F2" }, rfids(s => s.orgid == org && (s.toolwidth >= 3 || ids.Contains(s.rfid)) && s.rfid != null));
            // Contains becomes a substring match that both brands pass; the negated equality then
            // drops abc.
            Assert.Equal(new[] { "F2" }, rfids(s => s.orgid == org && !(s.toolbrand == "abc") && s.toolbrand.Contains("bc")));

            Assert.True(db.Exist<T_Tools>(s => s.orgid == org && s.rfid == "F2"));
            Assert.False(db.Exist<T_Tools>(s => s.orgid == org && s.rfid == "F9"));
            // A column list loads only id and rfid, so toolwidth stays null on the returned model.
            Assert.Null(db.Get<T_Tools>(s => s.orgid == org && s.rfid == "F1", "id,rfid").toolwidth);

            // Delete with a filter returns the affected row count. Here that is F1 and F2, leaving
            // the rfid-less tool as the single remaining row.
            Assert.Equal(2, db.Delete<T_Tools>(s => s.orgid == org && s.rfid != null));
            Assert.Single(db.Query<T_Tools>(s => s.orgid == org).data);
        }

        [Fact]
        public void Query_PagesAndOrders()
        {
            for (int i = 1; i <= 5; i++)
                AddTool("P" + i, "b", i);
            // Widths 5..1 sorted descending give P5..P1. Offset 1 with limit 2 skips P5 and
            // returns P4 and P3, while total counts every match rather than the page.
            var query = new TableQuery { limit = 2, offset = 1, sort = "toolwidth", order = "desc" };

            var page = db.Query<T_Tools>(query, s => s.orgid == org);
            Assert.Equal(5, page.total);
            Assert.Equal(new[] { "P4", "P3" }, page.data.Select(s => s.rfid).ToArray());

            // The string overload takes a raw where fragment starting with "and", a column list,
            // an empty fourth argument and PreParam values. width > 1 drops P1, so total is 4; the
            // descending order P5, P4, P3, P2 still pages to P4 and P3.
            page = db.Query<T_Tools>(query, "and orgid=@org and toolwidth>@w", "id,rfid,toolwidth", "", new PreParam("org", org), new PreParam("w", 1));
            Assert.Equal(4, page.total);
            Assert.Equal(new[] { "P4", "P3" }, page.data.Select(s => s.rfid).ToArray());

            // This overload takes a whole select statement, and the TableQuery's sort and paging
            // still apply to it. Limit 10 returns all five tools in rfid order.
            page = db.Query<T_Tools>(new TableQuery { limit = 10, offset = 0, sort = "rfid", order = "asc" },
                "select * from T_Tools where orgid=@org", new PreParam("org", org));
            Assert.Equal(new[] { "P1", "P2", "P3", "P4", "P5" }, page.data.Select(s => s.rfid).ToArray());

            // a sort that is no column name is ignored, not put into the SQL
            page = db.Query<T_Tools>(new TableQuery { limit = 10, offset = 0, sort = "rfid;drop table T_Tools" }, s => s.orgid == org);
            Assert.Equal(5, page.total);
        }

        [Fact]
        public void Geometry_IsWrittenAndReadAsWkt()
        {
            var id = db.Add(new T_Machines { orgid = org, carno = "冀A1", lastpoint = "POINT(114.5 38.1)" });
            var machine = db.Get<T_Machines>(id);
            Assert.Equal("POINT(114.5 38.1)", machine.lastpoint);
            // X() reads the first coordinate of the stored value, showing the column holds real
            // geometry and not the text.
            Assert.Equal(114.5, db.ExecuteScalar<double>("select X(lastpoint) from T_Machines where id=@id", new PreParam("id", id)));

            // the model read back is written back unchanged; member-init updates go through GEOMFROMTEXT too
            db.Update(machine);
            db.Update<T_Machines>(s => new T_Machines { lastpoint = "POINT(1 2)" }, id);
            Assert.Equal("POINT(1 2)", db.Get<T_Machines>(s => s.id == id, "id,lastpoint").lastpoint);

            // A point and a polygon on T_Works both come back as WKT through QueryIEnumerable as
            // well as through Get.
            var work = db.Add(new T_Works { orgid = org, workpoint = "POINT(0 0)", workpolygon = "POLYGON((0 0,1 0,1 1,0 1,0 0))" });
            var read = db.QueryIEnumerable<T_Works>(s => s.id == work).Single();
            Assert.Equal("POLYGON((0 0,1 0,1 1,0 1,0 0))", read.workpolygon);
        }

        [Fact]
        public void Batches_RunInOneTransaction()
        {
            var ids = new[] { AddTool("T1", "a", 1), AddTool("T2", "a", 2) };
            var tools = ids.Select(i => db.Get<T_Tools>(i)).ToArray();
            tools[0].toolbrand = "b";
            tools[1].toolbrand = "c";
            // The true flag runs both model updates as one batch. The second change is checked
            // here, and the first after the failing batch below.
            db.Update(tools, true);
            Assert.Equal("c", db.Get<T_Tools>(ids[1]).toolbrand);

            // a failing statement rolls the batch back
            Assert.ThrowsAny<Exception>(() => db.TransExcute("update T_Tools set toolbrand='z' where orgid=@org; update T_Nothing set a=1;", new PreParam("org", org)));
            // The brand is still b because the T_Tools update in the same batch was undone when
            // the statement on the missing table failed.
            Assert.Equal("b", db.Get<T_Tools>(ids[0]).toolbrand);

            // The batch delete by an id array returns true once both rows are gone, leaving the
            // org empty.
            Assert.True(db.Delete<T_Tools>(ids, true));
            Assert.Empty(db.Query<T_Tools>(s => s.orgid == org).data);
        }

        [Fact]
        public void Sequence_NextvalCountsUp()
        {
            var admin = DBFactory.AdminDbAccess;
            var name = "test_sequence_" + org;
            // Seeded at 41 so the first nextval gives 42 and the next gives 43; each call raises
            // the stored value and returns it.
            admin.Excute("insert into T_Sequence(sequence_name,value) values(@name,41)", new PreParam("name", name));
            try
            {
                Assert.Equal(42, DBFactory.DefaultSequence.nextval(name));
                Assert.Equal(43, DBFactory.DefaultSequence.nextval(name));
            }
            finally
            {
                admin.Excute("delete from T_Sequence where sequence_name=@name", new PreParam("name", name));
            }
            // Once the row is deleted the name is unknown, and nextval throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => DBFactory.DefaultSequence.nextval(name));
        }

        [Fact]
        public void AddExtension_KeepsTheGivenId()
        {
            var admin = DBFactory.AdminDbAccess;
            var id = org;
            try
            {
                // AddExtension stores the row under the id set on the model. The org number is
                // reused as that id, and the finally block removes the row.
                admin.AddExtension(new E_Org_Cooperative { id = id, usercounts = 3 });
                Assert.Equal(3, admin.Get<E_Org_Cooperative>(id).usercounts);
            }
            finally
            {
                admin.Delete<E_Org_Cooperative>(id);
            }
        }

        [Fact]
        public void FileService_UploadThenDownload()
        {
            var content = Encoding.UTF8.GetBytes("农机 file content");
            // Only the file name part of the given path is kept. The returned id is the key for
            // both Download overloads.
            var id = FileService.Upload(new MemoryStream(content), @"C:\dir\说明.txt");

            var output = new MemoryStream();
            // This overload copies the bytes into the given stream and returns the stored file
            // name.
            Assert.Equal("说明.txt", FileService.Download(id, output));
            Assert.Equal(content, output.ToArray());

            var name = "";
            // The ref overload returns a stream the caller disposes and reports the stored name
            // through name.
            using (var stream = FileService.Download(id, ref name))
            {
                Assert.Equal("说明.txt", name);
                Assert.Equal(content.Length, stream.Length);
            }
            // An id with no stored file throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => FileService.Download("999999999", new MemoryStream()));
        }

        [Fact]
        public void EnumHelper_ReadsDbEnumsBothWays()
        {
            // GetDBEnum returns a pair of maps for the enum: index 0 goes from code to text, index
            // 1 from text back to code.
            var worktype = EnumHelper.GetDBEnum("WorkType");
            Assert.Equal("深松", worktype[0]["1"]);
            Assert.Equal("1", worktype[1]["深松"]);
        }
    }
}
