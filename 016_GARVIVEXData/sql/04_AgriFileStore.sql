-- File store: files are registered here and kept on this machine under
-- T_FileServers.rootfolder (relative to the program directory) / T_RootFolders.path.
DROP DATABASE IF EXISTS AgriFileStore;
CREATE DATABASE AgriFileStore DEFAULT CHARACTER SET utf8;
USE AgriFileStore;

CREATE TABLE `T_Files` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `name` varchar(260) DEFAULT NULL,
  `extname` varchar(20) DEFAULT NULL,
  `filesize` bigint(20) DEFAULT NULL,
  `isdeleted` smallint(6) NOT NULL DEFAULT '0',
  `serverid` int(11) NOT NULL,
  `path` varchar(500) DEFAULT NULL,
  `guid` varchar(50) DEFAULT NULL,
  `crttime` datetime DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_FileServers` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `name` varchar(100) DEFAULT NULL,
  `host` varchar(100) DEFAULT NULL,
  `port` int(11) NOT NULL DEFAULT '0',
  `token` varchar(100) DEFAULT NULL,
  `url` varchar(300) DEFAULT NULL,
  `remark` varchar(300) DEFAULT NULL,
  `rootfolder` varchar(300) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE `T_RootFolders` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `name` varchar(100) DEFAULT NULL,
  `path` varchar(300) DEFAULT NULL,
  `filecount` int(11) DEFAULT NULL,
  `sortindex` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- operate 1 upload, 2 download
CREATE TABLE `T_FileLogs` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `fileid` int(11) DEFAULT NULL,
  `filename` varchar(260) DEFAULT NULL,
  `operate` smallint(6) DEFAULT NULL,
  `clientip` varchar(50) DEFAULT NULL,
  `oprtime` datetime DEFAULT NULL,
  `discrip` varchar(300) DEFAULT NULL,
  PRIMARY KEY (`id`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;
