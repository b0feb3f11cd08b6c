/*
 * Serves a map page for machines and organisations, answering AJAX calls with JSON strings built
 * by JsonText. Lookups read machine trees, positions and records through MachineHelper and
 * organisation text from T_Orgs. Writes store organisation boundaries as polygons and terminal
 * positions as points, both written as WKT text with longitude before latitude. Boundary vertices
 * arrive in Baidu BD-09 coordinates and are converted through GCJ-02 to WGS-84 before storage.
 */
using AgriAdmin.Model;
using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Data;
using GARVIVEX.Web;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AgriTrajectory.Logic;

namespace AgriWeb.Areas.MainInfo.Controllers
{
    public class MainController : FormController<T_Machines>
    {
        //
        // GET: /MainInfo/Main/
        public ActionResult SavePoint()
        {
            return View();
        }

        public ActionResult SaveBoundary()
        {
            return View();
        }
        public ActionResult Index()
        {
            WorkHelper.FillViewBag(CurrentUser, ViewBag, Response);
            return View();
        }
        #region 管理员调度及作业进展

        /// <summary>
        /// 管理员树控件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public string GetChildOrgs(int id,string type,string mtype,string wtype)
        {
            var infos = MachineHelper.GetMapInfos(id, type,mtype,wtype, CurrentUser);
            
            return JsonText(infos);
        }

        /// <summary>
        /// 得到车辆的经纬度位置
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [HttpPost]
        public string GetPoint(int id, string type)
        {
            var info = MachineHelper.GetPoint(id, type);
            return JsonText(info);
        }

        /// <summary>
        /// 用户树控件
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public string GetTreeNodes(int id)
        {
            bool hastown = System.Convert.ToBoolean(Request.Form["hastown"]);

            var user = CurrentUser; //登录用户
            // Super-admins get the town tree even when they belong to no organisation, so this
            // check must come before the empty-orgs check.
            if (GARVIVEX.Base.Config.SupAdmins.Contains(user.ID.Value))
                return JsonText(MachineHelper.GetTownTree(id));
            else if (user.Orgs.Count == 0)
                return JsonText(user.UserName + "没有权限进行此操作！", ResultFlag.Warning);
            else
            {
                // Only the user's first organisation decides which tree is returned.
                var org = user.Orgs[0];
                
                if (user.AccountType == (Int32)AccountType.AccountAdmin)//管理账号
                {
                    // Only a Cooper organisation gets the cooperative tree; Town and any other
                    // type fall back to the town tree.
                    if (org.Type == OrgNodeType.Town.ToString())
                        return JsonText(MachineHelper.GetTownTree(id));
                    else if (org.Type == OrgNodeType.Cooper.ToString()) //合作社
                        return JsonText(MachineHelper.GetCooperTree(id));
                    else
                        return JsonText(MachineHelper.GetTownTree(id));
                }
                else//用户账号
                {
                    // Non-admin accounts get a tree built from the user, and the requested id is
                    // not used.
                    return JsonText(MachineHelper.GetUserTree(user));
                }
            }
        }



        /// <summary>
        /// 得到机具信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public string GetCarInfo(int id)
        {
            T_Machines machine = DBFactory.ProjectDbAccess.Get<T_Machines>(id);

            return JsonText(machine);
        }
        #endregion

        #region 种植区域和农场添加
        [HttpGet]
        public string GetText(int id)
        {
            var text = DBFactory.AdminDbAccess.ExecuteScalar<string>("select text from T_Orgs where id=@id", new PreParam("id", id));

            return JsonText(text);
        }

        [HttpPost]
        public string GetDiscrip(int id)
        {
            var discrip = DBFactory.AdminDbAccess.ExecuteScalar<string>("select discription from T_Orgs where id=@id", new PreParam("id", id));
            return JsonText(discrip);
        }

        /// <summary>
        /// 获取当前节点下面的节点信息(不包括最右边的父节点)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost]
        public string ChildOrgs(int id)
        {
            // Prefixing a dot to fullid and matching "%.id.%" finds rows whose dotted path holds
            // id as a whole segment, so id 5 matches "1.5.12" but not "1.15.12"; the or-clause
            // adds the node itself.
            var infos = DBFactory.AdminDbAccess.Query<T_Orgs>("select id,text from T_Orgs where concat('.',fullid) like @fullid or id=@id",
                new PreParam("fullid", "%." + id + ".%"), new PreParam("id", id));

            return JsonText(infos);
        }

        /// <summary>
        /// 将json数据转换成合适SQL语句参数的格式
        /// </summary>
        /// <param name="bd"></param>
        /// <returns></returns>
        [HttpPost]
        public string SavePloygon(string bd)
        {
            // Expects a JSON array of objects, each with an organisation "id" and a "polygon"
            // string of "lon,lat" pairs separated by semicolons.
            var boundarys = GetFormModel<List<Hashtable>>(bd);
            foreach (var boundaryInfo in boundarys)
            {
                int orgid = System.Convert.ToInt32(boundaryInfo["id"]);
                var polygonText = boundaryInfo["polygon"].ToString();
                var polygons = polygonText.Split(';');
                List<string> vertices = new List<string>();
                // Every segment must hold two numbers separated by a comma, or the conversion
                // below throws and stops the remaining boundaries.
                foreach (var item in polygons)
                {
                    var lonlat = item.Split(',');
                    var lon = System.Convert.ToDouble(lonlat[0].Trim());
                    var lat = System.Convert.ToDouble(lonlat[1].Trim());
                    // The converters take latitude first, while the input pairs are longitude
                    // first, so the order is swapped here.
                    Gps gcj02 = PositionUtil.bd09_To_Gcj02(lat, lon);
                    Gps wgs84 = PositionUtil.gcj_To_Gps84(gcj02.getWgLat(), gcj02.getWgLon());
                   // WKT wants "x y", so longitude is written before latitude.
                   vertices.Add(wgs84.getWgLon() + " " + wgs84.getWgLat());
                }
                string boundary = "POLYGON((" + string.Join(",", vertices.ToArray()) + "))";
                // The "boundary is null" condition leaves an organisation's existing boundary
                // unchanged, so only the first save per organisation takes effect.
                DBFactory.AdminDbAccess.Excute("update T_Orgs set boundary=POLYGONFROMTEXT(@boundary) where id=@id and boundary is null", new PreParam("boundary", boundary), new PreParam("id", orgid));
            }
            return JsonText();
        }

        #endregion

        /// <summary>
        /// 保存车辆定位
        /// </summary>
        /// <param name="lng"></param>
        /// <param name="lat"></param>
        /// <param name="terminalid"></param>
        /// <returns></returns>
        [HttpPost]
        public string SavePoint(string lng, string lat,string terminalid)
        {
            // Builds a WKT point with longitude first, stamps it with the server's local time and
            // marks it with workflag 1.
            TrajectoryHelper.SavePosition(new TrajectoryDTO
            {
                curpoint = "POINT("+lng+" "+lat+")",
                crttime = System.DateTime.Now,
                terminalid = terminalid,
                workflag = 1
            });

            return JsonText();
        }

        private string bdak = "YOUR_BAIDU_MAP_AK";
    }
}
