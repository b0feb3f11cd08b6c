/*
 * Builds the data behind the work-map pages. It fills a dynamic ViewBag with the root region a
 * user may browse, and it answers map queries with an anonymous object holding a center longitude,
 * a latitude and a data list. GetChildOrgs returns one level of child regions with summed task and
 * work areas. The Get*Works methods return single work records for a county boundary, a town, a
 * cooperative or a machine. Queries are built as SQL text with most values passed through
 * SqlValue; they read region rows from the admin database and work rows from the project database,
 * and MachineHelper converts the geometry text before it is returned.
 */
using AgriAdmin.Model;
using AgriProject.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;
using System;
using System.Collections;
using System.Linq;
using System.Web;

namespace AgriProject.Logic
{
    public class WorkHelper
    {
        /// <summary>
        /// Checks type against the keys of the first table returned for the WorkType enum and sends
        /// the response to the 401 page when it is not one. It then sets ViewBag.Type, the root
        /// region and ViewBag.UT the same way as the overload below.
        /// </summary>
        public static void FillViewBag(UserInfo user, string type, dynamic ViewBag, HttpResponseBase response)
        {
            Hashtable worktypes = EnumHelper.GetDBEnum("WorkType")[0];
            if (worktypes.ContainsKey(type) == false)
            {
                response.Redirect("/CommonWeb/401.html");
                response.End();
            }
            ViewBag.Type = type;

            // Super admins start at a national root: id "0", type "default" and an empty full id.
            // GetChildOrgs treats the "default" type as the top level.
            if (Config.SupAdmins.Contains(user.ID.Value))
            {
                ViewBag.RootID = "0";
                ViewBag.RootType = "default";
                ViewBag.RootName = "中国";
                ViewBag.RootFullID = "";
            }
            else
            {
                // Other users need at least one org. Only user.Orgs[0] sets the root, so any
                // further orgs never become the starting region.
                if (user.Orgs.Count == 0)
                {
                    response.Redirect("/CommonWeb/401.html");
                    response.End();
                }
                else
                {
                    OrgAuthInfo org = user.Orgs[0];
                    ViewBag.RootID = org.ID;
                    ViewBag.RootType = org.Type;
                    ViewBag.RootName = org.OrgName;
                    ViewBag.RootFullID = org.FullID;
                }
            }
            ViewBag.UT = user.AccountType;
        }

        /// <summary>
        /// 填充vue区划ViewBag
        /// </summary>
        /// <param name="user">当前用户</param>
        /// <param name="ViewBag">视图数据</param>
        /// <param name="response">响应</param>
        public static void FillViewBag(UserInfo user, dynamic ViewBag, HttpResponseBase response)
        {
            if (Config.SupAdmins.Contains(user.ID.Value))
            {
                ViewBag.RootID = "0";
                ViewBag.RootType = "default";
                ViewBag.RootName = "中国";
                ViewBag.RootFullID = "";
            }
            else
            {
                // Same rule as the overload above: a user with no orgs is sent to the 401 page.
                if (user.Orgs.Count == 0)
                {
                    response.Redirect("/CommonWeb/401.html");
                    response.End();
                }
                else
                {
                    OrgAuthInfo org = user.Orgs[0];
                    ViewBag.RootID = org.ID;
                    ViewBag.RootType = org.Type;
                    ViewBag.RootName = org.OrgName;
                    ViewBag.RootFullID = org.FullID;
                }
            }
            ViewBag.UT = user.AccountType;
        }

        /// <summary>
        /// 根据上级区划，返回下级区划列表。 不做递归 
        /// </summary>
        /// <param name="worktype">作业类型</param>
        /// <param name="parentid">区划code</param>
        /// <param name="parenttype">上级区划类型</param>
        public static object GetChildOrgs(string worktype, string parentid, string parenttype)
        {
            // typeKey is the T_Works column that is grouped and joined to child ids ({1}); orgKey
            // is the T_Tasks column ({3}). For example, parenttype City gives typeKey countyid, so
            // each child county gets the sum of works whose countyid equals its id, while tasks
            // are matched by orgid. Any other parenttype keeps orgid for both.
            string typeKey = "orgid";
            string orgKey = "orgid";
            // At the root, works are grouped by provid and tasks by curorgid instead of orgid.
            if (parenttype == "default")
            {
                typeKey = "provid";
                orgKey = "curorgid";
            }
            else if (parenttype == OrgNodeType.Home.ToString())
            {
                typeKey = "cityid";
            }
            else if (parenttype == OrgNodeType.City.ToString())
            {
                typeKey = "countyid";
            }
            else if (parenttype == OrgNodeType.County.ToString())
            {
                typeKey = "townid";
            }
            else if (parenttype == OrgNodeType.Town.ToString())
            {
                typeKey = "orgid";
            }

            OrgInfoDTO center = null;
            // At the root, the center comes from the first org whose parentid equals parentid, not
            // from an org with that id. Lower down, the parent org itself supplies the center.
            if (parenttype == "default")
                center = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format("select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs org where parentid='{0}'", SqlValue(parentid)));
            else
                center = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format("select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs org where id='{0}'", SqlValue(parentid)));
            // The left joins keep every child region even when it has no tasks or works, and
            // taskarea or workarea is null for those. Each work row counts qualifiedarea when it
            // is set and workarea otherwise; tasks count only when isenabled=1.
            var orgs = GARVIVEX.Data.DBFactory.AdminDbAccess.Query<OrgInfoDTO>(string.Format(
               @"select org.id,org.parentid,org.fullid,org.text,org.type,X(org.centerpoint) centerX,Y(org.centerpoint) centerY,boundary,org.coopcount,
                tasks.taskarea,works.workarea 
                from(select id,parentid,fullid,text,type,centerpoint,ASTEXT(boundary) boundary,coopcount from AgriAdmin.T_Orgs where parentid='{0}') org
                left join (select {3},sum(areas) taskarea from AgriProject.T_Tasks where  isenabled=1 and worktype='{2}' group by {3}) tasks 
                on org.id=tasks.{3}
                left join (select {1},sum(IFNULL(qualifiedarea,workarea)) workarea from AgriProject.T_Works  where worktype='{2}' group by {1}) works
                on org.id=works.{1}"
                , SqlValue(parentid), typeKey, SqlValue(worktype), orgKey)).ToList();
            // boundaryview gets the converted polygon for display, while boundary keeps the WKT
            // text from ASTEXT.
            foreach (var m in orgs)
            {
                m.boundaryview = MachineHelper.GetPolygonString(m.boundary);
            }

            // The result shape shared by all map queries: center coordinates plus the row list.
            return new
            {
                lng = center.centerX,
                lat = center.centerY,
                data = orgs
            };
        }

        /// <summary>
        /// 根据县市级区划，返回区划范围内的作业数据。 不做递归 
        /// </summary>
        /// <param name="worktype">作业类型</param>
        /// <param name="parentid">区划code</param>
        /// <param name="parenttype">上级区划类型</param>
        public static object GetCountyWorks(string worktype, string parentid, string parenttype)
        {
            string orgSql = "select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs org where id='{0}'";
            // The county or city row supplies both the fallback center and the boundary WKT used
            // to filter works.
            OrgInfoDTO center = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(orgSql, SqlValue(parentid)));

            // MBRContains tests each work point against the bounding rectangle of the boundary,
            // not the polygon itself. Works inside that rectangle but outside the region outline
            // are therefore included.
            var datas = GARVIVEX.Data.DBFactory.ProjectDbAccess.Query<T_Works>("select id,starttime,endtime,carno,ownplace,ownername,machinetypetext,phoneno,workpositon,workarea,qualifiedarea,policyvalue,ASTEXT(workpolygon) workpolygon,ASTEXT(workpoint) workpoint from T_Works where worktype='" + SqlValue(worktype) + "' and MBRContains(GeomFromText('" + SqlValue(center.boundary) + "'),workpoint)").ToList();
            // Geometry columns are replaced in place with MachineHelper output. workpoint is later
            // split on commas, with the first part taken as longitude and the second as latitude.
            foreach (var m in datas)
            {
                m.workpolygon = MachineHelper.GetPolygonString(m.workpolygon);
                m.workpoint = MachineHelper.GetPointString(m.workpoint);
            }

            string lng = string.Empty;
            string lat = string.Empty;

            if (datas.Count == 0)
            {
                //取上级区划中心
                lng = center.centerX;
                lat = center.centerY;
            }
            else
            {
                // When works exist, the map centers on the first returned work's point. The query
                // has no ORDER BY, so the database decides which work that is.
                lng = datas[0].workpoint.Split(',')[0];
                lat = datas[0].workpoint.Split(',')[1];
            }
            return new
            {
                lng = lng,
                lat = lat,
                data = datas
            };
        }

        /// <summary>
        /// 根据乡镇区划，返回该乡镇的作业数据。 不做递归 
        /// </summary>
        /// <param name="worktype">作业类型</param>
        /// <param name="parentid">区划code</param>
        /// <param name="parenttype">上级区划类型</param>
        public static object GetTownWorks(string worktype, string parentid, string parenttype)
        {
            // Works are matched on townid directly, without any geometry test.
            var datas = GARVIVEX.Data.DBFactory.ProjectDbAccess.Query<T_Works>("select id,starttime,endtime,carno,ownplace,ownername,machinetypetext,phoneno,workpositon,workarea,qualifiedarea,policyvalue,ASTEXT(workpolygon) workpolygon,ASTEXT(workpoint) workpoint from T_Works where worktype='" + SqlValue(worktype) + "' and townid='" + SqlValue(parentid) + "'").ToList();
            foreach (var m in datas)
            {
                m.workpolygon = MachineHelper.GetPolygonString(m.workpolygon);
                m.workpoint = MachineHelper.GetPointString(m.workpoint);
            }

            string lng = string.Empty;
            string lat = string.Empty;

            // The town's center is read only when there are no works. If centerX or centerY is
            // empty, it falls back one level to the org named by the town's parentid.
            if (datas.Count == 0)
            {
                //取上级区划中心
                string orgSql = "select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs org where id='{0}'";
                OrgInfoDTO center = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(orgSql, SqlValue(parentid)));
                lng = center.centerX;
                lat = center.centerY;

                //若无乡镇中心，则取县市中心
                if (string.IsNullOrEmpty(lng) || string.IsNullOrEmpty(lat))
                {
                    OrgInfoDTO parent = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(orgSql, SqlValue(center.parentid)));
                    lng = parent.centerX;
                    lat = parent.centerY;
                }
            }
            else
            {
                lng = datas[0].workpoint.Split(',')[0];
                lat = datas[0].workpoint.Split(',')[1];
            }

            return new
            {
                lng = lng,
                lat = lat,
                data = datas
            };
        }

        /// <summary>
        /// 根据合作社，返回该合作社的作业数据。 不做递归 
        /// </summary>
        /// <param name="worktype">作业类型</param>
        /// <param name="parentid">合作社code</param>
        /// <param name="parenttype">上级区划类型</param>
        public static object GetCooperWorks(string worktype, string parentid, string parenttype)
        {
            // Cooperative works are matched on orgid.
            var datas = GARVIVEX.Data.DBFactory.ProjectDbAccess.Query<T_Works>("select id,starttime,endtime,carno,ownplace,ownername,machinetypetext,phoneno,workpositon,workarea,qualifiedarea,policyvalue,ASTEXT(workpolygon) workpolygon,ASTEXT(workpoint) workpoint from T_Works where worktype='" + SqlValue(worktype) + "' and orgid='" + SqlValue(parentid) + "'").ToList();
            foreach (var m in datas)
            {
                m.workpolygon = MachineHelper.GetPolygonString(m.workpolygon);
                m.workpoint = MachineHelper.GetPointString(m.workpoint);
            }

            string lng = string.Empty;
            string lat = string.Empty;

            if (datas.Count == 0)
            {
                //取合作社中心
                string orgSql = "select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs org where id='{0}'";
                OrgInfoDTO center = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(orgSql, SqlValue(parentid)));
                lng = center.centerX;
                lat = center.centerY;

                //若无乡镇中心，则取县市中心
                if (string.IsNullOrEmpty(lng) || string.IsNullOrEmpty(lat))
                {
                    // fullid is split on dots and the third segment from the end is used; for
                    // "a.b.c.d" that is crumbs[1], "b". fullid needs at least three segments for
                    // this index to be valid.
                    string[] crumbs = center.fullid.Split('.');
                    OrgInfoDTO parent = GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(orgSql, SqlValue(crumbs[crumbs.Length - 3])));
                    lng = parent.centerX;
                    lat = parent.centerY;
                }
            }
            else
            {
                lng = datas[0].workpoint.Split(',')[0];
                lat = datas[0].workpoint.Split(',')[1];
            }

            return new
            {
                lng = lng,
                lat = lat,
                data = datas
            };
        }

        /// <summary>
        /// 根据机械id，返回该机械作业数据。 不做递归 
        /// </summary>
        /// <param name="worktype">作业类型</param>
        /// <param name="machineid">机械id</param>
        public static object GetMachineWorks(string worktype, int machineid)
        {
            // machineid is an int and is appended directly. This query also reads provid, cityid
            // and countyid, which the other work queries leave out.
            var datas = GARVIVEX.Data.DBFactory.ProjectDbAccess.Query<T_Works>("select id,provid,cityid,countyid,starttime,endtime,carno,ownplace,ownername,machinetypetext,phoneno,workpositon,workarea,qualifiedarea,policyvalue,ASTEXT(workpolygon) workpolygon,ASTEXT(workpoint) workpoint from T_Works where worktype='" + SqlValue(worktype) + "' and machineid='" + machineid + "'").ToList();
            string lng = string.Empty;
            string lat = string.Empty;
            // Each iteration overwrites lng and lat, so the last row's point wins, whereas the
            // other methods use the first row.
            foreach (var m in datas)
            {
                m.workpolygon = MachineHelper.GetPolygonString(m.workpolygon);
                m.workpoint = MachineHelper.GetPointString(m.workpoint);
                lng = m.workpoint.Split(',')[0];
                lat = m.workpoint.Split(',')[1];
            }

            // Empty coordinates, from no works or an empty point part, fall back to the center of
            // the machine's own county.
            if (string.IsNullOrEmpty(lng) || string.IsNullOrEmpty(lat))
            {
                //取县市中心
                string orgSql = "select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY from T_Orgs org where id={0}";
                // Only id, countyid and cityid are loaded. A missing machine or a null countyid
                // leaves center null, so lng and lat stay empty in the result.
                var machine = GARVIVEX.Data.DBFactory.ProjectDbAccess.Get<T_Machines>(s => s.id == machineid, "id,countyid,cityid");
                OrgInfoDTO center = machine == null || machine.countyid == null ? null : GARVIVEX.Data.DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(orgSql, machine.countyid));
                if (center != null)
                {
                    lng = center.centerX;
                    lat = center.centerY;
                }
            }
            return new
            {
                lng = lng,
                lat = lat,
                data = datas
            };
        }

        /// <summary>
        /// Prepares a value for a single-quoted SQL literal. null converts to an empty string, and
        /// backslashes and single quotes are doubled, so it's becomes it''s and a\b becomes a\\b.
        /// </summary>
        private static string SqlValue(object value)
        {
            return Convert.ToString(value).Replace("\\", "\\\\").Replace("'", "''");
        }
    }
}
