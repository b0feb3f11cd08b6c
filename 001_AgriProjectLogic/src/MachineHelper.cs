/*
 * Builds the data behind a map and tree view of farm machines across an organisation hierarchy: a
 * fixed root, then province, city, county, town and cooperative levels. GetMapInfos is the entry
 * point for the map. For the current node it reads machine counts, online counts and work and task
 * areas. Depending on the level, it then adds child org summaries (GetOrgInfos), cooperative
 * summaries (GetCoopInfos) or machine positions (GetMachineInfos). The tree methods build
 * id-prefixed nodes for a town, a cooperative or a single owner. Every query is assembled as SQL
 * text; machine and work type filters pass through EscapeSql first.
 */
namespace AgriProject.Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using GARVIVEX.Data;
    using System.Linq.Expressions;
    using AgriProject.Model;
    using GARVIVEX.Base;
    using GARVIVEX.Web;
    using AgriAdmin.Model;
    public class MachineHelper
    {
        /// <summary>
        /// Sets the map's starting node in ViewBag. Super admins start at the whole-country root,
        /// with id "0" and type "default", which GetMapInfos treats as the top level. Other users
        /// start at the first org in their org list. A user with no orgs is redirected to the 401
        /// page and the response is ended, so no root values are set.
        /// </summary>
        public static void FillViewBag(GARVIVEX.Web.UserInfo user, dynamic ViewBag, HttpResponseBase response)
        {
            if (GARVIVEX.Base.Config.SupAdmins.Contains(user.ID.Value))
            {
                ViewBag.RootID = "0";
                ViewBag.RootType = "default";
                ViewBag.RootName = "中国";
            }
            else
            {
                // Without this check, user.Orgs[0] below would fail for users who belong to no
                // organisation.
                if (user.Orgs.Count == 0)
                {
                    response.Redirect("/CommonWeb/401.html");
                    response.End();
                }
                else
                {
                    GARVIVEX.Web.OrgAuthInfo org = user.Orgs[0];
                    ViewBag.RootID = org.ID;
                    ViewBag.RootType = org.Type;
                    ViewBag.RootName = org.OrgName;
                }
            }
        }
        /// <summary>
        /// 获取目标地图信息
        /// </summary>
        /// <param name="parentid"></param>
        /// <returns></returns>
        public static object GetMapInfos(int parentid, string type, string mtype, string wtype, GARVIVEX.Web.UserInfo user)
        {
            // Holds the T_Machines/T_Works column that links a row to the current org level. It
            // stays empty for "default", because the root branch below filters by type rather than
            // by org.
            string orgfield = string.Empty;

            // "Machine" means parentid is a machine id, not an org id, and the method returns a
            // single MachineDTO instead of a map summary.
            if (type != "Machine")
            {
                if (type == OrgNodeType.Home.ToString())
                {
                    orgfield = "provid";
                }
                else if (type == OrgNodeType.City.ToString())
                {
                    orgfield = "cityid";
                }
                else if (type == OrgNodeType.County.ToString())
                {
                    orgfield = "countyid";
                }
                else if (type == OrgNodeType.Town.ToString())
                {
                    orgfield = "townid";
                }
                else if (type == OrgNodeType.Cooper.ToString())
                {
                    orgfield = "orgid";
                }

                string mtypesql = string.Empty;
                // mtype and wtype are comma-separated lists. For example, mtype "a,b" becomes "
                // and mtype in ('a','b') ": the value is escaped first and each comma then becomes
                // a quote-comma-quote boundary.
                if (!string.IsNullOrEmpty(mtype))
                    mtypesql = " and mtype in ('" + EscapeSql(mtype).Replace(",", "','") + "') ";

                string wtypesql = string.Empty;
                if (!string.IsNullOrEmpty(wtype))
                    wtypesql = " and worktype in ('" + EscapeSql(wtype).Replace(",", "','") + "') ";

                OrgInfoDTO curorg=null;
                // The root has no T_Orgs row, so its DTO is built by hand with a fixed name and
                // center, and each figure is read with a separate unscoped query.
                if (type == "default")
                {
                    curorg = new OrgInfoDTO();
                    curorg.id = 0;
                    curorg.text = "中华人民共和国";
                    curorg.type = type;
                    curorg.centerX = "119.813549";
                    curorg.centerY = "33.236822";
                    curorg.allcount = DBFactory.ProjectDbAccess.ExecuteScalar<int>("select count(1) from T_Machines where 1=1 " + mtypesql + wtypesql);
                    // A machine counts as online when its lasttime is no older than
                    // Config.OffLineSecs before now. The cutoff is compared as the DateTime's
                    // default string form.
                    curorg.onlinecount = DBFactory.ProjectDbAccess.ExecuteScalar<int>("select count(1) from T_Machines where lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' " + mtypesql + wtypesql);
                    curorg.coopcount = DBFactory.AdminDbAccess.ExecuteScalar<int>("select sum(coopcount) coopcount from T_Orgs where parentid=0");
                    curorg.workarea = DBFactory.ProjectDbAccess.ExecuteScalar<decimal>("select sum(IFNULL(qualifiedarea,workarea)) workarea from T_Works where 1=1" + wtypesql);
                    // Root task area uses curorgid=0 rather than an org column, matching the
                    // "curorgid" task field that GetOrgInfos uses at the root.
                    curorg.taskarea = DBFactory.ProjectDbAccess.ExecuteScalar<decimal>("select sum(areas) taskarea from T_Tasks where  isenabled=1 and curorgid=0" + wtypesql);
                }
                else
                {
                    // Placeholders: {0} is the level column chosen above, {1} the online cutoff,
                    // {2} the org id, {3} the machine-type filter and {4} the work-type filter.
                    // The query runs on the admin connection and reaches the project tables
                    // through schema-qualified names.
                    string sql = @"select id,fullid,parentid,text,type,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary,(select count(1) from AgriProject.T_Machines where {0}=org.id {3} {4}) allcount,
                    (select count(1) from AgriProject.T_Machines where {0}=org.id and lasttime>='{1}' {3} {4}) onlinecount,coopcount,
                    (select sum(areas) taskarea from AgriProject.T_Tasks where  isenabled=1 and orgid={2} {4}) taskarea,
                    (select sum(IFNULL(qualifiedarea,workarea)) workarea from AgriProject.T_Works where 1=1 and {0}={2} {4}) workarea
                    from AgriAdmin.T_Orgs org 
                    where id={2}";
                    curorg = DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(sql, orgfield, DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString(), parentid, mtypesql, wtypesql));
                }

                // Root, province and city levels return aggregate child org summaries only. Lower
                // levels switch to cooperatives and individual machines.
                if (type == "default" || type == OrgNodeType.Home.ToString() || type == OrgNodeType.City.ToString())
                {//获取当前节点的子节点
                    var childorgs = GetOrgInfos(curorg, mtype, wtype);
                    return new
                    {
                        center = new
                        {
                            centerX = curorg.centerX,
                            centerY = curorg.centerY
                        },
                        root = new
                        {
                            allcount = curorg.allcount,
                            onlinecount = curorg.onlinecount,
                            offlinecount = curorg.allcount - curorg.onlinecount,
                            coopcount = curorg.coopcount,
                            workarea = curorg.workarea,
                            taskarea = curorg.taskarea
                        },
                        childorgs = childorgs
                    };
                }
                else if (type == OrgNodeType.County.ToString())
                {
                    // At county level, the map shows every cooperative under the county's fullid
                    // prefix, plus the machines last located inside the county.
                    var children = GetCoopInfos(curorg, mtype, wtype);
                    var machines = GetMachineInfos(curorg, mtype, wtype);
                    return new
                    {
                        center = new
                        {
                            centerX = curorg.centerX,
                            centerY = curorg.centerY,
                            boundary = GetPolygonString(curorg.boundary)
                        },
                        root = new
                        {
                            allcount = curorg.allcount,
                            onlinecount = curorg.onlinecount,
                            offlinecount = curorg.allcount - curorg.onlinecount,
                            coopcount = curorg.coopcount,
                            workarea = curorg.workarea,
                            taskarea = curorg.taskarea
                        },
                        childorgs = children,
                        childmachines = machines
                    };
                }
                else if (type == OrgNodeType.Town.ToString())
                {
                    // A town has no boundary of its own on the map. Center and boundary come from
                    // its parent org (the county).
                    var porg = DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>("select  id,fullid,parentid,text,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs where id='" + curorg.parentid + "'");
                    // Only AccountType 1 sees the town's cooperatives and machines. Any other
                    // account sees just the machines it owns, whatever the town.
                    if (user.AccountType == 1)
                    {
                        var children = GetCoopInfos(curorg, mtype, wtype);
                        var machines = GetMachineInfos(curorg, mtype, wtype);
                        return new
                        {
                            center = new
                            {
                                centerX = porg.centerX,
                                centerY = porg.centerY,
                                boundary = GetPolygonString(porg.boundary)
                            },
                            root = new
                            {
                                allcount = curorg.allcount,
                                onlinecount = curorg.onlinecount,
                                offlinecount = curorg.allcount - curorg.onlinecount,
                                coopcount = curorg.coopcount,
                                workarea = curorg.workarea,
                                taskarea = curorg.taskarea
                            },
                            childorgs = children,
                            childmachines = machines
                        };
                    }
                    else
                    {
                        string fielddesc = "id,X(lastpoint) centerX,Y(lastpoint) centerY,carno,carbrand,case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else 0 end as state,lasttime";
                        var machines = DBFactory.ProjectDbAccess.Query<MachineDTO>("select " + fielddesc + " from T_Machines where ownerid='" + user.ID + "'").ToList();
                        string centerx = curorg.centerX;
                        string centery = curorg.centerY;
                        // The map centers on the owner's first machine when there is one. The
                        // ternaries below fall back to the parent's center when the chosen value
                        // is empty.
                        if (machines.Count > 0)
                        {
                            centerx = machines[0].centerX;
                            centery = machines[0].centerY;
                        }
                        return new
                        {
                            center = new
                            {
                                centerX = string.IsNullOrEmpty(centerx) ? porg.centerX : centerx,
                                centerY = string.IsNullOrEmpty(centery) ? porg.centerY : centery,
                                boundary = GetPolygonString(porg.boundary)
                            },
                            machines = machines
                        };
                    }
                }
                else if (type == OrgNodeType.Cooper.ToString())
                {
                    // A cooperative's parent is a town, so the map boundary and fallback center
                    // come from the grandparent, looked up through parentorg.parentid.
                    var parentorg = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == curorg.parentid, "id,parentid");
                    var porg = DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>("select  id,fullid,parentid,text,X(centerpoint) centerX,Y(centerpoint) centerY,ASTEXT(boundary) boundary from T_Orgs where id='" + parentorg.parentid + "'");
                    if (user.AccountType == 1)
                    {
                        // The cooperative is returned as the only child org, so the client can
                        // draw it the same way as at county level. For the same reason,
                        // root.coopcount is fixed at 1.
                        List<CoopInfoDTO> children = new List<CoopInfoDTO>();
                        children.Add(new CoopInfoDTO()
                        {
                            id = curorg.id,
                            parentid = curorg.parentid,
                            centerX = curorg.centerX,
                            centerY = curorg.centerY,
                            allcount = curorg.allcount,
                            offlinecount = curorg.allcount - curorg.onlinecount,
                            onlinecount = curorg.onlinecount,
                            text = curorg.text
                        });
                        var machines = GetMachineInfos(curorg, mtype, wtype);
                        return new
                        {
                            center = new
                            {
                                centerX = string.IsNullOrEmpty(curorg.centerX) ? porg.centerX : curorg.centerX,
                                centerY = string.IsNullOrEmpty(curorg.centerY) ? porg.centerY : curorg.centerY,
                                boundary = GetPolygonString(porg.boundary)
                            },
                            root = new
                            {
                                allcount = curorg.allcount,
                                onlinecount = curorg.onlinecount,
                                offlinecount = curorg.allcount - curorg.onlinecount,
                                coopcount = 1,
                                workarea = curorg.workarea,
                                taskarea = curorg.taskarea
                            },
                            childorgs = children,
                            childmachines = machines
                        };
                    }
                    else
                    {
                        string fielddesc = "id,X(lastpoint) centerX,Y(lastpoint) centerY,carno,carbrand,case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else 0 end as state,lasttime";
                        var machines = DBFactory.ProjectDbAccess.Query<MachineDTO>("select " + fielddesc + " from T_Machines where ownerid='" + user.ID + "'").ToList();
                        string centerx = curorg.centerX;
                        string centery = curorg.centerY;
                        if (machines.Count > 0)
                        {
                            centerx = machines[0].centerX;
                            centery = machines[0].centerY;
                        }
                        return new
                        {
                            center = new
                            {
                                centerX = string.IsNullOrEmpty(centerx) ? porg.centerX : centerx,
                                centerY = string.IsNullOrEmpty(centery) ? porg.centerY : centery,
                                boundary = GetPolygonString(porg.boundary)
                            },
                            machines = machines
                        };
                    }
                }
                else
                {
                    // Any other type value ends here with no map data.
                    return null;
                }
            }
            else
            {
                string fielddesc = "id,X(lastpoint) centerX,Y(lastpoint) centerY,countyid,carno,carbrand,case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else 0 end as state,lasttime";
                // The machine's countyid is read along with its position so that the county
                // outline can be attached.
                var machine = DBFactory.ProjectDbAccess.QueryFirstOrDefault<MachineDTO>("select " + fielddesc + " from T_Machines where id='" + parentid + "'");
                if (machine == null)
                    return null;
                var boundary = DBFactory.AdminDbAccess.ExecuteScalar<string>("select ASTEXT(boundary) boundary from T_Orgs where id='" + machine.countyid + "'");
                // boundaryview carries the county polygon in the coordinate-list form produced by
                // GetPolygonString.
                machine.boundaryview = GetPolygonString(boundary);
                return machine;
            }
        }
        /// <summary>
        /// Turns WKT polygon text into "x,y;x,y;…" form. "POLYGON((1 2, 3 4))" loses its wrapper to
        /// give "1 2, 3 4", then the comma variants become ";" to give "1 2;3 4", then spaces
        /// become "," to give "1,2;3,4". The comma replacements must run before the space
        /// replacement, or "2, 3" would turn into "2,,3". Empty or null input gives an empty
        /// string.
        /// </summary>
        public static string GetPolygonString(string polygon)
        {
            return string.IsNullOrEmpty(polygon) ? string.Empty : polygon.Replace("POLYGON((", "").Replace("))", "").Replace(" , ", ";").Replace(", ", ";").Replace(" ,", ";").Replace(",", ";").Trim().Replace(" ", ",");
        }
        /// <summary>
        /// Same idea for a WKT point: "POINT(1 2)" becomes "1,2".
        /// </summary>
        public static string GetPointString(string point)
        {
            return string.IsNullOrEmpty(point) ? string.Empty : point.Replace("POINT(", "").Replace(")", "").Replace(" ", ",");
        }
        /// <summary>
        /// Returns a center point for a cooperative or a machine. Any type other than "Cooper" is
        /// treated as a machine id, and the result is the machine's last position as a MachineDTO.
        /// </summary>
        public static object GetPoint(int id, string type)
        {
            string centerX = string.Empty;
            string centerY = string.Empty;
            if (type == OrgNodeType.Cooper.ToString())
            {
                string sql =
                "select id,X(centerpoint) centerX,Y(centerpoint) centerY from T_Orgs org  where id={0}";
                OrgInfoDTO curorg = DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>(string.Format(sql, id));
                centerX = curorg.centerX;
                centerY = curorg.centerY;
                // A cooperative without its own center falls back to the center of its grandparent
                // (the county), the same fallback GetMapInfos uses.
                if (string.IsNullOrEmpty(centerX) || string.IsNullOrEmpty(centerY))
                {
                    var parentorg = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == curorg.parentid, "id,parentid");
                    var porg = DBFactory.AdminDbAccess.QueryFirstOrDefault<OrgInfoDTO>("select  id,X(centerpoint) centerX,Y(centerpoint) centerY from T_Orgs where id='" + parentorg.parentid + "'");
                    centerX = porg.centerX;
                    centerY = porg.centerY;
                }
                return new { centerX = centerX, centerY = centerY, id = id };
            }
            else
            {
                string fielddesc =
                    "id,X(lastpoint) centerX,Y(lastpoint) centerY";
                return DBFactory.ProjectDbAccess.QueryFirstOrDefault<MachineDTO>("select " + fielddesc + " from T_Machines where id='" + id + "'");
            }
        }

        /// <summary>
        /// 获取机构信息
        /// </summary>
        /// <param name="porg"></param>
        /// <returns></returns>
        private static List<OrgInfoDTO> GetOrgInfos(OrgInfoDTO porg, string mtype, string wtype)
        {
            // parentfield is the T_Works column that holds the child's id, and taskfield is the
            // T_Tasks column that does the same. Both are used to group area sums per child. At
            // the root, tasks are grouped by curorgid rather than orgid.
            string parentfield = "orgid";
            string taskfield = "orgid";
            if (porg.type == "default")
            {
                parentfield = "provid";
                taskfield = "curorgid";
            }
            // This chain is a separate if, not an else-if of the root check. A "default" type
            // matches none of its branches, so the root's "provid" is kept.
            if (porg.type == OrgNodeType.Home.ToString())
            {
                parentfield = "cityid";
            }
            else if (porg.type == OrgNodeType.City.ToString())
            {
                parentfield = "countyid";
            }
            else if (porg.type == OrgNodeType.County.ToString())
            {
                parentfield = "townid";
            }
            else if (porg.type == OrgNodeType.Town.ToString())
            {
                parentfield = "orgid";
            }

            string mtypesql = string.Empty;
            if (!string.IsNullOrEmpty(mtype))
                mtypesql = " and mtype in ('" + EscapeSql(mtype).Replace(",", "','") + "') ";

            string wtypesql = string.Empty;
            if (!string.IsNullOrEmpty(wtype))
                wtypesql = " and worktype in ('" + EscapeSql(wtype).Replace(",", "','") + "') ";


            // The left joins keep children that have no tasks or works, leaving their area fields
            // empty. The work-type filter ({2}) is applied to both the task sums and the work
            // sums.
            string orgsql = @"select org.id,org.parentid,org.fullid,org.text,org.type,X(org.centerpoint) centerX,Y(org.centerpoint) centerY,boundary,org.coopcount,
                tasks.taskarea,works.workarea 
                from(select id,parentid,fullid,text,type,centerpoint,ASTEXT(boundary) boundary,coopcount from AgriAdmin.T_Orgs where parentid={0}) org
                left join (select {3},sum(areas) taskarea from AgriProject.T_Tasks where  isenabled=1 {2} group by {3}) tasks 
                on org.id=tasks.{3}
                left join (select {1},sum(IFNULL(qualifiedarea,workarea)) workarea from AgriProject.T_Works where 1=1 {2} group by {1}) works
                on org.id=works.{1}";


            List<OrgInfoDTO> childs = DBFactory.AdminDbAccess.Query<OrgInfoDTO>(string.Format(orgsql, porg.id, parentfield,wtypesql ,taskfield)).ToList();
            string csql = string.Empty;
            // Machine counts are matched to children by name, not id. Machines are filtered by the
            // parent's name in the last-location column, then grouped by the child-level name
            // column. At province level, for example, rows with lastprov equal to the province
            // name are grouped by lastcity.
            if (porg.type == OrgNodeType.Home.ToString() || porg.type == OrgNodeType.City.ToString())
            {
                string lastfieldname = string.Empty;
                string childfieldname = string.Empty;
                if (porg.type == OrgNodeType.Home.ToString())
                {
                    lastfieldname = "lastprov";
                    childfieldname = "lastcity";
                }
                else if (porg.type == OrgNodeType.City.ToString())
                {
                    lastfieldname = "lastcity";
                    childfieldname = "lastcounty";
                }
                // The children's names become the IN list, so only machines whose last location
                // names one of these children are counted.
                string childnames = string.Join("','", childs.Select(s => s.text));
                csql = @"select count(1) allcount,count(case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else null end) onlinecount,"+ childfieldname + " text from T_Machines where "+lastfieldname+"='" +porg.text+"' and "+childfieldname + " in ('" + childnames + "') "+ mtypesql + wtypesql + " group by "+ childfieldname + "";
            }
            else if (porg.type == "default")
            {
                string childnames = string.Join("','", childs.Select(s => s.text));
                csql = @"select count(1) allcount,count(case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else null end) onlinecount,lastprov text from T_Machines where  lastprov in ('" + childnames + "') " + mtypesql + wtypesql + " group by lastprov";
            }

            // csql is built only for the root, province and city levels, which are the only levels
            // GetMapInfos passes in.
            var mcounts = DBFactory.ProjectDbAccess.Query<OrgInfoDTO>(csql);
            foreach (var child in childs)
            {
                // A child with no matching group gets zero counts. If two children share a name,
                // FirstOrDefault gives both the same group's counts.
                var orginfo = mcounts.FirstOrDefault(s => s.text == child.text);
                child.allcount = orginfo == null ? 0 : orginfo.allcount;
                child.onlinecount = orginfo == null ? 0 : orginfo.onlinecount;
                child.offlinecount = child.allcount - child.onlinecount;
                child.boundaryview = GetPolygonString(child.boundary);
            }
            return childs;
        }

        /// <summary>
        /// Lists every cooperative under porg. These are orgs of type Cooper whose fullid starts
        /// with porg's fullid, at any depth. Each carries its machine totals, grouped by orgid and
        /// matched back by id; a cooperative with no machines gets zeros.
        /// </summary>
        private static List<CoopInfoDTO> GetCoopInfos(OrgInfoDTO porg, string mtype, string wtype)
        {
            string mtypesql = string.Empty;
            if (!string.IsNullOrEmpty(mtype))
                mtypesql = " and mtype in ('" + EscapeSql(mtype).Replace(",", "','") + "') ";

            string wtypesql = string.Empty;
            if (!string.IsNullOrEmpty(wtype))
                wtypesql = " and worktype in ('" + EscapeSql(wtype).Replace(",", "','") + "') ";

            var childs = DBFactory.AdminDbAccess.Query<CoopInfoDTO>("select id,text,parentid,X(centerpoint) centerX,Y(centerpoint) centerY from T_Orgs where fullid like '" + porg.fullid + "%' and type='" + OrgNodeType.Cooper.ToString() + "'").ToList();
            var orgids = string.Join("','", childs.Select(s => s.id));
            var csql = @"select count(1) allcount,count(case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else null end) onlinecount,orgid id from T_Machines where orgid in ('" + orgids+ "') " + mtypesql + wtypesql + " group by orgid";
            var mcounts = DBFactory.ProjectDbAccess.Query<CoopInfoDTO>(csql);
            foreach (var child in childs)
            {
                var coopinfo = mcounts.FirstOrDefault(s => s.id == child.id);
                child.allcount = coopinfo == null ? 0 : coopinfo.allcount;
                child.onlinecount = coopinfo == null ? 0 : coopinfo.onlinecount;
                child.offlinecount = child.allcount - child.onlinecount;
            }
            return childs;
        }

        /// <summary>
        /// Returns the machines shown for a county, town or cooperative, each with its last
        /// position and an online state of 1 or 0 by the same cutoff as elsewhere. For any other
        /// level the result is null.
        /// </summary>
        private static List<MachineDTO> GetMachineInfos(OrgInfoDTO porg, string mtype, string wtype)
        {
            string mtypesql = string.Empty;
            if (!string.IsNullOrEmpty(mtype))
                mtypesql = " and mtype in ('" + EscapeSql(mtype).Replace(",", "','") + "') ";

            string wtypesql = string.Empty;
            if (!string.IsNullOrEmpty(wtype))
                wtypesql = " and worktype in ('" + EscapeSql(wtype).Replace(",", "','") + "') ";

            string fielddesc = "id,X(lastpoint) centerX,Y(lastpoint) centerY,carno,carbrand,case when lasttime>='" + DateTime.Now.AddSeconds(-GARVIVEX.Base.Config.OffLineSecs).ToString() + "' then 1 else 0 end as state,lasttime";
            List<MachineDTO> machines = null;
            if (porg.type == OrgNodeType.County.ToString())
            {
                // County machines are found by their last-location names, so the city (parent) and
                // province (grandparent) names are looked up to make the match specific.
                var city = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == porg.parentid, "id,parentid,text");
                var prov = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == city.parentid, "id,parentid,text");
                string machinesql = "select " + fielddesc + " from T_Machines where lastcounty='" + porg.text + "' and lastcity='" + city.text + "' and  lastprov='" + prov.text + "' ";
                // When the county has a boundary, MBRContains also requires the last point to lie
                // inside the polygon's bounding rectangle. This is a rectangle test, not an exact
                // polygon test.
                if (!string.IsNullOrEmpty(porg.boundary))
                    machinesql = machinesql + " and MBRContains(GeomFromText('" + porg.boundary + "'),lastpoint)";
                machinesql = machinesql + mtypesql + wtypesql;
                machines = DBFactory.ProjectDbAccess.Query<MachineDTO>(machinesql).ToList();
            }
            else if (porg.type == OrgNodeType.Town.ToString())
            {
                // Town and cooperative machines are matched by the stored org id columns instead
                // of by location names.
                machines = DBFactory.ProjectDbAccess.Query<MachineDTO>("select " + fielddesc + " from T_Machines where townid='" + porg.id + "'" + mtypesql + wtypesql).ToList();
            }
            else if (porg.type == OrgNodeType.Cooper.ToString())
            {
                machines = DBFactory.ProjectDbAccess.Query<MachineDTO>("select " + fielddesc + " from T_Machines where orgid='" + porg.id + "'" + mtypesql + wtypesql).ToList();
            }

            return machines;
        }

        /// <summary>
        /// Doubles backslashes and single quotes for use inside a quoted SQL literal. For example,
        /// O'B becomes O''B. GetMapInfos and the summary helpers apply it to the type lists before
        /// splitting them on commas.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }


        /// <summary>
        /// Builds the tree for a town, which must be of type Town. Its direct child orgs become
        /// "C_" nodes holding their "M_" machine nodes. Machines attached directly to the town
        /// (orgid equal to the town id) follow as siblings. Any other id returns an empty node with
        /// no id or children.
        /// </summary>
        public static MachineTreeNode  GetTownTree(int id) {

            T_Orgs curorg = DBFactory.AdminDbAccess.Get<T_Orgs>(s => s.id == id, "id,parentid,text,type");
            List<MachineTreeNode> childNodes = new List<MachineTreeNode>();
            MachineTreeNode curNode = new MachineTreeNode();
            if (curorg != null && curorg.type == OrgNodeType.Town.ToString())
            {
                var orgs = DBFactory.AdminDbAccess.Query<T_Orgs>("select id,parentid,text,type,sortindex from T_Orgs where parentid=" + id + " order by sortindex");
                // One counter is shared by all the cooperatives' machines and is pre-incremented,
                // so the first machine gets 2 and numbering continues across cooperatives rather
                // than restarting for each one.
                int sortindex = 1;
                foreach (var org in orgs)
                {
                    MachineTreeNode orgnode = new MachineTreeNode()
                    {
                        id = "C_" + org.id,
                        parentid = "T_" + id,
                        type = org.type,
                        text = org.text,
                        sortindex = org.sortindex,
                        state = new TreeNodeState()
                        {
                            opened = true
                        },
                        children = new List<MachineTreeNode>()
                    };
                    var machinesingroup = DBFactory.ProjectDbAccess.Query<T_Machines>("select id,carno from T_Machines where orgid='" + org.id + "'");
                    foreach (var machine in machinesingroup)
                    {
                        var node = new MachineTreeNode()
                        {
                            id = "M_" + machine.id,
                            parentid = orgnode.id,
                            type = "Machine",
                            text = machine.carno,
                            sortindex = ++sortindex,
                            state = new TreeNodeState()
                            {
                                opened = true
                            }
                        };
                        orgnode.children.Add(node);
                    }
                    childNodes.Add(orgnode);
                }

                // Machines whose orgid is the town itself are added after the cooperatives, with
                // their own numbering that starts at 1.
                var machinesingrouptip = DBFactory.ProjectDbAccess.Query<T_Machines>("select id,carno from T_Machines where orgid='" + id + "'");
                int sortindextip = 0;
                foreach (var machine in machinesingrouptip)
                {
                    var node = new MachineTreeNode()
                    {
                        id = "M_" + machine.id,
                        parentid = "T_" + id,
                        type = "Machine",
                        text = machine.carno,
                        sortindex = ++sortindextip,
                        state = new TreeNodeState()
                        {
                            opened = true
                        }
                    };
                    childNodes.Add(node);
                }

                curNode.id = "T_" + curorg.id;
                // The root's parentid is the bare numeric id, without the "T_"/"C_" prefixes used
                // for the nodes beneath it.
                curNode.parentid = curorg.parentid.ToString();
                curNode.type = curorg.type;
                curNode.text = curorg.text;
                curNode.sortindex = 0;
                curNode.state = new TreeNodeState()
                {
                    opened = true
                };
                curNode.children = childNodes;
            }

            return curNode;
        }

        /// <summary>
        /// Returns a one-element list: the cooperative as a "C_" node with its machines as "M_"
        /// children numbered from 1. The root keeps the bare parent id and the cooperative's own
        /// sortindex.
        /// </summary>
        public static List<MachineTreeNode> GetCooperTree(int id)
        {
            T_Orgs curorg = DBFactory.AdminDbAccess.QueryFirstOrDefault<T_Orgs>("select id,parentid,text,type,sortindex from T_Orgs where id=" + id + " order by sortindex");
            List<MachineTreeNode> rootnodes = new List<MachineTreeNode>();
            MachineTreeNode orgnode = new MachineTreeNode()
            {
                id = "C_" + curorg.id,
                parentid = curorg.parentid.ToString(),
                type = curorg.type,
                text = curorg.text,
                sortindex = curorg.sortindex,
                state = new TreeNodeState()
                {
                    opened = true
                },
                children = new List<MachineTreeNode>()
            };
            var machinesingroup = DBFactory.ProjectDbAccess.Query<T_Machines>("select id,carno from T_Machines where orgid='" + curorg.id + "'");
            int sortindex = 0;
            foreach (var machine in machinesingroup)
            {
                var node = new MachineTreeNode()
                {
                    id = "M_" + machine.id,
                    parentid = orgnode.id,
                    type = "Machine",
                    text = machine.carno,
                    sortindex = ++sortindex,
                    state = new TreeNodeState()
                    {
                        opened = true
                    }
                };
                orgnode.children.Add(node);
            }
            rootnodes.Add(orgnode);
            return rootnodes;
        }
        /// <summary>
        /// Returns a flat list of the user's own machines, matched by ownerid. Each node points to
        /// a "U_" parent id that none of these methods creates as a node.
        /// </summary>
        public static List<MachineTreeNode> GetUserTree(GARVIVEX.Web.UserInfo user)
        {
            List<MachineTreeNode> rootnodes = new List<MachineTreeNode>();
            var machinesingroup = DBFactory.ProjectDbAccess.Query<T_Machines>("select id,carno from T_Machines where ownerid='" + user.ID + "'");
            int sortindex = 0;
            foreach (var machine in machinesingroup)
            {
                var node = new MachineTreeNode()
                {
                    id = "M_" + machine.id,
                    parentid = "U_" + user.ID,
                    type = "Machine",
                    text = machine.carno,
                    sortindex = ++sortindex,
                    state = new TreeNodeState()
                    {
                        opened = true
                    }
                };
                rootnodes.Add(node);
            }
            return rootnodes;
        }
    }
}
