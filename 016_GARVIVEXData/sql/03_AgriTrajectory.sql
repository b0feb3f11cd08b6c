-- Trajectory database (T_MachineDBServer.ctnstring points here). It holds one track table per machine,
-- T_{machineid}, created by TrajectoryHelper with its own CREATE TABLE statement.
DROP DATABASE IF EXISTS AgriTrajectory;
CREATE DATABASE AgriTrajectory DEFAULT CHARACTER SET utf8;
