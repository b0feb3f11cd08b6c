/*
 * Turns a machine's stored GPS track into a worked area and a compliance record. Track points are
 * read in time order and projected from WGS84 longitude/latitude to metre-based transverse
 * Mercator through the lazily built CTrans. They are joined into one polygon ring, buffered by
 * five metres, and the area is scaled by 0.0015. Points failing CheckPolicy are grouped into alarm
 * line segments, which split where consecutive alarm points lie farther apart than AlarmMaxDis.
 * The buffered polygon is projected back with OTrans, the alarms are inserted, and the T_Works row
 * is updated with area, hours, the average depth or height, subsidy and fee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARVIVEX.Data;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Web;
using GARVIVEX.Base;

namespace AgriTrajectory.Logic
{
    public class CalculateHelper
    {
        /// <summary>
        /// Projects both points to metres with CTrans, so the OGR distance between the WKT points
        /// is in metres; inputs are longitude/latitude in x/y order and are left unchanged because
        /// fresh arrays are transformed.
        /// </summary>
        public static decimal CalDistance(Point pointa, Point pointb)
        {
            double[] arrA = new double[3] { pointa.x, pointa.y, 0 };
            // TransformPoint overwrites the array in place with the projected x and y.
            CTrans.TransformPoint(arrA);
            double[] arrB = new double[3] { pointb.x, pointb.y, 0 };
            CTrans.TransformPoint(arrB);

            string a = "POINT(" + arrA[0] + " " + arrA[1] + ")";
            string b = "POINT(" + arrB[0] + " " + arrB[1] + ")";

            OSGeo.OGR.Geometry geoa = OSGeo.OGR.Geometry.CreateFromWkt(a);
            OSGeo.OGR.Geometry geob = OSGeo.OGR.Geometry.CreateFromWkt(b);
            return Convert.ToDecimal(geoa.Distance(geob));
        }

        /// <summary>
        /// Built on first access and then reused by every call, as is _ot.
        /// </summary>
        private static OSGeo.OSR.CoordinateTransformation _ct = null;
        public static OSGeo.OSR.CoordinateTransformation CTrans
        {
            get
            {
                if (_ct == null)
                {
                    OSGeo.OSR.SpatialReference pSrs = new OSGeo.OSR.SpatialReference("");
                    pSrs.ImportFromProj4(@"+proj=latlong +datum=WGS84 +no_defs");

                    OSGeo.OSR.SpatialReference pDestSrs = new OSGeo.OSR.SpatialReference("");
                    // The target uses units=m, which is why the distances and areas computed
                    // downstream are in metres and square metres.
                    pDestSrs.ImportFromProj4(@"+proj=tmerc +ellps=krass +lon_0=116.35025181e +lat_0=39.86576583n +x_0=500000 +y_0=000000 +units=m +k=1.0 +towgs84=22,-118,30.5,0,0,0,0");
                    _ct = new OSGeo.OSR.CoordinateTransformation(pSrs, pDestSrs);
                }
                return _ct;
            }
        }

        private static OSGeo.OSR.CoordinateTransformation _ot = null;
        /// <summary>
        /// Inverse of CTrans, used to put the buffered work polygon back into longitude/latitude
        /// before it is stored.
        /// </summary>
        public static OSGeo.OSR.CoordinateTransformation OTrans
        {
            get
            {
                if (_ot == null)
                {
                    OSGeo.OSR.SpatialReference pSrs = new OSGeo.OSR.SpatialReference("");
                    pSrs.ImportFromProj4(@"+proj=tmerc +ellps=krass +lon_0=116.35025181e +lat_0=39.86576583n +x_0=500000 +y_0=000000 +units=m +k=1.0 +towgs84=22,-118,30.5,0,0,0,0");

                    OSGeo.OSR.SpatialReference pDestSrs = new OSGeo.OSR.SpatialReference("");
                    pDestSrs.ImportFromProj4(@"+proj=latlong +datum=WGS84 +no_defs");
                    _ot = new OSGeo.OSR.CoordinateTransformation(pSrs, pDestSrs);
                }
                return _ot;
            }
        }

        /// <summary>
        /// Buffer distance in metres applied on every side of the track ring, widening it by 10 m
        /// overall.
        /// </summary>
        static double areabuffer = 5.000;

        /// <summary>
        /// Reads one machine's points between start and end inclusive, builds a ring in time
        /// order, buffers it and returns area times 0.0015, so 20000 m² gives 30.
        /// </summary>
        public static decimal CalArea(IDbAccess DB, int machineid, DateTime start, DateTime end)
        {
            var querys = DB.Query<TrajectoryDTO>(string.Format(TrajectoryHelper._trajQuerySql, machineid) + " where crttime>=@start and crttime<=@end order by crttime asc", new PreParam("start", start), new PreParam("end", end));
            StringBuilder strarea = new StringBuilder("POLYGON((");
            foreach (TrajectoryDTO item in querys)
            {
                // curpoint is WKT text such as "POINT(x y)"; stripping the wrapper and splitting
                // on the space leaves x at index 0 and y at index 1.
                string point = item.curpoint.Replace("POINT(", "").Replace(")", "").Trim();
                string[] arrpoint = point.Split(' ');

                double[] projected = new double[3] { Convert.ToDouble(arrpoint[0]), Convert.ToDouble(arrpoint[1]), 0 };
                CTrans.TransformPoint(projected);

                strarea.Append(" " + projected[0] + " " + projected[1] + ",");
            }
            string strpolygon = strarea.ToString().TrimStart();
            // The trailing comma after the last vertex is dropped before the ring is closed with
            // "))".
            OSGeo.OGR.Geometry geo = OSGeo.OGR.Geometry.CreateFromWkt(strpolygon.TrimEnd(',') + "))");
            // CloseRings appends the first vertex again when the last one differs, as a polygon
            // ring requires.
            geo.CloseRings();
            //向外(buffer为正,内部负)扩10米(左右各5米)
            geo = geo.Buffer(areabuffer, 30);

            return Convert.ToDecimal(geo.Area() * 0.0015);
        }

        /// <summary>
        /// Uses only the work's state=1 points, ordered by crttime, so the ring and the alarm
        /// segments follow the order of travel.
        /// </summary>
        public static void CalArea(IDbAccess db, T_Works work, T_Machines machine)
        {
            //取该作业的所有点,计算并绘制轨迹
            var querys = db.Query<CalculatePoint>("select id,X(curpoint) pointx,Y(curpoint) pointy,height,deepth from T_" + work.machineid + " where workid=@workid and state=1 order by crttime asc", new PreParam("workid", work.id)).ToArray();

            // The first track point becomes the stored workpoint.
            CalculatePoint point = querys.FirstOrDefault();

            //计量工单报警范围的线段
            List<List<Point>> alarmlist = new List<List<Point>>();

            decimal avgvalue = 0.0000m;
            T_Policys policy = null;
            // Uses the cached policy for the organisation unless that policy has no paramname, in
            // which case it loads one from WorkPolicy by work type and organisation.
            if (policyCache.ContainsKey(work.orgid.Value))
            {
                policy = policyCache[work.orgid.Value];
                if (string.IsNullOrEmpty(policy.paramname))
                    policy = WorkPolicy.GetPolicy(work.worktype.Value, work.orgid.Value);
            }
            else
                policy = WorkPolicy.GetPolicy(work.worktype.Value, work.orgid.Value);

            // The average of the column named by the policy is stored as policyvalue; Average
            // throws when the work has no points.
            if (policy.paramname == PolicyParam.DeepthName.ToString())
                avgvalue = querys.Average(s => s.deepth);
            else if (policy.paramname == PolicyParam.HeightName.ToString())
                avgvalue = querys.Average(s => s.height);
            else
                avgvalue = 0.0000m;

            StringBuilder strarea = new StringBuilder("POLYGON((");
            List<Point> lstline = new List<Point>();
            foreach (CalculatePoint item in querys)
            {
                double[] projected = new double[3] { Convert.ToDouble(item.pointx.Value), Convert.ToDouble(item.pointy.Value), 0 };
                CTrans.TransformPoint(projected);

                strarea.Append(" " + projected[0] + " " + projected[1] + ",");

                // Only points that fail the policy go into alarm segments; compliant points leave
                // the current segment open.
                if (!CheckPolicy(policy, item))
                {
                    Point nowpoint = new Point(Convert.ToDouble(item.pointx.Value), Convert.ToDouble(item.pointy.Value));
                    if (lstline.Count > 0)
                    {
                        //距离大于alarmMaxDis则重新生成线段
                        Point prepoint = lstline.LastOrDefault();
                        // A segment is closed only once it holds two points. With AlarmMaxDis 10,
                        // a lone alarm point followed by one 50 m away stays in the same segment,
                        // and a third point 50 m beyond those starts a new segment.
                        if (CalDistance(nowpoint, prepoint) > alarmMaxDis && lstline.Count >= 2)
                        {
                            alarmlist.Add(lstline);
                            lstline = new List<Point>();
                        }
                    }

                    lstline.Add(nowpoint);
                }
            }
            // A trailing single alarm point is dropped, because a line needs two points.
            if (lstline.Count >= 2)
                alarmlist.Add(lstline);

            string strpolygon = strarea.ToString().TrimStart();
            OSGeo.OGR.Geometry geo = OSGeo.OGR.Geometry.CreateFromWkt(strpolygon.TrimEnd(',') + "))");
            geo.CloseRings();

            //向外(buffer为正,内部负)扩10米(左右各5米)
            geo = geo.Buffer(areabuffer, 30);
            // Square metres of the projected, buffered ring, scaled by 0.0015.
            decimal workarea = Convert.ToDecimal(geo.Area() * .0015);//计算面积

            // Transform changes geo in place, so workarea has to be computed before this step.
            geo.Transform(OTrans);
            string wkt = string.Empty;
            geo.ExportToWkt(out wkt);

            short qualify = 1;//是否达标
            // Any alarm segment marks the work as not compliant, and each segment becomes its own
            // alarm row.
            if (alarmlist.Count > 0)
            {
                qualify = 0;//有警告数据,标示未达标
                foreach (var item in alarmlist)
                {
                    string alarmline = "LINESTRING(";
                    foreach (var p in item)
                        alarmline += p.x + " " + p.y + ",";
                    alarmline = alarmline.TrimEnd(',') + ")";
                    IDbAccess pjct = DBFactory.ProjectDbAccess;
                    pjct.Add(new E_Work_Alarms()
                    {
                        workid = work.id,
                        discription = EnumHelper.GetSysEnum(typeof(PolicyParam))[policy.paramname] + "不" + EnumHelper.GetSysEnum(typeof(Conditon))[policy.conditions] + policy.paramvalue,
                        alarmline = alarmline,
                    });
                }
            }

            //计量工单工时,收费,补贴
            decimal workhour = Convert.ToDecimal((work.endtime - work.starttime).Value.TotalHours);
            // workarea is already in mu: a workarea of 15 gives 15 × 100 = 1500 for both subsidy
            // and workfee, so sumfee is 3000.
            decimal subsidy = workarea * 100;//按面积补贴
            decimal workfee = workarea * 100;//按面积收费

            // One update keyed by work id writes the times, the first point, the back-projected
            // polygon, area, average, compliance, hours (08:00 to 10:30 gives 2.5), subsidy, fee
            // and their sum.
            DBFactory.ProjectDbAccess.Excute("update T_Works set starttime=@starttime,endtime=@endtime,workpoint=GEOMETRYFROMTEXT(@workpoint),workpolygon=GEOMETRYFROMTEXT(@workpolygon),workarea=@workarea,policyvalue=@policyvalue,iscompliance=@iscompliance,workhour=@workhour,subsidy=@subsidy,workfee=@workfee,sumfee=@sumfee where id=@id"
                , new PreParam("starttime", work.starttime), new PreParam("endtime", work.endtime)
                , new PreParam("workpoint", "POINT(" + point.pointx + " " + point.pointy + ")")
                , new PreParam("workpolygon", wkt)
                , new PreParam("workarea", workarea)
                , new PreParam("policyvalue", avgvalue)
                , new PreParam("iscompliance", qualify)
                , new PreParam("workhour", workhour)
                , new PreParam("subsidy", subsidy)
                , new PreParam("workfee", workfee)
                , new PreParam("sumfee", subsidy + workfee)
                , new PreParam("id", work.id));
        }

        /// <summary>
        /// Returns false when the point's measured value breaks the condition; for example, Great
        /// with threshold 20 and depth 18 fails. Unmatched conditions pass, an unmatched parameter
        /// name compares 0 against the threshold, and a null paramvalue counts as 0.
        /// </summary>
        public static bool CheckPolicy(T_Policys policy, CalculatePoint point)
        {
            decimal policyvalue = policy.paramvalue == null ? 0 : policy.paramvalue.Value;
            decimal tempvalue = 0;

            if (policy.paramname == PolicyParam.DeepthName.ToString())
            {
                tempvalue = point.deepth;
            }
            else if (policy.paramname == PolicyParam.HeightName.ToString())
            {
                tempvalue = point.height;
            }
            else
                tempvalue = 0;

            // Great fails below the threshold, Particle fails at or below it, Equal fails on any
            // difference, Less fails at or above it, and LessEqual fails above it.
            if (policy.conditions == Conditon.Great.ToString() && tempvalue < policyvalue)
            {
                return false;
            }
            else if (policy.conditions == Conditon.Particle.ToString() && tempvalue <= policyvalue)
            {
                return false;
            }
            else if (policy.conditions == Conditon.Equal.ToString() && tempvalue != policyvalue)
            {
                return false;
            }
            else if (policy.conditions == Conditon.Less.ToString() && tempvalue >= policyvalue)
            {
                return false;
            }
            else if (policy.conditions == Conditon.LessEqual.ToString() && tempvalue > policyvalue)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Read once when the class initialises; a missing setting gives 0, so any gap larger than
        /// 0 m can start a new alarm segment.
        /// </summary>
        static readonly decimal alarmMaxDis = string.IsNullOrEmpty(Config.GetAppSetting("AlarmMaxDis")) ? 0 : Convert.ToDecimal(Config.GetAppSetting("AlarmMaxDis"));

        /// <summary>
        /// Policy cache keyed by organisation id, consulted by CalArea before WorkPolicy.
        /// </summary>
        static Dictionary<int, T_Policys> policyCache = new Dictionary<int, T_Policys>();
    }






    /// <summary>
    /// Mutable holder for a WGS84 latitude and longitude; toString renders them as "lat,lon".
    /// </summary>
    public class Gps
    {
        private double wgLat;
        private double wgLon;

        public Gps(double wgLat, double wgLon)
        {
            setWgLat(wgLat);
            setWgLon(wgLon);
        }

        public double getWgLat()
        {
            return wgLat;
        }

        public void setWgLat(double wgLat)
        {
            this.wgLat = wgLat;
        }

        public double getWgLon()
        {
            return wgLon;
        }

        public void setWgLon(double wgLon)
        {
            this.wgLon = wgLon;
        }

        public String toString()
        {
            return wgLat + "," + wgLon;
        }
    }
}
