/*
 * Defines the GNSS_POINT table in a SQLite database and reads track points back from it as
 * GnssInfo objects. Both methods work on a connection the caller supplies and keeps open.
 * CreateTable issues the CREATE statement, and GetTrackDataById selects one track's rows in _id
 * order. Properties lists each column name with its SQLite type, in the same order as the CREATE
 * statement.
 */
using GARVIVEX.Common;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Garvivex.Gis;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GnssPoint
    {
        /// <summary>
        /// Table name shared by CreateTable and GetTrackDataById.
        /// </summary>
        private string TABLENAME = "GNSS_POINT";
        /// <summary>
        /// Maps column name to SQLite type. It is kept in step with the CREATE statement by hand,
        /// so a new column has to be added in both places.
        /// </summary>
        private Dictionary<string, string> Properties = new Dictionary<string, string>();

        public GnssPoint()
        {
            Properties.Add("_id","INTEGER");
            Properties.Add("LATITUDE", "REAL");
            Properties.Add("LONGITUDE", "REAL");
            Properties.Add("ALTITUDE", "REAL");
            Properties.Add("EAST", "REAL");
            Properties.Add("NORTH", "REAL");
            Properties.Add("HEIGHT", "REAL");
            Properties.Add("H_DOP", "REAL");
            Properties.Add("V_DOP", "REAL");
            Properties.Add("H_RMS", "REAL");
            Properties.Add("V_RMS", "REAL");
            Properties.Add("COURSE", "REAL");
            Properties.Add("SPEED", "REAL");
            Properties.Add("POS_TYPE", "INTEGER");
            Properties.Add("STA_USE_COUNT", "INTEGER");
            Properties.Add("STA_COUNT", "INTEGER");
            Properties.Add("TIME", "TEXT");
            Properties.Add("LINE_ID", "INTEGER");
            Properties.Add("POLYGON_ID", "INTEGER");
            Properties.Add("TRACK_ID", "INTEGER");
        }

        /// <summary>
        /// Every column is NOT NULL except LINE_ID, POLYGON_ID and TRACK_ID, so a point may belong
        /// to no line, polygon or track; _id is the INTEGER PRIMARY KEY. The statement has no IF
        /// NOT EXISTS, so SQLite raises an error when the table already exists.
        /// </summary>
        public void CreateTable(SQLiteConnection con)
        {
            string sqlcmd = "CREATE TABLE " + TABLENAME + "(_id INTEGER PRIMARY KEY," + "LATITUDE REAL NOT NULL,LONGITUDE REAL NOT NULL,ALTITUDE REAL NOT NULL,EAST REAL NOT NULL,NORTH REAL NOT NULL,HEIGHT REAL NOT NULL," + "H_DOP REAL NOT NULL,V_DOP REAL NOT NULL,H_RMS REAL NOT NULL,V_RMS REAL NOT NULL,COURSE REAL NOT NULL,SPEED REAL NOT NULL,POS_TYPE INTEGER NOT NULL," + "STA_USE_COUNT INTEGER NOT NULL,STA_COUNT INTEGER NOT NULL,TIME TEXT NOT NULL,LINE_ID INTEGER,POLYGON_ID INTEGER,TRACK_ID INTEGER);";
            using (SQLiteCommand cmd = new SQLiteCommand(sqlcmd, con))
                cmd.ExecuteNonQuery();
        }

        public void DropTable(SQLiteConnection con)
        {
        }

        public void Insert(SQLiteConnection con, GnssInfo point)
        {
        }

        public void Delete(SQLiteConnection con, int id)
        {
        }

        /// <summary>
        /// Index is the 1-based position in the result, not the _id: rows with _id 7, 9 and 12 for
        /// the track come back with Index 1, 2 and 3. No matching rows gives an empty list. Each
        /// value is read as text and converted with Convert. LINE_ID, POLYGON_ID and TRACK_ID are
        /// not copied into GnssInfo.
        /// </summary>
        public List<GnssInfo> GetTrackDataById(SQLiteConnection con, int id)
        {
            List<GnssInfo> trackData = new List<GnssInfo>();

            int index = 1;
            string sqlcmd = "SELECT * FROM " + TABLENAME + " WHERE TRACK_ID=" + id + " ORDER BY _id;";
            using (SQLiteCommand cmd = new SQLiteCommand(sqlcmd, con))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            while (reader.Read())
            {
                GnssInfo info = new GnssInfo();
                info.Index = index;
                info.Latitude = Convert.ToDouble(reader["LATITUDE"].ToString());
                info.Longitude = Convert.ToDouble(reader["LONGITUDE"].ToString());
                info.Altitude = Convert.ToDouble(reader["ALTITUDE"].ToString());
                info.East = Convert.ToDouble(reader["EAST"].ToString());
                info.North= Convert.ToDouble(reader["NORTH"].ToString());
                info.Height= Convert.ToDouble(reader["HEIGHT"].ToString());
                info.HDop = Convert.ToDouble(reader["H_DOP"].ToString());
                info.VDop = Convert.ToDouble(reader["V_DOP"].ToString());
                info.HRMS = Convert.ToDouble(reader["H_RMS"].ToString());
                info.VRMS = Convert.ToDouble(reader["V_RMS"].ToString());
                info.Course = Convert.ToDouble(reader["COURSE"].ToString());
                info.Speed = Convert.ToDouble(reader["SPEED"].ToString());
                info.PosType = Convert.ToInt32(reader["POS_TYPE"].ToString());
                info.StaUseCount = Convert.ToInt32(reader["STA_USE_COUNT"].ToString());
                info.StaCount = Convert.ToInt32(reader["STA_COUNT"].ToString());
                info.Time = reader["TIME"].ToString();
                trackData.Add(info);

                index++;
            }
            return trackData;
        }

        
    }
}
