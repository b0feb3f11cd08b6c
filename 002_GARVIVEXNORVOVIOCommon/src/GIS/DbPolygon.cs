/*
 * Creates DB_POLYGON, where every row needs an index number and a layer name, and _id is the
 * integer primary key that SQLite assigns.
 */
using System;
using System.Data.SQLite;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DbPolygon
    {
        private string TABLENAME = "DB_POLYGON";
        public void CreateTable(SQLiteConnection con)
        {
            String strSql = "CREATE TABLE " + TABLENAME + " (_id INTEGER PRIMARY KEY,GIS_INDEX INTEGER NOT NULL,GIS_LAYER TEXT NOT NULL);";
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, con))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }
}
