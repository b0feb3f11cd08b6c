-- AgriAdmin: users, organisations, menu entries, rights, enums, sequences, notices, Office templates, payments.
-- MySQL-5 dialect (runs on MariaDB 10.11). Geometry columns hold WKT through GEOMFROMTEXT / ASTEXT.
DROP DATABASE IF EXISTS AgriAdmin;
CREATE DATABASE AgriAdmin DEFAULT CHARACTER SET utf8;
USE AgriAdmin;

CREATE TABLE `T_Users` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `sysname` varchar(50) DEFAULT NULL,
  `username` varchar(50) DEFAULT NULL,
  `passwords` varchar(64) DEFAULT NULL,
  `sex` smallint(6) DEFAULT NULL,
  `nation` varchar(30) DEFAULT NULL,
  `phoneno` varchar(30) DEFAULT NULL,
  `lastlogtime` datetime DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `modtime` datetime DEFAULT NULL,
  `isappuser` smallint(6) DEFAULT NULL,
  `accounttype` smallint(6) DEFAULT NULL,
  `ispayment` smallint(6) DEFAULT NULL,
  `payvalue` decimal(12,2) DEFAULT NULL,
  `paystarttime` datetime DEFAULT NULL,
  `payendtime` datetime DEFAULT NULL,
  `relation` varchar(100) DEFAULT NULL,
  `address` varchar(200) DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `ix_users_sysname` (`sysname`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- id from the sequence orgauth_sequece; fullid = "1.2.3." (ancestors and own id, each followed by '.')
CREATE TABLE `T_Orgs` (
  `id` int(11) NOT NULL,
  `parentid` int(11) NOT NULL DEFAULT '0',
  `fullid` varchar(200) DEFAULT NULL,
  `type` varchar(30) DEFAULT NULL,
  `text` varchar(100) DEFAULT NULL,
  `sortindex` int(11) NOT NULL DEFAULT '0',
  `centerpoint` point DEFAULT NULL,
  `platname` varchar(100) DEFAULT NULL,
  `discription` text,
  `boundary` polygon DEFAULT NULL,
  `inheritparent` smallint(6) DEFAULT NULL,
  `coopcount` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `ix_orgs_parentid` (`parentid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- id from the sequence entry_sequece
CREATE TABLE `T_Entrys` (
  `id` int(11) NOT NULL,
  `parentid` int(11) NOT NULL DEFAULT '0',
  `fullid` varchar(200) DEFAULT NULL,
  `type` varchar(30) DEFAULT NULL,
  `text` varchar(100) DEFAULT NULL,
  `sortindex` int(11) NOT NULL DEFAULT '0',
  `url` varchar(300) DEFAULT NULL,
  `entrytype` varchar(10) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Operations` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `entryname` varchar(100) DEFAULT NULL,
  `name` varchar(100) DEFAULT NULL,
  `relationurl` varchar(300) DEFAULT NULL,
  `dntype` smallint(6) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Enums` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `enumname` varchar(50) DEFAULT NULL,
  `text` varchar(100) DEFAULT NULL,
  `value` smallint(6) DEFAULT NULL,
  `sortindex` int(11) DEFAULT NULL,
  `discription` varchar(200) DEFAULT NULL,
  `isview` int(11) NOT NULL DEFAULT '1',
  PRIMARY KEY (`id`),
  KEY `ix_enums_name` (`enumname`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Sequence` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `sequence_name` varchar(50) NOT NULL,
  `value` int(11) DEFAULT NULL,
  `discrip` varchar(200) DEFAULT NULL,
  PRIMARY KEY (`id`),
  UNIQUE KEY `ux_sequence_name` (`sequence_name`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_Infos` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `title` varchar(200) DEFAULT NULL,
  `content` longtext,
  `contenttext` longtext,
  `mainimage` varchar(200) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `crtuser` varchar(50) DEFAULT NULL,
  `receiveids` text,
  `receivenames` text,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_OfficeModels` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `name` varchar(100) DEFAULT NULL,
  `modelkey` varchar(100) DEFAULT NULL,
  `type` int(11) DEFAULT NULL,
  `fileid` varchar(300) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuser` varchar(50) DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `modtime` datetime DEFAULT NULL,
  `moduserid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `R_User_Org` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `userid` int(11) DEFAULT NULL,
  `orgid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`),
  KEY `ix_user_org_userid` (`userid`),
  KEY `ix_user_org_orgid` (`orgid`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `R_User_Entry` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `userid` int(11) NOT NULL,
  `entryid` int(11) NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `R_User_Opr` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `oprid` int(11) DEFAULT NULL,
  `userid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `R_Org_Entry` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `orgid` int(11) NOT NULL,
  `entryid` int(11) NOT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `R_Org_Opr` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `orgid` int(11) DEFAULT NULL,
  `oprid` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_AppInfos` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `title` varchar(200) DEFAULT NULL,
  `contenttext` longtext,
  `content` longtext,
  `mainimage` varchar(200) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `crtuser` varchar(50) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_InfoReadHistory` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `infoid` int(11) DEFAULT NULL,
  `userid` int(11) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_OfficeOprHis` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `modelid` int(11) DEFAULT NULL,
  `fileid` varchar(300) DEFAULT NULL,
  `oprtype` smallint(6) DEFAULT NULL,
  `crtuser` varchar(50) DEFAULT NULL,
  `crtuserid` int(11) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- id = the T_Orgs id of the cooperative
CREATE TABLE `E_Org_Cooperative` (
  `id` int(11) NOT NULL,
  `usercounts` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `E_PaymentHis` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `userid` int(11) DEFAULT NULL,
  `paytime` datetime DEFAULT NULL,
  `authstarttime` datetime DEFAULT NULL,
  `authendtime` datetime DEFAULT NULL,
  `paychannel` smallint(6) DEFAULT NULL,
  `payvalue` decimal(12,2) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;
