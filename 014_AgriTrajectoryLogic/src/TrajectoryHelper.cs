using AgriProject.Logic;
using AgriProject.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;
using ServiceStack.Text;
using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace AgriTrajectory.Logic
{
    public class TrajectoryHelper
    {
        #region 存储轨迹服务器

        public static IDbAccess GetDBServer(string machinecode)
        {
            var cachekey = "Machine_" + machinecode;
            var cache = CacheHelper.GetObject(CacheHelper.MachineCache, cachekey);
            MachineCache machinecache = null;
            if (cache != null)//从缓存拿
            {
                machinecache = ServiceStack.Text.JsonSerializer.DeserializeFromString<MachineCache>(cache.ToString());
                if (string.IsNullOrEmpty(machinecache.msrvctnstring))
                {
                    return GetDBServerFromDB(machinecode, machinecache);
                }
                else
                {
                    return DBFactory.GetDbAccess(machinecache.msrvctnstring);
                }
            }
            else
            {
                return GetDBServerFromDB(machinecode);
            }
        }

        public static IDbAccess GetDBServer(int machineid)
        {
            var machine = DBFactory.ProjectDbAccess.Get<T_Machines>(machineid);
            return GetDBServer(machine.terminalid);
        }

        public static IDbAccess GetDBServerFromDB(string machinecode, MachineCache cache = null)
        {
            var cachekey = "Machine_" + machinecode;
            var machine = DBFactory.ProjectDbAccess.Get<T_Machines>(s => s.terminalid == machinecode);
            if (machine == null) throw new Exception("终端id错误");
            if (cache == null) cache = new MachineCache { id = machine.id };
            if (machine.dbserverid != null)//轨迹表已经存在
            {
                var dbserver = DBFactory.ProjectDbAccess.Get<T_MachineDBServer>(machine.dbserverid.Value);
                cache.dbservid = dbserver.id;
                cache.msrvctnstring = dbserver.ctnstring;

                CacheHelper.Remove(CacheHelper.MachineCache, cachekey);
                CacheHelper.PushObject(CacheHelper.MachineCache, cachekey, JsonSerializer.SerializeToString(cache));

                return DBFactory.GetDbAccess(dbserver.ctnstring);
            }
            else//需要生成轨迹表
            {
                var dbserver = DBFactory.ProjectDbAccess.Get<T_MachineDBServer>(s => s.machinecount < 1000);//查找轨迹服务器的轨迹表
                if (dbserver != null)
                {
                    cache.dbservid = dbserver.id;
                    cache.msrvctnstring = dbserver.ctnstring;

                    var trajdb = DBFactory.GetDbAccess(dbserver.ctnstring);
                    var sql = @"CREATE TABLE `T_" + machine.id + @"` (
                              `id` int(11) NOT NULL AUTO_INCREMENT,
                              `workid` int(11) DEFAULT NULL,
                              `crttime` datetime DEFAULT NULL,
                              `curpoint` point DEFAULT NULL,
                              `bdpoint` point DEFAULT NULL,
                              `height` decimal(10,2) DEFAULT NULL,
                              `direction` varchar(30) DEFAULT NULL,
                              `speed` decimal(10,2) DEFAULT NULL,
                              `rspeed` decimal(10,2) DEFAULT NULL,
                              `rspeedext` decimal(10,2) DEFAULT NULL,
                              `simulation` varchar(30) DEFAULT NULL,
                              `switchsize` varchar(30) DEFAULT NULL,
                              `deepth` decimal(10,2) DEFAULT NULL,
                              `ablineid` varchar(10) DEFAULT NULL,
                              `ctlway` smallint(1) DEFAULT NULL,
                              `tool` varchar(30) DEFAULT NULL,
                              `rfid` varchar(20) DEFAULT NULL,
                              `workflag` smallint(1) DEFAULT '0',
                              `state` smallint(1) DEFAULT '0',
                              PRIMARY KEY (`id`)
                            ) ENGINE=MyISAM AUTO_INCREMENT=6 DEFAULT CHARSET=utf8;";

                    trajdb.Excute(sql);
                    if (DBFactory.ProjectDbAccess.Excute("update T_MachineDBServer set machinecount=machinecount+1 where id='" + dbserver.id + "'") > 0)
                    {
                        DBFactory.ProjectDbAccess.Excute("update T_Machines set dbserverid=@dbserverid where id=@id", new PreParam("dbserverid", dbserver.id), new PreParam("id", machine.id));
                        CacheHelper.Remove(CacheHelper.MachineCache, cachekey);
                        CacheHelper.PushObject(CacheHelper.MachineCache, cachekey, JsonSerializer.SerializeToString(cache));

                        return trajdb;
                    }
                    else
                    {
                       throw new Exception("更新轨迹表数量异常Server:[" + dbserver.id + "],Machine:[" + machine.id + "],Count[" + (dbserver.machinecount + 1) + "]");
                    }                   
                }
                else
                {
                    throw new Exception("获取轨迹服务器异常，未找到可存储的服务器！");
                }            
            }
        }

        public static string GetSocketServer(string machinecode)
        {
            var cachekey = "Machine_" + machinecode;
            var cache = CacheHelper.GetObject(CacheHelper.MachineCache, cachekey);
            MachineCache machinecache = null;
            if (cache != null)//从缓存拿
            {
                machinecache = ServiceStack.Text.JsonSerializer.DeserializeFromString<MachineCache>(cache.ToString());
                if (string.IsNullOrEmpty(machinecache.socketip) || machinecache.socketport == null)
                {
                    return GetSocketServerFromDB(machinecode, machinecache);
                }
                else
                {
                    return machinecache.socketip + ":" + machinecache.socketport;
                }
            }
            else
            {
                return GetSocketServerFromDB(machinecode);
            }
        }

        private static string GetSocketServerFromDB(string machinecode, MachineCache cache = null)
        {
            var cachekey = "Machine_" + machinecode;
            var machine = DBFactory.ProjectDbAccess.Get<T_Machines>(s => s.terminalid == machinecode);
            if (cache == null) cache = new MachineCache { id = machine.id };
            if (machine.trajserverid != null)//轨迹服务器已存在
            {
                var trajserver = DBFactory.ProjectDbAccess.Get<T_TrajectoryServer>(machine.trajserverid.Value);
                cache.socketip = trajserver.serverip;
                cache.socketport = trajserver.serverport;
                cache.socketservid = trajserver.id;

                CacheHelper.Remove(CacheHelper.MachineCache, cachekey);
                CacheHelper.PushObject(CacheHelper.MachineCache, cachekey, JsonSerializer.SerializeToString(cache));

                return cache.socketip + ":" + cache.socketport;
            }
            else//轨迹服务器不存在
            {
                throw new Exception("获取农机服务器失败！");
            }
        }
        #endregion

        #region 轨迹数据处理
        private static bool isPosDicUse = false;
        private static Dictionary<int, AgriProject.Logic.GeocodingDTO> geoDic = new Dictionary<int, AgriProject.Logic.GeocodingDTO>();
        private static string bdak = "YOUR_BAIDU_AK";
        private static string geocoderUrl = string.IsNullOrEmpty(Config.GetAppSetting("GeocoderUrl")) ? "http://api.map.baidu.com/geocoder/v2/" : Config.GetAppSetting("GeocoderUrl");

        public static bool PushPosition(TrajectoryDTO trajectory)
        {
            try
            {
                //保存位置信息
                var pointid = SavePosition(trajectory);
                if (pointid <= 0)
                {
                    LogService.Instance.Exception(new Exception("位置数据保存失败|" + JsonSerializer.SerializeToString(trajectory)), "");
                    return false;
                }

                //geo
                if (!isPosDicUse)
                {
                    var id = trajectory.machineid.Value;
                    lock (geoDic)
                    {
                        geoDic[id] = new GeocodingDTO { machineid = id, w84point = trajectory.curpoint, pointid = pointid, terminalid = trajectory.terminalid, time = trajectory.crttime };
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                LogService.Instance.Exception(new Exception(e.Message + "|" + JsonSerializer.SerializeToString(trajectory)), "");
                return false;
            }
        }

        public static void ProcessPosition()
        {
            int maxcount = 20;
            isPosDicUse = true;
            Dictionary<int, GeocodingDTO> snapshot = null;
            lock (geoDic)
            {
                var json = JsonSerializer.SerializeToString(geoDic);
                snapshot = JsonSerializer.DeserializeFromString<Dictionary<int, GeocodingDTO>>(json);
            }
            isPosDicUse = false;
            var count = snapshot.Count < maxcount ? 1 : snapshot.Count % maxcount == 0 ? snapshot.Count / maxcount : snapshot.Count / maxcount + 1;

            for (int i = 0; i < count; i++)
            {
                var list = snapshot.Skip(i * maxcount).Take(maxcount);
                SaveMachinePoint(list.Select(s => s.Value).ToList());
            }
        }
        #region 修复machine表轨迹

        public static void RepairMachinePos()
        {
            var sql = "select id,terminalid,lastpointid from T_Machines where dbserverid is not null order by id";
            int maxcount = 20;
            var query = new TableQuery { offset=0, limit=maxcount};
            var table = DBFactory.ProjectDbAccess.Query<T_Machines>(query, sql);
            var machines = table.data;
            int total = table.total.Value;

            var geolist = new List<GeocodingDTO>();
            foreach (var machine in machines)
            {
                var db = GetDBServer(machine.terminalid);
                var traj = db.QueryFirstOrDefault<TrajectoryDTO>(string.Format(_trajQuerySql, machine.id) + " order by crttime desc");
                if (traj != null && traj.id != machine.lastpointid)
                {
                    geolist.Add(new GeocodingDTO
                     {
                         pointid = traj.id.Value,
                         w84point = traj.curpoint,
                         time = traj.crttime,
                         machineid = machine.id,
                         terminalid = machine.terminalid
                     });
                }
            }

            SaveMachinePoint(geolist);

            if (total > maxcount)
            {
                int count = total / maxcount;
                if (total % maxcount > 0) count++;

                for (int i = 1; i < count; i++)
                {
                    query = new TableQuery { offset = maxcount * i, limit = maxcount };
                    table = DBFactory.ProjectDbAccess.Query<T_Machines>(query, sql);
                    geolist = new List<GeocodingDTO>();
                    foreach (var machine in table.data)
                    {
                        var db = GetDBServer(machine.terminalid);
                        var traj = db.QueryFirstOrDefault<TrajectoryDTO>(string.Format(_trajQuerySql, machine.id) + " order by crttime desc");
                        if (traj != null && traj.id != machine.lastpointid)
                        {
                            geolist.Add(new GeocodingDTO
                            {
                                pointid = traj.id.Value,
                                w84point = traj.curpoint,
                                time = traj.crttime,
                                machineid = machine.id,
                                terminalid = machine.terminalid
                            });
                        }
                    }

                    SaveMachinePoint(geolist);
                }                
            }
        }

        #endregion

        private static void SaveMachinePoint(List<GeocodingDTO> geolist)
        {
            if (geolist == null || geolist.Count == 0) return;

            var coordinates = geolist.Select(s => s.w84point);
            var locations = string.Empty;
            foreach (var coordinate in coordinates)
            {
                var item = new Point(coordinate);
                locations += item.y + "," + item.x + ";";
            }

            var url = geocoderUrl + "?coordtype=wgs84ll&batch=true&location=" + locations.TrimEnd(';') + "&output=json&pois=0&ak=" + bdak;
            var result = SendRequest(url, Encoding.UTF8);

            var addressdto = JsonSerializer.DeserializeFromString<AddressDTO>(result);
            if (addressdto.status == "0")
            {
                var sqlstr = "";
                var pres = new List<PreParam>();
                for (int i = 0; i < geolist.Count; i++)
                {
                    var geo = geolist[i];
                    sqlstr += "update T_Machines set lastpointid=@lastpointid" + i + ",lastpoint=GEOMETRYFROMTEXT(@lastpoint" + i + "),lasttime=@lasttime" + i + ",lastprov=@lastprov" + i + ",lastcity=@lastcity" + i + ",lastcounty=@lastcounty" + i + ",laststreet=@laststreet" + i + " where id='" + geo.machineid + "';";
                    pres.Add(new PreParam("lastpointid" + i, geo.pointid));
                    pres.Add(new PreParam("lastpoint" + i, geo.w84point));
                    pres.Add(new PreParam("lasttime" + i, geo.time));
                    pres.Add(new PreParam("lastprov" + i, addressdto.areas[i].province));
                    pres.Add(new PreParam("lastcity" + i, addressdto.areas[i].city));
                    pres.Add(new PreParam("lastcounty" + i, addressdto.areas[i].district));
                    pres.Add(new PreParam("laststreet" + i, addressdto.areas[i].street));
                }

                DBFactory.ProjectDbAccess.TransExcute(sqlstr, pres.ToArray());
            }
        }

        public static LoginReturnDTO Login(string terminalid)
        {
            if (DBFactory.ProjectDbAccess.Exist<T_Machines>(s => s.terminalid == terminalid))
            {
                return new LoginReturnDTO
                {
                    time = DateTime.Now,
                    terminalid = terminalid
                };
            }
            else
            {
                return null;
            }
        }

        public static void SaveDeviceInfo(T_MachineStatus dto)
        {
            DBFactory.ProjectDbAccess.Add<T_MachineStatus>(dto);
        }

        public static void SaveABLine(ABLineDTO dto)
        {
            DBFactory.ProjectDbAccess.ExecuteScalar<int>(_ablineInsertSql, new PreParam("machineid", dto.machineid),
                                                                            new PreParam("type", 0),
                                                                            new PreParam("name", dto.name),
                                                                            new PreParam("fieldname", dto.fieldname),
                                                                            new PreParam("workwidth", dto.workwidth),
                                                                            new PreParam("startpoint", dto.pointa),
                                                                            new PreParam("endpoint", dto.pointb),
                                                                            new PreParam("uploaddate", dto.time));
        }

        public static void SaveCircle(CircleLineDTO dto)
        {
            DBFactory.ProjectDbAccess.ExecuteScalar<int>(_circleInsertSql, new PreParam("machineid", dto.machineid),
                                                                            new PreParam("type", 1),
                                                                            new PreParam("name", dto.name),
                                                                            new PreParam("fieldname", dto.fieldname),
                                                                            new PreParam("workwidth", dto.workwidth),
                                                                            new PreParam("startpoint", dto.centerpoint),
                                                                            new PreParam("radius", dto.radius),
                                                                            new PreParam("uploaddate", dto.time));
        }

        public static void SaveCurve(CurveLineDTO dto)
        {
            var startpoint = string.Empty;
            if (!string.IsNullOrEmpty(dto.curveinfo))
            {
                startpoint = dto.curveinfo.Replace("MULTIPOINT(", "").TrimStart();
                startpoint = "POINT(" + startpoint.Substring(0, startpoint.IndexOf(',')) + ")";
            }
            else throw new Exception("没有曲线坐标信息！");

            DBFactory.ProjectDbAccess.ExecuteScalar<int>(_curveInsertSql, new PreParam("machineid", dto.machineid),
                                                                            new PreParam("type", 2),
                                                                            new PreParam("name", dto.name),
                                                                            new PreParam("fieldname", dto.fieldname),
                                                                            new PreParam("workwidth", dto.workwidth),
                                                                            new PreParam("startpoint", startpoint),
                                                                            new PreParam("points", dto.curveinfo),
                                                                            new PreParam("uploaddate", dto.time));
        }
        #endregion

        #region 生成和更新作业

        private static readonly decimal workMaxDis = string.IsNullOrEmpty(Config.GetAppSetting("WorkMaxDis"))
                                                     ? 0
                                                     : Convert.ToDecimal(Config.GetAppSetting("WorkMaxDis"));

        private static readonly int maxSecs = string.IsNullOrEmpty(Config.GetAppSetting("WorkMaxSecs"))
                                              ? 0
                                              : Convert.ToInt32(Config.GetAppSetting("WorkMaxSecs"));
        private static readonly TimeSpan workMaxTS = new TimeSpan(maxSecs / 3600, (maxSecs+3600) % 3600 / 60, ((maxSecs+3600) % 3600 + 60) % 60);

        public static readonly Hashtable MachineType = EnumHelper.GetDBEnum("MachieType", DBName.AgriDataConnectString)[0];

        /// <summary>
        /// 生成作业
        /// </summary>
        public static void GenerateWork(int machineid)
        {
            var machine = DBFactory.ProjectDbAccess.Get<T_Machines>(machineid);

            var db = GetDBServer(machine.terminalid);
            var trajects = db.Query<TrajectoryDTO>(string.Format(_trajQuerySql, machineid) + " where state=0 order by crttime asc").ToList();
            if (trajects.Count > 1)
            {
                var work = DBFactory.ProjectDbAccess.QueryFirstOrDefault<T_Works>("select id,orgid,machineid,worktype,starttime,endtime from T_Works where machineid='" + machineid + "' order by starttime desc");
                if (work != null)//存在生成的作业
                {
                    var lasttraject = db.QueryFirstOrDefault<TrajectoryDTO>(string.Format(_trajQuerySql, machineid) + " where workid='" + work.id + "' order by crttime desc");
                    var dis = CalculateHelper.CalDistance(new Point(trajects[0].curpoint), new Point(lasttraject.curpoint));
                    var ts = trajects[0].crttime - lasttraject.crttime;
                    if (ts > workMaxTS || dis > workMaxDis)//新作业
                        AddNewWork(db, machine, trajects);
                    else//合并作业
                        UpdateWork(db, machine, work, trajects);
                }
                else
                    AddNewWork(db, machine, trajects);
            }
        }

        private static void AddNewWork(IDbAccess db, T_Machines machine, List<TrajectoryDTO> trajects)
        {
            var grouplist = new List<List<TrajectoryDTO>>();
            var subtrajects = new List<TrajectoryDTO>();
            subtrajects.Add(trajects[0]);
            for (int i = 1; i < trajects.Count; i++)
            {
                var nowtag = trajects[i];
                var fortag = trajects[i - 1];
                var ts = nowtag.crttime - fortag.crttime;
                if (ts > workMaxTS)//时间间隔超过最大值，不在同一个作业内
                {
                    if (subtrajects.Count > 0) grouplist.Add(subtrajects);
                    subtrajects = new List<TrajectoryDTO>();
                }
                else
                {
                    var dis = CalculateHelper.CalDistance(new Point(trajects[i].curpoint), new Point(trajects[i - 1].curpoint));
                    if (dis > workMaxDis)//距离超过最大值，不在同一个作业内 
                    {
                        if (subtrajects.Count > 0) grouplist.Add(subtrajects);
                        subtrajects = new List<TrajectoryDTO>();
                    }
                }
                subtrajects.Add(nowtag);
            }

            if (subtrajects.Count > 0)
                grouplist.Add(subtrajects);
            foreach (var trajs in grouplist)
            {
                var work = new T_Works();
                work.orgid = machine.orgid;
                work.provid = machine.provid;
                work.cityid = machine.cityid;
                work.countyid = machine.countyid;
                work.townid = machine.townid;
                work.ownplace = machine.ownplace;
                work.machineid = machine.id;
                work.machinetypetext = MachineType[machine.mtype.ToString()].ToStringEx();
                work.machinetype = machine.mtype;
                work.carno = machine.carno;
                work.ownername = machine.ownername;
                work.phoneno =machine.ownerrelation;

                work.workpoint = "POINT(0 0)";
                if (machine.mtype > 0)
                    work.worktype = machine.worktype;
                else //不知道农机类型，转分析作业
                {
                    var rfid = trajs.FirstOrDefault().rfid;
                    var worktool = DBFactory.ProjectDbAccess.QueryFirstOrDefault<T_Tools>("select id,worktype from T_Tools where rfid=@rfid", new PreParam("rfid", rfid));
                    if (worktool == null)
                        work.worktype = 1;
                    else
                        work.worktype = worktool.worktype;
                }

                work.starttime = trajs.FirstOrDefault().crttime;
                work.endtime = trajs.LastOrDefault().crttime;
                var point = new Point(trajs.FirstOrDefault().curpoint);
                var url = geocoderUrl + "?coordtype=wgs84ll&batch=false&location="
                              + point.y + "," + point.x + "&output=json&pois=0&ak=" + bdak;
                var result = SendRequest(url, Encoding.UTF8);
                var addressdto = JsonSerializer.DeserializeFromString<Hashtable>(result);
                if (addressdto["status"].ToString() == "0")
                {
                    addressdto = JsonSerializer.DeserializeFromString<Hashtable>(addressdto["result"].ToString());
                    var addressc = JsonSerializer.DeserializeFromString<AddressComponent>(addressdto["addressComponent"].ToString());
                    work.workpositon = addressc.province + addressc.city + addressc.district + addressc.street;
                }

                var workid = DBFactory.ProjectDbAccess.Add(work);
                work.id = workid;

                var upsqlstr = "update T_" + machine.id + " set workid='" + workid + "',state=1 where id in ('";
                foreach (var traj in trajs)
                {
                    upsqlstr += traj.id + "','";
                }
                upsqlstr = upsqlstr.TrimEnd('\'').TrimEnd(',') + ")";
                db.TransExcute(upsqlstr);

                //计算面积
                CalculateHelper.CalArea(db, work, machine);
            }

        }

        private static void UpdateWork(IDbAccess db, T_Machines machine, T_Works work, List<TrajectoryDTO> trajects)
        {
            var updatelist = new List<TrajectoryDTO> { trajects[0] };
            for (int i = 1; i < trajects.Count; i++)
            {
                var nowtag = trajects[i];
                var fortag = trajects[i - 1];
                var ts = nowtag.crttime - fortag.crttime;
                if (ts > workMaxTS)//时间间隔超过最大值，不在同一个作业内
                    break;

                var dis = CalculateHelper.CalDistance(new Point(trajects[i].curpoint), new Point(trajects[i - 1].curpoint));
                if (dis > workMaxDis)//距离超过最大值，不在同一个作业内 
                    break;
                updatelist.Add(nowtag);
            }

            if (updatelist.Count > 0)
            {
                var up = "update T_" + machine.id + " set workid='" + work.id + "',state=1 where id in ('";
                foreach (var traj in updatelist)
                {
                    up += traj.id + "','";
                }
                up = up.TrimEnd('\'').TrimEnd(',') + ")";
                db.TransExcute(up);
                work.endtime = updatelist.LastOrDefault().crttime;
                CalculateHelper.CalArea(db, work, machine);
                trajects.RemoveRange(0, updatelist.Count);
            }
            if (trajects.Count > 1)
            {
                AddNewWork(db, machine, trajects);
            }
        }

        #endregion
 
        #region 通用方法

        public static string SendRequest(string url, Encoding encoding)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), encoding))
                return reader.ReadToEnd();
        }

        #endregion

        #region 位置信息处理

        public static int SavePosition(TrajectoryDTO trajectory)
        {
            if (trajectory.terminalid == null) throw new Exception("请上传终端ID！");

            trajectory.machineid = DBFactory.ProjectDbAccess.Get<T_Machines>(s => s.terminalid == trajectory.terminalid).id;
            var db = GetDBServer(trajectory.terminalid);
            return db.ExecuteScalar<int>(string.Format(_trajInsertSql, trajectory.machineid, trajectory.machineid),
                                                          new PreParam("crttime", trajectory.crttime),
                                                          new PreParam("curpoint", trajectory.curpoint),
                                                          new PreParam("height", trajectory.height),
                                                          new PreParam("direction", trajectory.direction),
                                                          new PreParam("speed", trajectory.speed),
                                                          new PreParam("rspeed", trajectory.rspeed),
                                                          new PreParam("rspeedext", trajectory.rspeedext),
                                                          new PreParam("simulation", trajectory.simulation),
                                                          new PreParam("switchsize", trajectory.switchsize),
                                                          new PreParam("deepth", trajectory.deepth),
                                                          new PreParam("ablineid", trajectory.ablineid),
                                                          new PreParam("ctlway", trajectory.ctlway),
                                                          new PreParam("tool", trajectory.tool),
                                                          new PreParam("rfid", trajectory.rfid),
                                                          new PreParam("workflag", trajectory.workflag));
        }

        public static bool PushPositionFromApp(TrajectoryDTO trajectory)
        {
            try
            {
                //保存位置信息
                var pointid = SavePositionFromApp(trajectory);
                if (pointid <= 0)
                {
                    LogService.Instance.Exception(new Exception("位置数据保存失败|" + JsonSerializer.SerializeToString(trajectory)), "");
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                LogService.Instance.Exception(new Exception(e.Message + "|" + JsonSerializer.SerializeToString(trajectory)), "");
                return false;
            }
        }

        private static int SavePositionFromApp(TrajectoryDTO trajectory)
        {
            if (trajectory.machineid == null) throw new Exception("请上传农机ID！");

            var db = GetDBServer(trajectory.machineid.Value);
            return db.ExecuteScalar<int>(string.Format(_trajInsertFromAppSql, trajectory.machineid),
                                                          new PreParam("crttime", trajectory.crttime),
                                                          new PreParam("curpoint", trajectory.curpoint),
                                                          new PreParam("bdpoint", trajectory.bdpoint),
                                                          new PreParam("workflag", trajectory.workflag));
        }

        public static TrajectoryDTO GetPosition(int machineid, int id)
        {
            var db = GetDBServer(machineid);
            return db.QueryFirstOrDefault<TrajectoryDTO>(string.Format(_trajGetSql, machineid), new PreParam("id", id));
        }

        public static TrajectoryDTO GetLastPosition(int machineid)
        {
            var db = GetDBServer(machineid);
            return db.QueryFirstOrDefault<TrajectoryDTO>(string.Format(_trajQuerySql, machineid) + " order by id desc");
        }

        public static TableResult<TrajectoryDTO> QueryTrajectTable(TableQuery query, int machineid)
        {
            var db = GetDBServer(machineid);

            return db.Query<TrajectoryDTO>(query, string.Format(_trajQuerySql, machineid));
        }

        public static IEnumerable<TrajectoryDTO> QueryTrajectsByTime(int machineid, DateTime start, DateTime end)
        {
            var db = GetDBServer(machineid);
            return db.Query<TrajectoryDTO>(string.Format(_trajQuerySql, machineid) + " where crttime>=@starttime and crttime<=@endtime", new PreParam("starttime", start), new PreParam("endtime", end));
        }

        public static IEnumerable<TrajectoryDTO> QueryTrajectsByWork(int machineid, int workid)
        {
            var db = GetDBServer(machineid);
            return db.Query<TrajectoryDTO>(string.Format(_trajQuerySql, machineid) + " where workid=@workid", new PreParam("workid", workid));
        }

        public static IEnumerable<BaseModel<int>> GetAllWorkMachines()
        {
            return DBFactory.ProjectDbAccess.Query<BaseModel<int>>("select id from T_Machines where dbserverid is not null");
        }
        #endregion

        #region SQL语句

        private static readonly string _ablineInsertSql = "insert into T_StaticLine(machineid,type,name,fieldname,workwidth,startpoint,endpoint,uploaddate) values(@machineid,@type,@name,@fieldname,@workwidth,GEOMETRYFROMTEXT(@startpoint),GEOMETRYFROMTEXT(@endpoint),@uploaddate);SELECT LAST_INSERT_ID()";
        private static readonly string _circleInsertSql = "insert into T_StaticLine(machineid,type,name,fieldname,workwidth,startpoint,radius,uploaddate) values(@machineid,@type,@name,@fieldname,@workwidth,GEOMETRYFROMTEXT(@startpoint),@radius,@uploaddate);SELECT LAST_INSERT_ID()";
        private static readonly string _curveInsertSql = "insert into T_StaticLine(machineid,type,name,fieldname,workwidth,startpoint,points,uploaddate) values(@machineid,@type,@name,@fieldname,@workwidth,GEOMETRYFROMTEXT(@startpoint),GEOMETRYFROMTEXT(@points),@uploaddate);SELECT LAST_INSERT_ID()";

        public static readonly string _trajQuerySql = "select id,{0} machineid,workid,crttime,ASTEXT(curpoint) curpoint,ASTEXT(bdpoint) bdpoint,height,direction,speed,rspeed,rspeedext,simulation,switchsize,deepth,ablineid,ctlway,tool,rfid,workflag,state  from T_{0} ";
        private static readonly string _trajInsertSql = "insert into T_{0}(crttime,curpoint,height,direction,speed,rspeed,rspeedext,simulation,switchsize,deepth,ablineid,ctlway,tool,rfid,workflag) values(@crttime,GEOMETRYFROMTEXT(@curpoint),@height,@direction,@speed,@rspeed,@rspeedext,@simulation,@switchsize,@deepth,@ablineid,@ctlway,@tool,@rfid,@workflag);SELECT LAST_INSERT_ID()";
        private static readonly string _trajGetSql = "select id,{0} machineid,workid,crttime,ASTEXT(curpoint) curpoint,ASTEXT(bdpoint) bdpoint,height,direction,speed,rspeed,rspeedext,simulation,switchsize,deepth,ablineid,ctlway,tool,rfid,workflag,state  from T_{0} where id=@id";

        private static readonly string _trajInsertFromAppSql = "insert into T_{0}(crttime,curpoint,bdpoint,workflag) values(@crttime,GEOMETRYFROMTEXT(@curpoint),GEOMETRYFROMTEXT(@bdpoint),@workflag);SELECT LAST_INSERT_ID()";
        #endregion

    }
}
