/*
 * Serves the work-history page and two JSON endpoints for it: one filters work records for a
 * table, the other turns one record's stored geometry into map coordinates. GetMapData reads a
 * work record and its alarm rows and strips the text wrappers from the point, polygon and line
 * values. It returns "x,y" pairs joined by semicolons. QueryList reads its filters from posted
 * form fields and builds a parameterised WHERE clause. It hands that clause, with the paging
 * model, to the data layer through the DB property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AgriProject.Model;
using GARVIVEX.Web;
using GARVIVEX.Data;
using AgriProject.Logic;

namespace AgriWeb.Areas.Work.Controllers
{
    public class HistoryController : FormController<T_Works>
    {

        /// <summary>
        /// Renders the history view after the shared ViewBag setup for the given work type; BtnType
        /// tells the view which page is active.
        /// </summary>
        public ActionResult Index(string type)
        {
            WorkHelper.FillViewBag(CurrentUser, type, ViewBag, Response);
            ViewBag.BtnType = "History";
            return View();
        }


        /// <summary>
        /// Supplies the project database to the base class and to QueryList, while GetMapData calls
        /// DBFactory directly.
        /// </summary>
        public override IDbAccess DB
        {
            get { return DBFactory.ProjectDbAccess; }
        }

        /// <summary>
        /// Get the map data of a work record: its area, its position and the tracks of its alarms
        /// </summary>
        public string GetMapData(int id)
        {
            var work = DBFactory.ProjectDbAccess.Get<T_Works>(id);

            // Turns text like "POINT(x y)" into "x,y", so Split gives longitude at index 0 and
            // latitude at index 1.
            var pointtext = work.workpoint.Replace("POINT(", "").Replace(")", "").Replace(" ", ",");
            // Fallback coordinates, used when the record's point text is empty.
            var lng = "119.813549";
            var lat = "33.236822";
            if (!string.IsNullOrEmpty(pointtext))
            {
                string[] xy = pointtext.Split(',');
                lng = xy[0];
                lat = xy[1];
            }

            // For example, "POLYGON((1 2,3 4,1 2))" becomes "1,2;3,4;1,2", and Distinct then drops
            // the repeated closing vertex to leave "1,2;3,4".
            var polygon = work.workpolygon.Replace("POLYGON((", "").Replace("))", "").Replace(",", ";").Replace(" ", ",");

            if (!string.IsNullOrEmpty(polygon))
            {
                var vertices = polygon.Split(';').ToList();
                var distinctVertices = vertices.Distinct().ToList();

                polygon = string.Join(";", distinctVertices);
            }



            // Each alarm row of this work becomes one track in locus, with its description as the
            // message.
            var alarms = DBFactory.ProjectDbAccess.QueryIEnumerable<E_Work_Alarms>(s => s.workid == id, "*", "", "").ToList();

            List<object> locus = new List<object>();
            foreach (var item in alarms)
            {
                // Same conversion as the polygon, from "LINESTRING(x y,...)" to "x,y" items;
                // Distinct keeps only the first of any repeated point.
                var linetext = item.alarmline.Replace("LINESTRING(", "").Replace(")", "").Replace(",", ";").Replace(" ", ",");
                var linepoints = linetext.Split(';').ToList();
                var distinctPoints = linepoints.Distinct().ToList();
                locus.Add(new { polygons = distinctPoints, msz = item.discription });
            }
            // Longitude is sent under the key "point" and latitude under "line", so the client
            // must read them by those names.
            return JsonText(new { polygon = polygon, point = lng, line = lat, works = work, locus = locus });
        }

        /// <summary>
        /// 查询
        /// </summary>
        public string QueryList(string query)
        {
            var orgtype = Request.Form["orgtype"];
            var orgid=Request.Form["orgid"];
            var worktype = Request.Form["worktype"];
            var querykey = Request.Form["querykey"];
            var starttime = Request.Form["starttime"];
            var endtime = Request.Form["endtime"];
            var iscompliance = Request.Form["iscompliance"];

            var where = " 1=1 ";
            var pars = new List<PreParam>();
            var selffilter = "orgid";
            // Maps the chosen org-tree level to the column it filters on. An unmatched type other
            // than "default" keeps the orgid column, and "default" adds no org filter at all.
            if (orgtype == OrgNodeType.Home.ToString())
                selffilter = "provid";
            else if (orgtype == OrgNodeType.City.ToString())
                selffilter = "cityid";
            else if (orgtype == OrgNodeType.County.ToString())
                selffilter = "countyid";
            else if (orgtype == OrgNodeType.Town.ToString())
                selffilter = "townid";
            else if (orgtype == "Machine")
                selffilter = "machineid";
            if (orgtype != "default")
            {
                where += " and " + selffilter + "=@" + selffilter;
                pars.Add(new PreParam(selffilter, orgid));
            }
            where += " and worktype=@worktype";
            pars.Add(new PreParam("worktype", worktype));
            // A keyword matches as a substring in any of the five columns; for example, "abc" is
            // bound as "%abc%".
            if (!string.IsNullOrEmpty(querykey))
            {
                where += " and (ownplace like @ownplace or machinetypetext like @machinetypetext or carno like @carno or workpositon like @workpositon or ownername like @ownername)";
                pars.Add(new PreParam("ownplace", "%" + querykey + "%"));
                pars.Add(new PreParam("machinetypetext", "%" + querykey + "%"));
                pars.Add(new PreParam("carno", "%" + querykey + "%"));
                pars.Add(new PreParam("workpositon", "%" + querykey + "%"));
                pars.Add(new PreParam("ownername", "%" + querykey + "%"));
            }
            if (!string.IsNullOrEmpty(starttime))
            {
                where += " and starttime>=@starttime";
                // Convert.ToDateTime throws on text it cannot parse, so a malformed date fails the
                // request.
                pars.Add(new PreParam("starttime", Convert.ToDateTime(starttime)));
            }
            if (!string.IsNullOrEmpty(endtime))
            {
                where += " and endtime<=@endtime";
                pars.Add(new PreParam("endtime", Convert.ToDateTime(endtime)));
            }
            if (!string.IsNullOrEmpty(iscompliance))
            {
                where += " and iscompliance=@iscompliance";
                pars.Add(new PreParam("iscompliance", iscompliance));
            }
            // Paging and sorting come from the posted query model, while the base class's
            // QueryField and TableName choose the columns and the table.
            var tableQuery = GetFormModel<TableQuery>(query);
            TableResult<T_Works> tr = null;
            tr = DB.Query<T_Works>(tableQuery, where, QueryField, TableName, pars.ToArray());
            return JsonText(tr);
        }

    }
}
