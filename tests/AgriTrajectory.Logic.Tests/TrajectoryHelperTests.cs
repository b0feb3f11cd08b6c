/*
 * Exercises TrajectoryHelper against the database of the shared TrajectoryDb fixture. Each test
 * creates its own machines with db.AddMachine. Positions are pushed or saved for those machines
 * and then read back three ways: from the track table, from the machine's last-position fields
 * filled by ProcessPosition, and as T_Works rows grouped by GenerateWork. Other tests store AB
 * lines, circles and curves in T_StaticLine, and check trajectory server choice and login. Pj
 * reads the project database directly, so the tests compare the stored rows with what the helper
 * wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using Xunit;

namespace AgriTrajectory.Logic.Tests
{
    /// <summary>
    /// Joins the xUnit collection named "db", whose TrajectoryDb instance reaches the constructor
    /// and is shared by the classes of that collection.
    /// </summary>
    [Collection("db")]
    public class TrajectoryHelperTests
    {
        private readonly TrajectoryDb db;
        /// <summary>
        /// Reads DBFactory.ProjectDbAccess again on every use instead of keeping its own copy.
        /// </summary>
        private static IDbAccess Pj { get { return DBFactory.ProjectDbAccess; } }

        public TrajectoryHelperTests(TrajectoryDb db)
        {
            this.db = db;
        }

        /// <summary>
        /// Compares two WKT points coordinate by coordinate within 1e-9, so a point that went
        /// through the database and back passes even if its text differs; the failure message shows
        /// both texts.
        /// </summary>
        private static void Near(string expectedWkt, string actualWkt)
        {
            Assert.NotNull(actualWkt);
            var e = new Point(expectedWkt);
            var a = new Point(actualWkt);
            Assert.True(Math.Abs(e.x - a.x) < 1e-9 && Math.Abs(e.y - a.y) < 1e-9, expectedWkt + " <> " + actualWkt);
        }

        [Fact]
        public void PushedPositions_LandInTrackTable_AndSetEachMachinesLastPositionAndPlace()
        {
            // The two machines sit in different towns, so the place that ProcessPosition fills in
            // can be told apart per machine.
            var m1 = db.AddMachine(db.TownA);
            var m2 = db.AddMachine(db.TownB);
            var t0 = new DateTime(2026, 5, 1, 8, 0, 0);
            // From its use in Edge, At offsets the given longitude and latitude by metres east and
            // north; p1b lies 20 m east of p1a.
            var p1a = TrajectoryDb.At(116.35, 39.87, 0, 0);
            var p1b = TrajectoryDb.At(116.35, 39.87, 20, 0);
            var p2 = TrajectoryDb.At(116.45, 39.87, 0, 0);

            Assert.True(TrajectoryHelper.PushPosition(new TrajectoryDTO { terminalid = m1.terminalid, crttime = t0, curpoint = p1a, deepth = 25, workflag = 1 }));
            Assert.True(TrajectoryHelper.PushPosition(new TrajectoryDTO { terminalid = m1.terminalid, crttime = t0.AddSeconds(10), curpoint = p1b, deepth = 25, workflag = 1 }));
            Assert.True(TrajectoryHelper.PushPosition(new TrajectoryDTO { terminalid = m2.terminalid, crttime = t0.AddSeconds(5), curpoint = p2, deepth = 25, workflag = 1 }));

            // The one-minute window holds all three pushes, but filtering by m1.id leaves only its
            // two points.
            var track = TrajectoryHelper.QueryTrajectsByTime(m1.id, t0, t0.AddMinutes(1)).OrderBy(s => s.crttime).ToList();
            Assert.Equal(2, track.Count);
            Near(p1a, track[0].curpoint);
            Near(p1b, track[1].curpoint);
            // The last position is the later point (t0 + 10 s), not the one pushed last overall
            // (m2's at t0 + 5 s).
            Assert.Equal(track[1].id, TrajectoryHelper.GetLastPosition(m1.id).id);

            // Only after this call are the machine rows expected to carry the last point, time and
            // place.
            TrajectoryHelper.ProcessPosition();

            var r1 = Pj.Get<T_Machines>(m1.id);
            Assert.Equal(track[1].id, r1.lastpointid);
            Near(p1b, r1.lastpoint);
            Assert.Equal(t0.AddSeconds(10), r1.lasttime);
            // The region names are those of TownA's chain in the fixture.
            Assert.Equal(new[] { "试验省", "试验市", "试验县", "甲镇" }, new[] { r1.lastprov, r1.lastcity, r1.lastcounty, r1.laststreet });
            var r2 = Pj.Get<T_Machines>(m2.id);
            Assert.Equal(TrajectoryHelper.GetLastPosition(m2.id).id, r2.lastpointid);
            Near(p2, r2.lastpoint);
            Assert.Equal(t0.AddSeconds(5), r2.lasttime);
            Assert.Equal("乙镇", r2.laststreet);
        }

        /// <summary>
        /// A point d metres along the edge of a field 200 m east × 100 m north with its south-west corner at (Lon0, Lat0),
        /// going east, north, west, south.
        /// </summary>
        private static string Edge(double d)
        {
            // Example: d = 250 falls in the second branch and gives (200, 50); d = 520 falls in
            // the last one and gives (0, 80).
            if (d <= 200) return TrajectoryDb.At(TrajectoryDb.Lon0, TrajectoryDb.Lat0, d, 0);
            if (d <= 300) return TrajectoryDb.At(TrajectoryDb.Lon0, TrajectoryDb.Lat0, 200, d - 200);
            if (d <= 500) return TrajectoryDb.At(TrajectoryDb.Lon0, TrajectoryDb.Lat0, 200 - (d - 300), 100);
            return TrajectoryDb.At(TrajectoryDb.Lon0, TrajectoryDb.Lat0, 0, 100 - (d - 500));
        }

        /// <summary>
        /// Stores one working point (workflag 1); SavePosition must return a positive number.
        /// </summary>
        private static void Save(T_Machines m, DateTime time, string point, decimal deepth)
        {
            Assert.True(TrajectoryHelper.SavePosition(new TrajectoryDTO { terminalid = m.terminalid, crttime = time, curpoint = point, deepth = deepth, workflag = 1 }) > 0);
        }

        private static List<T_Works> Works(int machineid)
        {
            // Ordering by starttime lets the tests index works by the order they began.
            return Pj.Query<T_Works>("select id,starttime,endtime,workarea,subsidy,workfee,sumfee,iscompliance,workpositon,policyvalue from T_Works where machineid=@m order by starttime",
                new PreParam("m", machineid)).ToList();
        }

        [Fact]
        public void TrackOverField_BecomesOneWork_WithAreaComplianceAlarmsFees_AndLaterBatchesJoinOrStartWorks()
        {
            var m = db.AddMachine(db.TownA);
            var t0 = new DateTime(2026, 5, 2, 8, 0, 0);
            // three sides of the field; points 5..9 (one stretch of the south side) and the lone point 20 too shallow
            for (int k = 0; k <= 25; k++)
                Save(m, t0.AddSeconds(10 * k), Edge(20 * k), (k >= 5 && k <= 9) || k == 20 ? 15 : 25);

            // The 26 points are k = 0..25, which gives d = 0..500 m: the south, east and north
            // sides over t0 .. t0 + 250 s.
            TrajectoryHelper.GenerateWork(m.id);

            var works = Works(m.id);
            Assert.Single(works);
            var work = works[0];
            // field 200 m × 100 m, buffered 5 m on every side, in mu (× 0.0015)
            var expected = ((200 + 10) * (100 + 10) - (4 - Math.PI) * 25) * 0.0015;
            // Example: (210 × 110 − 0.8584 × 25) × 0.0015 = (23100 − 21.46) × 0.0015 ≈ 34.62 mu,
            // that is, the rectangle grown by 5 m with rounded corners.
            Assert.InRange((double)work.workarea.Value, expected * 0.995, expected * 1.005);
            // The subsidy is about 100 per mu of work area, so about 3462 here, within 1.
            Assert.InRange(work.subsidy.Value, work.workarea.Value * 100 - 1, work.workarea.Value * 100 + 1);
            // The total fee is the subsidy plus the work fee, allowing for rounding of each.
            Assert.InRange(work.sumfee.Value, work.subsidy.Value + work.workfee.Value - 0.02m, work.subsidy.Value + work.workfee.Value + 0.02m);
            Assert.Equal((short)0, work.iscompliance);
            Assert.Equal("试验省试验市试验县甲镇", work.workpositon);
            Assert.Equal(t0, work.starttime);
            // The end is the time of the last point, k = 25.
            Assert.Equal(t0.AddSeconds(250), work.endtime);
            var alarms = Pj.Query<E_Work_Alarms>("select id,workid,ASTEXT(alarmline) alarmline,discription from E_Work_Alarms where workid=@w", new PreParam("w", work.id)).ToList();
            // Only the run of points 5..9 raises an alarm; the single shallow point 20 does not.
            Assert.Single(alarms);
            Assert.StartsWith("深度不大于20", alarms[0].discription);
            // The alarm line holds the five shallow points 5..9 as comma-separated coordinates.
            Assert.Equal(5, alarms[0].alarmline.Split(',').Length);
            Assert.Equal(26, TrajectoryHelper.QueryTrajectsByWork(m.id, work.id).Count());

            // 5 minutes later, 20 m on: joins the work (the west side closes the field)
            var t1 = t0.AddSeconds(250 + 300);
            // d = 520..580 runs north to south along the west side, (0, 80) to (0, 20).
            for (int k = 0; k < 4; k++)
                Save(m, t1.AddSeconds(10 * k), Edge(520 + 20 * k), 25);
            TrajectoryHelper.GenerateWork(m.id);

            works = Works(m.id);
            Assert.Single(works);
            // The work now holds 26 + 4 points.
            Assert.Equal(30, TrajectoryHelper.QueryTrajectsByWork(m.id, work.id).Count());
            Assert.Equal(t0, works[0].starttime);
            Assert.Equal(t1.AddSeconds(30), works[0].endtime);
            // The west side lies on the edge of the same grown rectangle, so the area does not
            // change.
            Assert.InRange((double)works[0].workarea.Value, expected * 0.995, expected * 1.005);

            // 2 minutes later but 1 km away: a new work
            var t2 = t1.AddSeconds(30 + 120);
            // Four offsets in metres, in this order: (1000, 0), (1000, 30), (1030, 0), (1030, 30),
            // a 30 m square 1 km east.
            var far = new[] { 0, 30 }.SelectMany(e => new[] { 0, 30 }.Select(n => new[] { 1000.0 + e, (double)n })).ToList();
            for (int k = 0; k < far.Count; k++)
                Save(m, t2.AddSeconds(10 * k), TrajectoryDb.At(TrajectoryDb.Lon0, TrajectoryDb.Lat0, far[k][0], far[k][1]), 25);
            // The gap from the previous point is only 120 s, so the distance alone must split off
            // the new work.
            TrajectoryHelper.GenerateWork(m.id);
            works = Works(m.id);
            Assert.Equal(2, works.Count);
            Assert.Equal(t2, works[1].starttime);

            // at the same place but 2 hours later: another new work
            var t3 = t2.AddHours(2);
            for (int k = 0; k < far.Count; k++)
                Save(m, t3.AddSeconds(10 * k), TrajectoryDb.At(TrajectoryDb.Lon0, TrajectoryDb.Lat0, far[k][0], far[k][1]), 25);
            TrajectoryHelper.GenerateWork(m.id);
            works = Works(m.id);
            Assert.Equal(3, works.Count);
            Assert.Equal(t3, works[2].starttime);
            // Every point of this batch is at depth 25, so the work is compliant.
            Assert.Equal((short)1, works[2].iscompliance);
        }

        [Fact]
        public void ABLineCircleAndCurve_AreSavedAndReadBack()
        {
            var m = db.AddMachine(db.TownA);
            var time = new DateTime(2026, 5, 3, 9, 0, 0);
            TrajectoryHelper.SaveABLine(new ABLineDTO { machineid = m.id, name = "AB1", fieldname = "一号地", workwidth = 2.5m, pointa = "POINT(116.34 39.86)", pointb = "POINT(116.342 39.861)", time = time });
            TrajectoryHelper.SaveCircle(new CircleLineDTO { machineid = m.id, name = "C1", fieldname = "一号地", workwidth = 2.5m, centerpoint = "POINT(116.35 39.87)", radius = 50, time = time });
            TrajectoryHelper.SaveCurve(new CurveLineDTO { machineid = m.id, name = "S1", fieldname = "二号地", workwidth = 3m, curveinfo = "MULTIPOINT(116.34 39.86,116.341 39.861,116.342 39.8605)", time = time });

            // ASTEXT turns the geometry columns into WKT text so they can be compared as strings.
            var lines = Pj.Query<T_StaticLine>("select id,machineid,type,name,fieldname,workwidth,ASTEXT(startpoint) startpoint,ASTEXT(endpoint) endpoint,ASTEXT(points) points,radius,uploaddate from T_StaticLine where machineid=@m order by id",
                new PreParam("m", m.id)).ToList();
            // The types in id order are 0, 1, 2: AB line, circle and curve, in the order saved.
            Assert.Equal(new short?[] { 0, 1, 2 }, lines.Select(s => s.type));
            Assert.Equal(new[] { "AB1", "C1", "S1" }, lines.Select(s => s.name));
            Assert.Equal("POINT(116.34 39.86)", lines[0].startpoint);
            Assert.Equal("POINT(116.342 39.861)", lines[0].endpoint);
            // A circle keeps its centre in startpoint.
            Assert.Equal("POINT(116.35 39.87)", lines[1].startpoint);
            Assert.Equal(50m, lines[1].radius);
            // A curve's startpoint is the first point of its MULTIPOINT.
            Assert.Equal("POINT(116.34 39.86)", lines[2].startpoint);
            Assert.Equal(3, lines[2].points.Split(',').Length);
            Assert.Equal(time, lines[2].uploaddate);

            // A curve without curveinfo must throw exactly System.Exception, since Assert.Throws
            // does not accept derived types.
            Assert.Throws<Exception>(() => TrajectoryHelper.SaveCurve(new CurveLineDTO { machineid = m.id, name = "S2" }));
        }

        [Fact]
        public void ServerChoice_CreatesTheTrackTableOnce_AndRecordsItsServer()
        {
            // The machine is tied to a trajectory server whose address GetSocketServer must
            // report.
            var m = db.AddMachine(db.TownA, db.AddTrajectoryServer("127.0.0.1", 9100));

            // The first call picks a database server for the machine, records it in dbserverid and
            // creates the machine's track table "T_" + id.
            var trajdb = TrajectoryHelper.GetDBServer(m.terminalid);
            var machine = Pj.Get<T_Machines>(m.id);
            Assert.NotNull(machine.dbserverid);
            var server = Pj.Get<T_MachineDBServer>(machine.dbserverid.Value);
            // The track table exists exactly once in the chosen database.
            Assert.Equal(1, trajdb.ExecuteScalar<int>("select count(1) from information_schema.TABLES where TABLE_SCHEMA=DATABASE() and TABLE_NAME=@t", new PreParam("t", "T_" + m.id)));

            // without the cache the machine's own server is read back: no second table, no second count
            CacheHelper.Remove(CacheHelper.MachineCache, "Machine_" + m.terminalid);
            // Without the cache entry the machine row is read again, and the very same IDbAccess
            // instance must come back.
            Assert.Same(trajdb, TrajectoryHelper.GetDBServer(m.terminalid));
            // The server's machinecount is unchanged by the second call.
            Assert.Equal(server.machinecount, Pj.Get<T_MachineDBServer>(server.id).machinecount);

            Assert.Equal("127.0.0.1:9100", TrajectoryHelper.GetSocketServer(m.terminalid));
            Assert.Equal(m.terminalid, TrajectoryHelper.Login(m.terminalid).terminalid);
            // An unknown terminal logs in to null.
            Assert.Null(TrajectoryHelper.Login("no-such-terminal"));
        }
    }
}
