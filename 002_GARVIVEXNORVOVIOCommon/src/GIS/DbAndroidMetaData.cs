/*
 * Creates the android_metadata table with one locale column and seeds it with a single 'zh_CN'
 * row. CreateTable inserts the row only after the CREATE succeeds, so a second call fails before
 * adding a duplicate row.
 */
using System;
using System.Data.SQLite;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DbAndroidMetaData
    {
        private string TABLENAME = "android_metadata";
        public void CreateTable(SQLiteConnection con)
        {
            String strSql = "CREATE TABLE " + TABLENAME + "(locale TEXT);";
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, con))
                cmd.ExecuteNonQuery();
            Init(con);
        }

        private void Init(SQLiteConnection con)
        {
            String strSql = "INSERT INTO " + TABLENAME + " (locale) VALUES ('zh_CN');";
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, con))
                cmd.ExecuteNonQuery();
        }
    }
}
