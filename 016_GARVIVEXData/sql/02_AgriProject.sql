-- AgriProject: machines, implements, owners, works, tasks, policies, fees, navigation lines, servers, alarms.
-- MySQL-5 dialect (runs on MariaDB 10.11). Geometry columns hold WKT through GEOMFROMTEXT / ASTEXT.
DROP DATABASE IF EXISTS AgriProject;
CREATE DATABASE AgriProject DEFAULT CHARACTER SET utf8;
USE AgriProject;

CREATE TABLE `T_Machines` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `mtype` smallint(6) DEFAULT NULL,
  `terminalid` varchar(50) DEFAULT NULL,
  `carno` varchar(50) DEFAULT NULL,
  `carbrand` varchar(100) DEFAULT NULL,
  `horsepower` varchar(50) DEFAULT NULL,
  `model` varchar(100) DEFAULT NULL,
  `engineid` varchar(100) DEFAULT NULL,
  `ownerid` int(11) DEFAULT NULL,
  `ownername` varchar(50) DEFAULT NULL,
  `ownerrelation` varchar(100) DEFAULT NULL,
  `buydate` datetime DEFAULT NULL,
  `orgid` int(11) DEFAULT NULL,
  `provid` int(11) DEFAULT NULL,
  `cityid` int(11) DEFAULT NULL,
  `countyid` int(11) DEFAULT NULL,
  `townid` int(11) DEFAULT NULL,
  `ownplace` varchar(200) DEFAULT NULL,
  `hasnav` smallint(6) DEFAULT NULL,
  `workwidth` decimal(10,2) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `source` smallint(6) DEFAULT NULL,
  `dbserverid` int(11) DEFAULT NULL,
  `trajserverid` int(11) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  `lastpointid` int(11) DEFAULT NULL,
  `lastpoint` point DEFAULT NULL,
  `lasttime` datetime DEFAULT NULL,
  `lastprov` varchar(50) DEFAULT NULL,
  `lastcity` varchar(50) DEFAULT NULL,
  `lastcounty` varchar(50) DEFAULT NULL,
  `laststreet` varchar(100) DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `ix_machines_terminalid` (`terminalid`),
  KEY `ix_machines_orgid` (`orgid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Works` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `orgid` int(11) DEFAULT NULL,
  `provid` int(11) DEFAULT NULL,
  `cityid` int(11) DEFAULT NULL,
  `countyid` int(11) DEFAULT NULL,
  `townid` int(11) DEFAULT NULL,
  `ownplace` varchar(200) DEFAULT NULL,
  `machineid` int(11) DEFAULT NULL,
  `machinetypetext` varchar(50) DEFAULT NULL,
  `machinetype` smallint(6) DEFAULT NULL,
  `carno` varchar(50) DEFAULT NULL,
  `phoneno` varchar(30) DEFAULT NULL,
  `ownername` varchar(50) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  `starttime` datetime DEFAULT NULL,
  `endtime` datetime DEFAULT NULL,
  `workpositon` varchar(200) DEFAULT NULL,
  `workarea` decimal(12,2) DEFAULT NULL,
  `qualifiedarea` decimal(12,2) DEFAULT NULL,
  `qualifiedscale` decimal(8,2) DEFAULT NULL,
  `workhour` decimal(10,2) DEFAULT NULL,
  `subsidy` decimal(12,2) DEFAULT NULL,
  `workfee` decimal(12,2) DEFAULT NULL,
  `sumfee` decimal(12,2) DEFAULT NULL,
  `workpoint` point DEFAULT NULL,
  `workpolygon` geometry DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `policyvalue` varchar(100) DEFAULT NULL,
  `iscompliance` smallint(6) DEFAULT NULL,
  `ispassed` smallint(6) DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `ix_works_machineid` (`machineid`),
  KEY `ix_works_worktype` (`worktype`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Tasks` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `curorgid` int(11) DEFAULT NULL,
  `orgid` int(11) DEFAULT NULL,
  `orgname` varchar(100) DEFAULT NULL,
  `areas` decimal(12,2) DEFAULT NULL,
  `starttime` datetime DEFAULT NULL,
  `endtime` datetime DEFAULT NULL,
  `isenabled` smallint(6) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Tools` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `rfid` varchar(50) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  `toolbrand` varchar(100) DEFAULT NULL,
  `toolwidth` decimal(10,2) DEFAULT NULL,
  `ownerid` int(11) DEFAULT NULL,
  `ownername` varchar(50) DEFAULT NULL,
  `ownerrelation` varchar(100) DEFAULT NULL,
  `orgid` int(11) DEFAULT NULL,
  `buydate` datetime DEFAULT NULL,
  `qamoni` smallint(6) DEFAULT NULL,
  `speedmoni` smallint(6) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_WorkFee` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `orgid` int(11) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  `tag` varchar(100) DEFAULT NULL,
  `subsidy` decimal(12,2) DEFAULT NULL,
  `workfee` decimal(12,2) DEFAULT NULL,
  `workvalue` decimal(12,2) DEFAULT NULL,
  `subusedate` datetime DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- paramname = a PolicyParam name, conditions = a Conditon name
CREATE TABLE `T_Policys` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `worktype` smallint(6) DEFAULT NULL,
  `paramname` varchar(50) DEFAULT NULL,
  `conditions` varchar(50) DEFAULT NULL,
  `paramvalue` decimal(10,2) DEFAULT NULL,
  `orgid` int(11) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- type 0 AB line (startpoint, endpoint), 1 circle (startpoint = centre, radius), 2 curve (points MULTIPOINT)
CREATE TABLE `T_StaticLine` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `machineid` int(11) DEFAULT NULL,
  `type` smallint(6) DEFAULT NULL,
  `name` varchar(100) DEFAULT NULL,
  `fieldname` varchar(100) DEFAULT NULL,
  `workwidth` decimal(10,2) DEFAULT NULL,
  `startpoint` point DEFAULT NULL,
  `endpoint` point DEFAULT NULL,
  `points` geometry DEFAULT NULL,
  `radius` decimal(12,2) DEFAULT NULL,
  `uploaddate` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_MachineStatus` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `terminalid` varchar(50) DEFAULT NULL,
  `machineinfo` text,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_MachineOwner` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `name` varchar(50) DEFAULT NULL,
  `relation` varchar(100) DEFAULT NULL,
  `homeaddress` varchar(200) DEFAULT NULL,
  `orgid` int(11) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- ctnstring: connection string of a trajectory database (tables T_{machineid})
CREATE TABLE `T_MachineDBServer` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `name` varchar(100) DEFAULT NULL,
  `dbname` varchar(100) DEFAULT NULL,
  `ctnstring` varchar(500) DEFAULT NULL,
  `machinecount` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_TrajectoryServer` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `serverip` varchar(50) DEFAULT NULL,
  `serverport` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_ConfigModify` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `machineid` int(11) DEFAULT NULL,
  `oldtermiid` varchar(50) DEFAULT NULL,
  `newtermiid` varchar(50) DEFAULT NULL,
  `ip` varchar(50) DEFAULT NULL,
  `port` int(11) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `state` smallint(6) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_Work_Alarms` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `workid` int(11) DEFAULT NULL,
  `alarmline` linestring DEFAULT NULL,
  `discription` varchar(300) DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `ix_alarms_workid` (`workid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_PhoneWorks` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `machineid` int(11) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  `worktool` smallint(6) DEFAULT NULL,
  `starttime` datetime DEFAULT NULL,
  `endtime` datetime DEFAULT NULL,
  `workaddress` varchar(200) DEFAULT NULL,
  `workpoint` point DEFAULT NULL,
  `workarea` decimal(12,2) DEFAULT NULL,
  `workfee` decimal(12,2) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_PublishedWorks` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `fieldname` varchar(100) DEFAULT NULL,
  `position` varchar(200) DEFAULT NULL,
  `phoneno` varchar(30) DEFAULT NULL,
  `workarea` decimal(12,2) DEFAULT NULL,
  `worktype` smallint(6) DEFAULT NULL,
  `worktime` datetime DEFAULT NULL,
  `workfee` decimal(12,2) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuser` varchar(50) DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `province` varchar(50) DEFAULT NULL,
  `city` varchar(50) DEFAULT NULL,
  `county` varchar(50) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;
