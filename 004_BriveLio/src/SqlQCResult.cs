/*
 * Manages one SQL Server connection for three result tables. It builds the connection string,
 * creates the database and tables on demand, inserts records taken from the two result objects,
 * and loads query results into a shared DataSet keyed by table name. Only CreateConnectString
 * assigns the connection string, so it must run, after SetConnectString or with Initialize's
 * defaults, before any other database call. Table names and column definitions come from the
 * SqlTable classes. Most methods open the connection when needed and close it again at the end, so
 * it is not held between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;


namespace BriveLio
{
    public class SqlQCResult
    {
        /// <summary>
        /// Connection settings read only by CreateConnectString; the trailing comments show the
        /// defaults that Initialize assigns.
        /// </summary>
        string datasource; //数据库服务器ip    = "SQLSERVER2008";
        string initialCatalog; //数据库    = "BriveLio";
        string userId; //用户    = "sa";
        string password;

        /// <summary>
        /// CreateTable indexes this array with (int)SqlTableType, so position i must hold the table
        /// whose enum value is i.
        /// </summary>
        static string[] sqltables = new string[] {SqlTableQCheckAutoCheckTable.tableName, 
                                                SqlTableQCheck.tableName, 
                                                SqlTableAutoCheck.tableName
        };

        /// <summary>
        /// Column definition text placed directly after the table name in CREATE TABLE; it uses the
        /// same order as sqltables.
        /// </summary>
        string[] tableColumns = new string[] {SqlTableQCheckAutoCheckTable.tableColumn,
                                                SqlTableQCheck.tableColumn, 
                                                SqlTableAutoCheck.tableColumn
                                                };

        /// <summary>
        /// One connection shared by every method. Its ConnectionString is set only in
        /// CreateConnectString.
        /// </summary>
        SqlConnection sqlcon = new SqlConnection();
        /// <summary>
        /// Supplies the parameter values for QCRESULT_TABLE inserts, so callers fill it before
        /// calling InsertRecordToTable.
        /// </summary>
        public SqlSoftwareResult qcheckResult = new SqlSoftwareResult();
        /// <summary>
        /// Supplies the parameter values for AUTOCHECK_TABLE inserts.
        /// </summary>
        public SqlFirmwareResult acheckResult = new SqlFirmwareResult();
        /// <summary>
        /// Holds the rows loaded by SelectFromTable and DeleteFromTable, one DataTable per table
        /// name. GetDataTable reads from it and UpdateDataTable writes its changes back.
        /// </summary>
        public DataSet dataset = new DataSet();
        public SqlSelectCondition sqlSelCond = new SqlSelectCondition(); 

        public SqlQCResult()
        {
           Initialize();
        }

        private void Initialize() //初始化成员属性默认值
        {
            datasource = "SQLSERVER2008"; //数据库服务器ip    = "SQLSERVER2008";
            initialCatalog = "BriveLio"; //数据库    = "BriveLio";
            userId = "sa"; //用户    = "sa";
            password = "<db-password>";
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles every closing bracket, so ab]c becomes
        /// [ab]]c] and cannot end the identifier early. A null name becomes [].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Only stores the values; they take effect the next time CreateConnectString runs.
        /// </summary>
        public void SetConnectString(string datasrc, string iniCatalog, string uid, string pwd)
        {
            datasource = datasrc; //数据库服务器ip    = "SQLSERVER2008";
            initialCatalog = iniCatalog; //数据库    = "BriveLio";
            userId = uid; //用户    = "sa";
            password = pwd;
        }

        /// <summary>
        /// Opens only when the connection is not already open, because Open on an open connection
        /// throws InvalidOperationException.
        /// </summary>
        public void OpenConnect() //只打开连接
        {
            if (sqlcon.State != System.Data.ConnectionState.Open)
            {
                sqlcon.Open();
            }

        }
        public void CloseConnect() //只关闭连接
        {
            if (sqlcon.State != System.Data.ConnectionState.Closed)
            {
                sqlcon.Close();
            }

        }

        public bool CreateConnectString()
        {
            // No initial catalog is named, so the connection starts in the login's default
            // database. The other methods therefore prefix their SQL with a USE of the
            // bracket-quoted catalog.
            string cnnString = string.Format("Data Source = {0}; Persist Security Info = True; User ID = {1}; Password = {2};",
                                                datasource, userId, password);
            // The name check uses the @name parameter, but CREATE DATABASE needs the name spliced
            // in as a quoted identifier because identifiers cannot be parameters.
            string createDatabaseStr = string.Format("if not exists(select 1 from master.dbo.sysdatabases where name = @name ) create database {0}",
                                                     QuoteName(initialCatalog));
            //数据库不存在时创建
            sqlcon.ConnectionString = cnnString;
            SqlCommand sqlCmd = null;
            try
            {
                if (sqlcon.State != System.Data.ConnectionState.Open)
                {
                    sqlcon.Open();
                }
                sqlCmd = new SqlCommand(createDatabaseStr, sqlcon);
                sqlCmd.Parameters.AddWithValue("@name", initialCatalog ?? "");
                sqlCmd.ExecuteNonQuery(); // create database

            }
            catch (SqlException se) //sql错误
            {
                // On a SqlException the message is shown, the command is disposed and the
                // connection closed, and false is returned. Other exception types propagate to the
                // caller.
                MessageBox.Show(se.Message);
                if (sqlCmd != null)
                {
                    sqlCmd.Dispose();
                }
                if (sqlcon.State == System.Data.ConnectionState.Open)
                {
                    sqlcon.Close();
                }
                return false;
            }
            // The success path repeats the cleanup, so the connection is closed again after the
            // database check.
            if (sqlCmd != null)
            {
                sqlCmd.Dispose();
            }
            if (sqlcon.State == System.Data.ConnectionState.Open)
            {
                sqlcon.Close();
            }
            return true;
        }

        /// <summary>
        /// With dropIfExist the table is dropped and recreated empty; otherwise an existing table
        /// is kept. For the two result tables, it then runs the statement that getAddingColumnStr
        /// builds for each column.
        /// </summary>
        public void CreateTable(bool dropIfExist, SqlTableType tableType)  
        {
            //当表不存在（第一次打开程序） 创建
            string selectTableStr = string.Format("(SELECT * FROM SYSOBJECTS WHERE ID = object_id('{0}') and OBJECTPROPERTY(id, 'IsUserTable') = 1)", sqltables[(int)tableType]);
            // DROP and CREATE reuse the same SYSOBJECTS subquery, which matches only a user table
            // of that name in the catalog chosen by USE.
            string dropTableStr = string.Format("USE {2} IF EXISTS {0} DROP TABLE {1}", selectTableStr, sqltables[(int)tableType], QuoteName(initialCatalog));
            string createTabelStr = string.Format("USE {3} IF NOT EXISTS {0} CREATE TABLE {1}{2}", selectTableStr, sqltables[(int)tableType], tableColumns[(int)tableType], QuoteName(initialCatalog));

            if (sqlcon.State == System.Data.ConnectionState.Closed) // create table
            {
                sqlcon.Open();
            }
            if (dropIfExist)
            {
                using (SqlCommand sqlCmd = new SqlCommand(dropTableStr, sqlcon))
                    sqlCmd.ExecuteNonQuery(); //IF EXISTS
            }
            using (SqlCommand sqlCmd = new SqlCommand(createTabelStr, sqlcon))
                sqlCmd.ExecuteNonQuery(); //IF NOT EXISTS

            #region 动态创建的表 不一致时 添加 列
            if (tableType == SqlTableType.QCRESULT_TABLE)
            {
                using (SqlCommand sqlCmd = new SqlCommand())
                {
                    sqlCmd.Connection = sqlcon;
                    // The loop stops at the shorter of cols and colstrs. With 5 cols and 4
                    // colstrs, only the first 4 columns are processed.
                    for (int i = 0; i < SqlTableQCheck.cols.Length && i < SqlTableQCheck.colstrs.Length; i++)
                    {

                        sqlCmd.CommandText = SqlTableQCheck.getAddingColumnStr(SqlTableQCheck.cols[i], SqlTableQCheck.colstrs[i]);
                        sqlCmd.ExecuteNonQuery();
                    }
                }
            }

            if (tableType == SqlTableType.AUTOCHECK_TABLE)
            {
                using (SqlCommand sqlCmd = new SqlCommand())
                {
                    sqlCmd.Connection = sqlcon;
                    for (int i = 0; i < SqlTableAutoCheck.cols.Length && i < SqlTableAutoCheck.colstrs.Length; i++)
                    {

                        sqlCmd.CommandText = SqlTableAutoCheck.getAddingColumnStr(SqlTableAutoCheck.cols[i], SqlTableAutoCheck.colstrs[i]);
                        sqlCmd.ExecuteNonQuery();
                    } 
                }
            }
            #endregion

            // Exceptions from the commands above reach the caller before this Close runs.
            sqlcon.Close();
        }

        /// <summary>
        /// Puts USE of the catalog in front of the table's insert statement and binds parameters
        /// built from qcheckResult or acheckResult. Any exception is shown in a message box and
        /// reported as false, and the finally block closes the connection on both paths.
        /// </summary>
        public bool InsertRecordToTable(SqlTableType tableType) //ExecuteNonQuery适合用于插入、更新、删除数据的时候
        {
            try
            {
                if (sqlcon.State == System.Data.ConnectionState.Closed)
                {
                    sqlcon.Open();
                }
                string insertStrs = string.Format("use {0} ", QuoteName(initialCatalog));
                SqlParameter[] sp = null;
                switch (tableType)
                {
                    case SqlTableType.QCRESULT_TABLE:
                        insertStrs += SqlTableQCheck.tableInsert;
                        sp = SqlTableQCheck.getSqlParameters(qcheckResult);
                        break;
                    case SqlTableType.AUTOCHECK_TABLE:
                        insertStrs += SqlTableAutoCheck.tableInsert;
                        sp = SqlTableAutoCheck.getSqlParameters(acheckResult);
                        break;
                    case SqlTableType.QCRESULT_AUTOCHECK_TABLE:
                        break;
                    default:
                        return false;
                }
                using (SqlCommand sqlCmd = new SqlCommand(insertStrs, sqlcon))
                {
                    sqlCmd.Parameters.AddRange(sp);
                    sqlCmd.ExecuteNonQuery();
                }
                sqlcon.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            finally
            {
                sqlcon.Close();
            }
            return true;
        }

        /// <summary>
        /// Builds the select text and parameters from the given condition for the chosen table. The
        /// rows are then filled into dataset under that table name.
        /// </summary>
        public void SelectFromTable(SqlTableType tableType, SqlSelectCondition sqlSelCond) //使用SELECT检索的方式  ExecuteReader适合用于select数据的时候
        {
            if (sqlcon.State == System.Data.ConnectionState.Closed)
            {
                sqlcon.Open();
            }
            string selectStrs = string.Format("use {0} ", QuoteName(initialCatalog));
            string tableName = "";
            SqlParameter[] sp = new SqlParameter[1];
            switch (tableType)
            {
                case SqlTableType.QCRESULT_AUTOCHECK_TABLE:
                    tableName = SqlTableQCheckAutoCheckTable.tableName;
                    selectStrs += SqlTableQCheckAutoCheckTable.getSelectStr(sqlSelCond);
                    sp = SqlTableQCheckAutoCheckTable.getSelectSqlParameters(sqlSelCond);
                    break;
                case SqlTableType.QCRESULT_TABLE:
                    tableName = SqlTableQCheck.tableName;
                    selectStrs += SqlTableQCheck.getSelectStr(sqlSelCond);
                    sp = SqlTableQCheck.getSelectSqlParameters(sqlSelCond);
                    break;
                case SqlTableType.AUTOCHECK_TABLE:
                    tableName = SqlTableAutoCheck.tableName;
                    selectStrs += SqlTableAutoCheck.getSelectStr(sqlSelCond);
                    sp = SqlTableAutoCheck.getSelectSqlParameters(sqlSelCond);
                    break;
                default:
                    return;
            }
            using (SqlCommand sqlCmd = new SqlCommand(selectStrs, sqlcon))
            {
                sqlCmd.Parameters.AddRange(sp);
                sqlCmd.ExecuteNonQuery();

                using (SqlDataAdapter odda = new SqlDataAdapter(sqlCmd))
                {
                    int tableIndex = 0;
                    // IndexOf returns -1 when the DataSet has no table of that name, in which case
                    // Fill creates it. An existing table is cleared first, so a repeated query
                    // replaces its rows instead of appending.
                    if ((tableIndex = dataset.Tables.IndexOf(tableName)) >= 0) //已经存在
                    {
                        dataset.Tables[tableIndex].Clear();
                    }
                    odda.Fill(dataset, tableName);//从数据库远程传回的数据在此保存
                }
            }
            sqlcon.Close();
        }

        public void DeleteFromTable(SqlTableType tableType, string colstr) //id 以参数 @id 传入 ExecuteNonQuery
        {
            if (sqlcon.State == System.Data.ConnectionState.Closed)
            {
                sqlcon.Open();
            }
            string deleStrs = string.Format("use {0} ", QuoteName(initialCatalog));
            string tableName = "";
            string sqlTxt;
            switch (tableType)
            {
                case SqlTableType.QCRESULT_AUTOCHECK_TABLE:
                    tableName = SqlTableQCheckAutoCheckTable.tableName;
                    deleStrs += SqlTableQCheckAutoCheckTable.tableDelete;
                    // The combined table has no delete here, so the connection opened above is
                    // closed before returning.
                    sqlcon.Close(); // Close 强制撤消连接。关闭连接的首选方法是调用 Close 或 Dispose
                    return;
                case SqlTableType.QCRESULT_TABLE:
                    tableName = SqlTableQCheck.tableName;
                    deleStrs += SqlTableQCheck.tableDelete;
                    break;
                case SqlTableType.AUTOCHECK_TABLE:
                    tableName = SqlTableAutoCheck.tableName;
                    deleStrs += SqlTableAutoCheck.tableDelete;
                    break;
                default:
                    return;
            }
            // {0} becomes the table name and {1} becomes the literal parameter name @id, whose
            // value is bound on the next lines.
            sqlTxt = string.Format(deleStrs, tableName, "@id");
            using (SqlCommand sqlCmd = new SqlCommand(sqlTxt, sqlcon))
            {
                sqlCmd.Parameters.AddWithValue("@id", colstr);
                sqlCmd.ExecuteNonQuery();
                using (SqlDataAdapter odda = new SqlDataAdapter(sqlCmd))
                {
                    int tableIndex = 0;
                    if ((tableIndex = dataset.Tables.IndexOf(tableName)) >= 0) //已经存在
                    {
                        dataset.Tables[tableIndex].Clear();
                    }
                    odda.Fill(dataset, tableName);
                }
            }
            sqlcon.Close();
        }

        /// <summary>
        /// Returns null for an unknown type, or when no select or delete has filled that table into
        /// dataset yet. The returned table is the one held in dataset, so edits made to it are what
        /// UpdateDataTable saves.
        /// </summary>
        public DataTable GetDataTable(SqlTableType tableType)
        {
            string tablename = "";
            switch (tableType)
            {
                case SqlTableType.QCRESULT_AUTOCHECK_TABLE:
                    tablename = SqlTableQCheckAutoCheckTable.tableName;
                    break;
                case SqlTableType.QCRESULT_TABLE:
                    tablename = SqlTableQCheck.tableName;
                    break;
                case SqlTableType.AUTOCHECK_TABLE:
                    tablename = SqlTableAutoCheck.tableName;
                    break;
                default:
                    return null;
            }
            int index = 0;
            if ((index = dataset.Tables.IndexOf(tablename)) < 0) //不存在
                return null;
            return dataset.Tables[index];
        }

        // 内存数据修改后，可通过DataSetAdapter的Update方法将修改后的数据集更新到数据库
        public void UpdateDataTable(SqlTableType tableType)
        {
            string tablename = "";

            // SELECT TOP 0 returns the schema without any rows. That is all SqlCommandBuilder
            // needs to derive the INSERT, UPDATE and DELETE commands. Update and delete commands
            // also need a primary key or unique column in the table.
            string updateAttrib = "use {2} select top 0 * from {1}"; //选取全部列，以键列作为更新依据
            string sqlTxt = "";
            switch (tableType)
            {
                case SqlTableType.QCRESULT_TABLE:
                    tablename = SqlTableQCheck.tableName;
                    sqlTxt = string.Format(updateAttrib, "qcId", tablename, QuoteName(initialCatalog));
                    break;
                case SqlTableType.AUTOCHECK_TABLE:
                    tablename = SqlTableAutoCheck.tableName;
                    sqlTxt = string.Format(updateAttrib, "acId", tablename, QuoteName(initialCatalog));
                    break;
                case SqlTableType.QCRESULT_AUTOCHECK_TABLE:
                    return;
                default:
                    return;
            }
            // Nothing is saved for a table that was never loaded into dataset.
            if (dataset.Tables.IndexOf(tablename) < 0) //如果不包含指定名称的表
                return;
            if (sqlcon.State == System.Data.ConnectionState.Closed)
            {
                sqlcon.Open();
            }
            using (SqlDataAdapter odda = new SqlDataAdapter(sqlTxt, sqlcon))
            {
                // The builder registers itself with the adapter and supplies the commands when
                // Update runs, so the instance needs no variable.
                new SqlCommandBuilder(odda);
                // GetChanges returns null when no row was added, modified or deleted, and in that
                // case Update is skipped. AcceptChanges then marks every row of the table
                // unchanged, so the same edits are not sent again.
                if (dataset.Tables[tablename].GetChanges() != null)
                {
                    odda.Update(dataset, tablename);     // Update方法可为指定数据集的数组或存储在dataset中已更改行更新数据库
                    dataset.Tables[tablename].AcceptChanges();
                }
            }
            sqlcon.Close();
        }
};
}
