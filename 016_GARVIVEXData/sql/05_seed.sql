-- Seed rows a first start needs. Administrator: admin / 123456
-- (passwords = upper-case hex SHA1 of sysname+password, as AuthHelper.CheckUser computes it; put its id 1 into appSettings SupAdmins).
USE AgriAdmin;

INSERT INTO T_Users(id,sysname,username,passwords,sex,isappuser,accounttype,ispayment,crttime,modtime)
VALUES (1,'admin','系统管理员','CD5EA73CD58F827FA78EEF7197B8EE606C99B2E6',1,0,1,0,NOW(),NOW());

-- Region/organisation tree: type by depth Home(1) City(2) County(3) Town(4); cooperatives are 'Cooper'.
INSERT INTO T_Orgs(id,parentid,fullid,type,text,sortindex,centerpoint,platname,boundary,inheritparent,coopcount) VALUES
(1,0,'1.','Home','河北省',1,GEOMFROMTEXT('POINT(114.52 38.05)'),'农机作业监管平台',GEOMFROMTEXT('POLYGON((113.5 36.0,119.8 36.0,119.8 42.6,113.5 42.6,113.5 36.0))'),0,1),
(2,1,'1.2.','City','石家庄市',2,GEOMFROMTEXT('POINT(114.51 38.04)'),NULL,GEOMFROMTEXT('POLYGON((113.5 37.4,115.5 37.4,115.5 38.8,113.5 38.8,113.5 37.4))'),0,1),
(3,2,'1.2.3.','County','藁城区',3,GEOMFROMTEXT('POINT(114.85 38.02)'),NULL,GEOMFROMTEXT('POLYGON((114.65 37.85,115.05 37.85,115.05 38.2,114.65 38.2,114.65 37.85))'),0,1),
(4,3,'1.2.3.4.','Town','廉州镇',4,GEOMFROMTEXT('POINT(114.84 38.03)'),NULL,GEOMFROMTEXT('POLYGON((114.78 37.98,114.9 37.98,114.9 38.08,114.78 38.08,114.78 37.98))'),0,1),
(5,4,'1.2.3.4.5.','Cooper','示范农机合作社',5,GEOMFROMTEXT('POINT(114.83 38.02)'),NULL,NULL,0,0);
INSERT INTO E_Org_Cooperative(id,usercounts) VALUES (5,0);
INSERT INTO R_User_Org(userid,orgid) VALUES (1,1);

-- Menu entries (type by depth System/Module/Page; entrytype 1 = menu entry). AgriWeb runs at /, CommonWeb at /CommonWeb.
INSERT INTO T_Entrys(id,parentid,fullid,type,text,sortindex,url,entrytype) VALUES
(1,0,'1.','System','系统管理',1,'','1'),
(2,1,'1.2.','Module','组织机构',2,'','1'),
(3,2,'1.2.3.','Page','区域组织',3,'/CommonWeb/OrgAuth/Edit','1'),
(4,2,'1.2.4.','Page','组织用户',4,'/CommonWeb/OrgAuth/OrgUserEdit','1'),
(5,1,'1.5.','Module','用户权限',5,'','1'),
(6,5,'1.5.6.','Page','用户管理',6,'/CommonWeb/User/Edit','1'),
(7,5,'1.5.7.','Page','权限设置',7,'/CommonWeb/AuthSet/OrgSet','1'),
(8,5,'1.5.8.','Page','菜单管理',8,'/CommonWeb/Entry/Edit','1'),
(9,5,'1.5.9.','Page','缴费管理',9,'/CommonWeb/Payment/Edit','1'),
(10,1,'1.10.','Module','信息发布',10,'','1'),
(11,10,'1.10.11.','Page','通知发布',11,'/CommonWeb/Info/Pub','1'),
(12,10,'1.10.12.','Page','通知接收',12,'/CommonWeb/Info/Receive','1'),
(13,10,'1.10.13.','Page','APP资讯',13,'/CommonWeb/APPInfo/InfoPub','1'),
(14,10,'1.10.14.','Page','Office模板',14,'/CommonWeb/OfficeModel/List','1'),
(20,0,'20.','System','农机作业监管',20,'','1'),
(21,20,'20.21.','Module','调度监控',21,'','1'),
(22,21,'20.21.22.','Page','调度地图',22,'/MainInfo/Main/Index','1'),
(23,21,'20.21.23.','Page','终端定位',23,'/MainInfo/Main/SavePoint','1'),
(24,21,'20.21.24.','Page','区域边界',24,'/MainInfo/Main/SaveBoundary','1'),
(25,20,'20.25.','Module','基础信息',25,'','1'),
(26,25,'20.25.26.','Page','农机信息',26,'/BaseInfo/Machines/List','1'),
(27,25,'20.25.27.','Page','机主信息',27,'/BaseInfo/Owners/List','1'),
(28,25,'20.25.28.','Page','农具信息',28,'/BaseInfo/Tools/List','1'),
(29,25,'20.25.29.','Page','作业费用',29,'/BaseInfo/WorkFee/List','1'),
(30,25,'20.25.30.','Page','导航线',30,'/BaseInfo/StaticLine/List','1'),
(31,20,'20.31.','Module','合作社',31,'','1'),
(32,31,'20.31.32.','Page','合作社管理',32,'/CoopOrg/Manage/List','1'),
(33,31,'20.31.33.','Page','合作社统计',33,'/CoopOrg/Statis/List','1'),
(34,20,'20.34.','Module','深松作业',34,'','1'),
(35,34,'20.34.35.','Page','作业地图',35,'/Work/Main/Index/1','1'),
(36,34,'20.34.36.','Page','作业历史',36,'/Work/History/Index/1','1'),
(37,34,'20.34.37.','Page','作业审核',37,'/Work/Audit/Index/1','1'),
(38,34,'20.34.38.','Page','作业标准',38,'/Work/Policys/Index/1','1'),
(39,34,'20.34.39.','Page','作业任务',39,'/Work/Tasks/Index/1','1'),
(40,34,'20.34.40.','Page','作业报警',40,'/Work/Alarm/Index/1','1');

-- Sequences, under the names the code spells.
INSERT INTO T_Sequence(sequence_name,value,discrip) VALUES
('orgauth_sequece',100,'T_Orgs.id'),
('entry_sequece',100,'T_Entrys.id');

-- Enums: WorkType (keys are the {type} of the Work pages), MachieType, and the Excel columns worktype/mtype/hasnav/type.
INSERT INTO T_Enums(enumname,text,value,sortindex,discription,isview) VALUES
('WorkType','深松',1,1,'作业类型',1),
('WorkType','深翻',2,2,'作业类型',1),
('WorkType','秸秆还田',3,3,'作业类型',1),
('WorkType','免耕播种',4,4,'作业类型',1),
('MachieType','拖拉机',1,1,'农机类型',1),
('MachieType','联合收割机',2,2,'农机类型',1),
('MachieType','植保机械',3,3,'农机类型',1),
('worktype','深松',1,1,'作业类型',1),
('worktype','深翻',2,2,'作业类型',1),
('worktype','秸秆还田',3,3,'作业类型',1),
('worktype','免耕播种',4,4,'作业类型',1),
('mtype','拖拉机',1,1,'农机类型',1),
('mtype','联合收割机',2,2,'农机类型',1),
('mtype','植保机械',3,3,'农机类型',1),
('hasnav','无',0,1,'有无导航',1),
('hasnav','有',1,2,'有无导航',1),
('type','AB线',0,1,'导航线类型',1),
('type','圆',1,2,'导航线类型',1),
('type','曲线',2,3,'导航线类型',1);

USE AgriProject;

-- One trajectory database on this machine, one terminal socket server.
INSERT INTO T_MachineDBServer(name,dbname,ctnstring,machinecount) VALUES
('轨迹库1','AgriTrajectory','Server=127.0.0.1;Port=3306;Database=AgriTrajectory;User ID=agri;Password=agri;CharSet=utf8',0);
INSERT INTO T_TrajectoryServer(serverip,serverport) VALUES ('127.0.0.1',9000);

-- Default quality policy of subsoiling for the province: depth greater than 25.
INSERT INTO T_Policys(worktype,paramname,conditions,paramvalue,orgid,crttime,crtuserid) VALUES
(1,'DeepthName','Great',25,1,NOW(),1);

USE AgriFileStore;

INSERT INTO T_FileServers(name,host,port,rootfolder,remark) VALUES ('本机','127.0.0.1',0,'App_Data/FileStore','files on this machine');
INSERT INTO T_RootFolders(name,path,filecount,sortindex) VALUES ('files','files',0,1);
