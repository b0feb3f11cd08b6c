/*
 * Defines the DB_TRACK table of track ids and names and reads it through a connection the caller
 * has already opened. This class never opens or closes a connection itself, so the caller controls
 * the connection's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DbTrack
    {
        private string TABLENAME = "DB_TRACK";
        private Dictionary<string, string> Properties = new Dictionary<string, string>();
        public DbTrack()
        {
            Properties.Add("_id", "INTEGER");
            Properties.Add("NAME", "TEXT");
        }
        public void CreateTable(SQLiteConnection con)
        {
            // NAME is required but not unique, so two tracks may share a name.
            String strSql = "CREATE TABLE " + TABLENAME + "(_id INTEGER PRIMARY KEY,NAME TEXT NOT NULL);";
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, con))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public void DropTable(SQLiteConnection con)
        {

        }

        public void Insert(SQLiteConnection con, string trackName)
        {

        }

        public void Delete(SQLiteConnection con, string trackName)
        {

        }
        /// <summary>
        /// The name is bound as a parameter, so quotes in a track name need no escaping. Only the
        /// first returned row is read, so with duplicate names the first one wins. With no match,
        /// reading "_id" throws.
        /// </summary>
        public int GetTrackId(SQLiteConnection con, string trackName)
        {
            int trackId = 0;
            String strSql = "SELECT * FROM " + TABLENAME+ " WHERE NAME=@name;";
            using (var cmd = new SQLiteCommand(strSql, con))
            {
                cmd.Parameters.AddWithValue("@name", trackName);
                using (var reader = cmd.ExecuteReader())
                {
                    reader.Read();
                    trackId =Convert.ToInt32(reader["_id"]);
                }
            }
            return trackId ;
        }
        /// <summary>
        /// Returns the NAME of every row, or an empty list for an empty table. There is no ORDER
        /// BY, so the order is whatever SQLite yields.
        /// </summary>
        public List<string> GetTrackNames(SQLiteConnection con)
        {
            List<string> nameList = new List<string>();
            String strSql = "SELECT * FROM "+ TABLENAME + ";";
            using (var cmd = new SQLiteCommand(strSql, con))
            using (var reader = cmd.ExecuteReader())
            {
                while(reader.Read())
                {
                    nameList.Add(reader["NAME"].ToString());
                }
            }
            return nameList;
        }
    }
}
