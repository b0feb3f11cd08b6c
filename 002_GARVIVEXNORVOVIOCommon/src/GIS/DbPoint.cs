/*
 * Creates DB_POINT with a required index and layer name, an optional POINT_ID, and an _id key that
 * SQLite assigns when none is given.
 */
using System;
using System.Data.SQLite;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DbPoint
    {
        private string TABLENAME = "DB_POINT";

        public void CreateTable(SQLiteConnection con)
        {
            String strSql = "CREATE TABLE " + TABLENAME + " (_id INTEGER PRIMARY KEY,GIS_INDEX INTEGER NOT NULL,GIS_LAYER TEXT NOT NULL,POINT_ID INTEGER);";
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, con))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
