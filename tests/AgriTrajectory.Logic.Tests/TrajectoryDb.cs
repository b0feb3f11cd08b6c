/*
 * Sets up and removes shared test rows in the project and admin databases. The constructor inserts
 * a five-level region chain with nested rectangular boundaries and a depth policy for each town.
 * It makes sure a trajectory database server with room exists, then starts the geocoder server.
 * Tests call AddMachine and AddTrajectoryServer, which record the new ids so that Dispose can
 * delete them; Dispose also drops each machine's trajectory table, then deletes the policies and
 * regions. Parallel test runs are turned off for the whole assembly because every test works on
 * these same rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using AgriProject.Model;
using AgriTrajectory.Logic;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GeocoderService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AgriTrajectory.Logic.Tests
{
    /// <summary>
    /// Own rows in the running MariaDB (016_GARVIVEXData/sql/db.sh): a region chain with boundaries
    /// (province → city → county → towns A and B), a depth policy per town, machines; removed at the end.
    /// Starts the geocoder stand-in where appSetting GeocoderUrl points.
    /// </summary>
    public class TrajectoryDb : IDisposable
    {
        /// <summary>
        /// Lon0, Lat0 lies inside TownA's box (116.30–116.40, 39.85–39.90), so points built from it
        /// with At fall in TownA unless they are shifted far enough east to cross lon 116.40 into
        /// TownB.
        /// </summary>
        public const double Lon0 = 116.34, Lat0 = 39.86;
        public readonly int Prov, City, County, TownA, TownB;
        public readonly List<int> Machines = new List<int>();
        private readonly List<int> trajServers = new List<int>();
        private readonly GeocoderServer geocoder;

        /// <summary>
        /// Builds every row the tests rely on; the region rows must be inserted parent first,
        /// because each row's fullid repeats its ancestors' ids.
        /// </summary>
        public TrajectoryDb()
        {
            // Next(0, 99999) gives 0 to 99998, so b is a multiple of ten from 7000000 to 7999980.
            // The five ids end in 1 to 5, so two runs never share an id unless they draw the same
            // number. Example: 123 gives b = 7001230 and Prov = 7001231.
            var b = 7000000 + new Random().Next(0, 99999) * 10;
            Prov = b + 1; City = b + 2; County = b + 3; TownA = b + 4; TownB = b + 5;
            // fullid is the dot-terminated path of ids from the root, e.g. "7001231.7001232.". The
            // boxes nest: county inside city inside province, and the two towns split the county's
            // north band at lon 116.40.
            AddOrg(Prov, 0, Prov + ".", "Home", "试验省", Box(115.0, 39.0, 118.0, 41.0));
            AddOrg(City, Prov, Prov + "." + City + ".", "City", "试验市", Box(116.0, 39.5, 117.0, 40.2));
            AddOrg(County, City, Prov + "." + City + "." + County + ".", "County", "试验县", Box(116.2, 39.8, 116.6, 39.95));
            AddOrg(TownA, County, Prov + "." + City + "." + County + "." + TownA + ".", "Town", "甲镇", Box(116.30, 39.85, 116.40, 39.90));
            AddOrg(TownB, County, Prov + "." + City + "." + County + "." + TownB + ".", "Town", "乙镇", Box(116.40, 39.85, 116.50, 39.90));
            // Each town gets a worktype 1 policy row with value 20, so either town can be used as
            // a machine's org.
            foreach (var town in new[] { TownA, TownB })
                DBFactory.ProjectDbAccess.Add(new T_Policys { worktype = 1, paramname = "DeepthName", conditions = "Great", paramvalue = 20, orgid = town, crttime = DateTime.Now });
            // a trajectory database for new machines (the seed has one; add one if it is full or gone)
            if (DBFactory.ProjectDbAccess.Get<T_MachineDBServer>(s => s.machinecount < 1000) == null)
                DBFactory.ProjectDbAccess.Add(new T_MachineDBServer { name = "test", dbname = "AgriTrajectory", machinecount = 0,
                    ctnstring = "Server=127.0.0.1;Port=3306;Database=AgriTrajectory;User ID=agri;Password=agri;CharSet=utf8" });
            // The geocoder is started last so it can read the regions inserted above from the
            // AgriAdmin database; Dispose stops it first.
            geocoder = new GeocoderServer(ConfigurationManager.AppSettings["GeocoderUrl"], Config.GetConnectionString("AgriAdmin"));
            geocoder.Start();
        }

        private static string Box(double x1, double y1, double x2, double y2)
        {
            // Writes a closed WKT ring, with the first corner repeated, x as longitude and y as
            // latitude. Example: Box(1, 2, 3, 4) gives "POLYGON((1 2,3 2,3 4,1 4,1 2))". The
            // invariant culture keeps the decimal points regardless of locale.
            return string.Format(CultureInfo.InvariantCulture, "POLYGON(({0} {1},{2} {1},{2} {3},{0} {3},{0} {1}))", x1, y1, x2, y2);
        }

        private static void AddOrg(int id, int parentid, string fullid, string type, string text, string boundary)
        {
            // The boundary is passed as WKT text and turned into a geometry by GEOMFROMTEXT on the
            // server; all values go in as parameters.
            DBFactory.AdminDbAccess.Excute("insert into T_Orgs(id,parentid,fullid,type,text,sortindex,boundary) values(@id,@parentid,@fullid,@type,@text,0,GEOMFROMTEXT(@boundary))",
                new PreParam("id", id), new PreParam("parentid", parentid), new PreParam("fullid", fullid),
                new PreParam("type", type), new PreParam("text", text), new PreParam("boundary", boundary));
        }

        /// <summary>
        /// The terminal id is "TT" plus 12 hex digits of a new GUID, so it differs between
        /// machines. The id returned by Add is written back and recorded, so Dispose removes the
        /// machine.
        /// </summary>
        public T_Machines AddMachine(int orgid, int? trajserverid = null)
        {
            var machine = new T_Machines
            {
                terminalid = "TT" + Guid.NewGuid().ToString("N").Substring(0, 12),
                mtype = 1, worktype = 1, orgid = orgid, carno = "冀A-TEST", ownername = "测试", lastpoint = "POINT(0 0)",
                trajserverid = trajserverid, crttime = DateTime.Now
            };
            machine.id = DBFactory.ProjectDbAccess.Add(machine);
            Machines.Add(machine.id);
            return machine;
        }

        /// <summary>
        /// The new server id is recorded so that Dispose deletes the row.
        /// </summary>
        public int AddTrajectoryServer(string ip, int port)
        {
            var id = DBFactory.ProjectDbAccess.Add(new T_TrajectoryServer { serverip = ip, serverport = port });
            trajServers.Add(id);
            return id;
        }

        /// <summary>
        /// WKT point east/north metres from (lon, lat)
        /// </summary>
        public static string At(double lon, double lat, double east, double north)
        {
            // WGS84 semi-major axis and first eccentricity squared. Metres per degree are the
            // meridian radius a(1−e²)/w^1.5, and the prime-vertical radius a/√w times cos φ, each
            // times π/180. At Lat0 this is about 111,030 m per degree of latitude and 85,570 m per
            // degree of longitude, so 100 m east adds about 0.00117°.
            const double a = 6378137.0, e2 = 0.00669437999014;
            var phi = lat * Math.PI / 180;
            var w = 1 - e2 * Math.Sin(phi) * Math.Sin(phi);
            var mPerLat = a * (1 - e2) / Math.Pow(w, 1.5) * Math.PI / 180;
            var mPerLon = a / Math.Sqrt(w) * Math.Cos(phi) * Math.PI / 180;
            // The "R" format keeps every digit of the coordinates, so small offsets are not
            // rounded away.
            return string.Format(CultureInfo.InvariantCulture, "POINT({0:R} {1:R})", lon + east / mPerLon, lat + north / mPerLat);
        }

        /// <summary>
        /// Runs after the last test of the collection, deleting children before parents.
        /// </summary>
        public void Dispose()
        {
            geocoder.Dispose();
            var pj = DBFactory.ProjectDbAccess;
            foreach (var id in Machines)
            {
                var machine = pj.Get<T_Machines>(id);
                // A machine given a trajectory database has its table T_<id> dropped there, and
                // that server's machinecount is lowered by one to undo the assignment.
                if (machine.dbserverid != null)
                {
                    var server = pj.Get<T_MachineDBServer>(machine.dbserverid.Value);
                    DBFactory.GetDbAccess(server.ctnstring).Excute("drop table if exists T_" + id);
                    pj.Excute("update T_MachineDBServer set machinecount=machinecount-1 where id=@id", new PreParam("id", server.id));
                }
                // The alarms are deleted before their works, because the subquery finds them
                // through T_Works.
                pj.Excute("delete from E_Work_Alarms where workid in (select id from T_Works where machineid=@id)", new PreParam("id", id));
                pj.Excute("delete from T_Works where machineid=@id", new PreParam("id", id));
                pj.Excute("delete from T_StaticLine where machineid=@id", new PreParam("id", id));
                pj.Excute("delete from T_Machines where id=@id", new PreParam("id", id));
            }
            foreach (var id in trajServers)
                pj.Excute("delete from T_TrajectoryServer where id=@id", new PreParam("id", id));
            var orgs = new[] { Prov, City, County, TownA, TownB };
            // The ids are ints, so joining them into the SQL text yields only numbers. The
            // policies live in the project database and the regions in the admin database.
            pj.Excute("delete from T_Policys where orgid in (" + string.Join(",", orgs) + ")");
            DBFactory.AdminDbAccess.Excute("delete from T_Orgs where id in (" + string.Join(",", orgs) + ")");
        }
    }

    /// <summary>
    /// Test classes in collection "db" share one TrajectoryDb, created before their first test and
    /// disposed after their last.
    /// </summary>
    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<TrajectoryDb> { }
}
