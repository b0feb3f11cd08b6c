/*
 * Column names and SQL texts of the result tables in the optional SQL Server database
 * (SqlQCResult): one row per checked observation file, one row per automatic-check log, and the
 * two joined by receiver serial number. Values go in as parameters, except the row id that
 * tableDelete formats in.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace BriveLio
{
    /// <summary>Quality-check results, one row per observation file.</summary>
    public class SqlTableQCheck
    {
        /// <summary>
        /// Static initializers run in declaration order, so any string built from other fields must
        /// stay below the fields it reads.
        /// </summary>
        public static String tableName = "QCheckTable";
        public static String col0 = "qcId";
        public static String col1 = "obsFileName";
        public static String col2 = "station";
        public static String col3 = "stTime";
        public static String col4 = "edTime";
        public static String col5 = "obsDays";
        public static String col6 = "obsLength";
        public static String col7 = "dataUseRatio";
        public static String col8 = "meanRmsMp1";
        public static String col9 = "meanRmsMp2";
        public static String col10 = "slipRatio";
        public static String col11 = "snr1_0";
        public static String col12 = "snr1_1";
        public static String col13 = "snr2_0";
        public static String col14 = "snr2_1";
        public static String col15 = "snr5_0";
        public static String col16 = "snr5_1";
        public static String col17 = "recSN";
        public static String col18 = "qcReportFileHtml";
        public static String col19 = "qcReportFileDoc";
        public static String col20 = "meanRmsMp5";

        /// <summary>
        /// Column list for a create-table text. qcId is an identity numbered from 1 by the server,
        /// so it is never inserted. obsDays holds whole days and obsLength the TimeSpan text, both
        /// taken from the same value in getSqlParameters.
        /// </summary>
        public static String tableColumn = "(" + col0 + " int identity(1,1) primary key, " + col1 + " nvarchar(260), " + col2 + " nvarchar(64), "
            + col3 + " datetime, " + col4 + " datetime, " + col5 + " int, " + col6 + " nvarchar(32), " + col7 + " float, "
            + col8 + " float, " + col9 + " float, " + col10 + " float, " + col11 + " float, " + col12 + " float, "
            + col13 + " float, " + col14 + " float, " + col15 + " float, " + col16 + " float, " + col17 + " nvarchar(64), "
            + col18 + " nvarchar(260), " + col19 + " nvarchar(260), " + col20 + " float)";

        /// <summary>Columns added after the first version of the table, with their types.</summary>
        public static String[] cols = { col17, col20 };
        /// <summary>
        /// Paired by index with cols: colstrs[i] is the type of cols[i] and equals the type
        /// tableColumn gives that column, so an upgraded table matches a freshly created one.
        /// </summary>
        public static String[] colstrs = { "nvarchar(64)", "float" };

        /// <summary>
        /// Every column except the identity qcId, in the exact order of the values array in
        /// getSqlParameters. Parameters pairs the two by index, so a new column goes at the same
        /// position in both.
        /// </summary>
        private static String[] insertCols = { col1, col2, col3, col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14, col15, col16, col17, col18, col19, col20 };

        public static String tableInsert = SqlTableHelper.InsertText(tableName, insertCols);

        /// <summary>Deletes the row whose id is {1} from table {0}.</summary>
        public static String tableDelete = "delete from {0} where " + col0 + " = {1}";

        /// <summary>
        /// The statement adds the column only when syscolumns does not list it yet, so running it a
        /// second time changes nothing.
        /// </summary>
        public static String getAddingColumnStr(String col, String colstr)
        {
            return SqlTableHelper.AddingColumnText(tableName, col, colstr);
        }

        /// <summary>
        /// Each snr array needs at least two elements, or the indexing throws. obsLength.Days keeps
        /// whole days only, so 1 day 23 h stores 1, while the text column keeps 1.23:00:00.
        /// </summary>
        public static SqlParameter[] getSqlParameters(SqlSoftwareResult r)
        {
            object[] values = { r.obsFileName, r.station, r.stTime, r.edTime, r.obsLength.Days, r.obsLength.ToString(), r.dataUseRatio,
                r.meanRmsMp1, r.meanRmsMp2, r.slipRatio, r.snr1[0], r.snr1[1], r.snr2[0], r.snr2[1], r.snr5[0], r.snr5[1],
                r.recSN, r.reportFileHtml, r.reportFileDoc, r.meanRmsMp5 };
            return SqlTableHelper.Parameters(insertCols, values);
        }

        public static String getSelectStr(SqlSelectCondition cond)
        {
            // Appends the optional filter on recSN and stTime; with no flag set it selects every
            // row.
            return "select * from " + tableName + SqlTableHelper.WhereText(cond, col17, col3);
        }

        public static SqlParameter[] getSelectSqlParameters(SqlSelectCondition cond)
        {
            return SqlTableHelper.SelectParameters(cond);
        }
    }

    /// <summary>Automatic-check (self-test log) results, one row per log file.</summary>
    public class SqlTableAutoCheck
    {
        /// <summary>
        /// Its create text is generated from the parallel name and type arrays rather than written
        /// out.
        /// </summary>
        public static String tableName = "AutoCheckTable";
        public static String col0 = "acId";
        public static String col1 = "fileName";
        public static String col2 = "filePath";
        public static String col3 = "isReadRecInfoOK";
        public static String col4 = "recType";
        public static String col5 = "recSN";
        public static String col6 = "recPN";
        public static String col7 = "firmVersion";
        public static String col8 = "prodDate";
        public static String col9 = "firmDate";
        public static String col10 = "expirDate";
        public static String col11 = "beginCheckTime";
        public static String col12 = "endCheckTime";
        public static String col13 = "radioType";
        public static String col14 = "oemType";
        public static String col15 = "gprsModuType";
        public static String col16 = "btType";
        public static String col17 = "ram";
        public static String col18 = "btInit";
        public static String col19 = "btConnTest";
        public static String col20 = "btConnSucc";
        public static String col21 = "btNum";
        public static String col22 = "searchGNSSTime";
        public static String col23 = "accSensor";
        public static String col24 = "netRadio";
        public static String col25 = "radioResult";
        public static String col26 = "switchToNet";
        public static String col27 = "corsResult";
        public static String col28 = "saveStaticData";
        public static String col29 = "hcnfile";
        public static String col30 = "isTotalOK";
        public static String col31 = "reportFileHtml";
        public static String col32 = "reportFileDoc";
        public static String col33 = "oemN0";
        public static String col34 = "gprsIMEI";

        /// <summary>
        /// All 34 columns except the identity acId; both the values array in getSqlParameters and
        /// insertTypes follow this order index by index.
        /// </summary>
        private static String[] insertCols = { col1, col2, col3, col4, col5, col6, col7, col8, col9, col10, col11, col12, col13, col14, col15,
            col16, col17, col18, col19, col20, col21, col22, col23, col24, col25, col26, col27, col28, col29, col30, col31, col32, col33, col34 };

        /// <summary>
        /// SQL type of the insertCols entry at the same index, 34 in all. ColumnText throws if a
        /// type is missing and ignores any extra ones.
        /// </summary>
        private static String[] insertTypes = { "nvarchar(260)", "nvarchar(260)", "bit", "nvarchar(64)", "nvarchar(64)", "nvarchar(64)", "nvarchar(64)",
            "datetime", "datetime", "datetime", "datetime", "datetime", "nvarchar(64)", "nvarchar(64)", "nvarchar(64)", "nvarchar(64)", "float",
            "bit", "bit", "float", "int", "float", "bit", "bit", "bit", "bit", "bit", "bit", "nvarchar(260)", "bit", "nvarchar(260)", "nvarchar(260)",
            "nvarchar(64)", "nvarchar(64)" };

        /// <summary>
        /// Must come after insertCols and insertTypes, which would still be null here if they were
        /// declared later.
        /// </summary>
        public static String tableColumn = SqlTableHelper.ColumnText(col0, insertCols, insertTypes);

        /// <summary>Columns added after the first version of the table, with their types.</summary>
        public static String[] cols = { col33, col34 };
        /// <summary>
        /// Both are nvarchar(64), the same as the last two insertTypes, so the added columns match
        /// those of a fresh table.
        /// </summary>
        public static String[] colstrs = { "nvarchar(64)", "nvarchar(64)" };

        public static String tableInsert = SqlTableHelper.InsertText(tableName, insertCols);

        /// <summary>Deletes the row whose id is {1} from table {0}.</summary>
        public static String tableDelete = "delete from {0} where " + col0 + " = {1}";

        public static String getAddingColumnStr(String col, String colstr)
        {
            return SqlTableHelper.AddingColumnText(tableName, col, colstr);
        }

        /// <summary>
        /// The SqlParameter type is inferred from each value, so bool members go to bit columns and
        /// DateTime members to datetime ones.
        /// </summary>
        public static SqlParameter[] getSqlParameters(SqlFirmwareResult r)
        {
            object[] values = { r.fileName, r.filePath, r.isReadRecInfoOK, r.recType, r.recSN, r.recPN, r.firmVersion, r.prodDate, r.firmDate,
                r.expirDate, r.beginCheckTime, r.endCheckTime, r.radioType, r.oemType, r.gprsModuType, r.btType, r.ram, r.btInit, r.btConnTest,
                r.btConnSucc, r.btNum, r.searchGNSSTime, r.accSensor, r.netRadio, r.radioResult, r.switchToNet, r.corsResult, r.saveStaticData,
                r.hcnfile, r.isTotalOK, r.reportFileHtml, r.reportFileDoc, r.oemN0, r.gprsIMEI };
            return SqlTableHelper.Parameters(insertCols, values);
        }

        public static String getSelectStr(SqlSelectCondition cond)
        {
            // Filters on recSN and beginCheckTime when the condition's flags ask for them.
            return "select * from " + tableName + SqlTableHelper.WhereText(cond, col5, col11);
        }

        public static SqlParameter[] getSelectSqlParameters(SqlSelectCondition cond)
        {
            return SqlTableHelper.SelectParameters(cond);
        }
    }

    /// <summary>Quality-check and automatic-check rows of the same receiver, joined by serial number.</summary>
    public class SqlTableQCheckAutoCheckTable
    {
        public static String tableName = "QCheckAutoCheckTable";
        /// <summary>
        /// Its own identity id plus one id from each of the other two tables.
        /// </summary>
        public static String tableColumn = "(id int identity(1,1) primary key, " + SqlTableQCheck.col0 + " int, " + SqlTableAutoCheck.col0 + " int)";
        /// <summary>
        /// Takes the table name as {0} and the row id as {1}, as the other tableDelete texts do,
        /// but the key column here is id.
        /// </summary>
        public static String tableDelete = "delete from {0} where id = {1}";

        /// <summary>
        /// Reads nothing from QCheckAutoCheckTable itself. It joins QCheckTable and AutoCheckTable
        /// directly on recSN, so every matching pair is one row: a serial with 2 quality rows and 3
        /// check rows yields 6.
        /// </summary>
        public static String getSelectStr(SqlSelectCondition cond)
        {
            // Both tables have a recSN column, so the filter columns carry the q. prefix to avoid
            // an ambiguous-column error; the date filter uses the quality row's stTime.
            return "select q.*, a.* from " + SqlTableQCheck.tableName + " q inner join " + SqlTableAutoCheck.tableName + " a on q."
                + SqlTableQCheck.col17 + " = a." + SqlTableAutoCheck.col5 + SqlTableHelper.WhereText(cond, "q." + SqlTableQCheck.col17, "q." + SqlTableQCheck.col3);
        }

        public static SqlParameter[] getSelectSqlParameters(SqlSelectCondition cond)
        {
            return SqlTableHelper.SelectParameters(cond);
        }
    }

    internal static class SqlTableHelper
    {
        /// <summary>
        /// Puts idCol first as the identity key, then each name with its type: ("id", {a}, {int})
        /// gives (id int identity(1,1) primary key, a int).
        /// </summary>
        public static String ColumnText(String idCol, String[] cols, String[] types)
        {
            List<String> parts = new List<String> { idCol + " int identity(1,1) primary key" };
            for (int i = 0; i < cols.Length; i++)
                parts.Add(cols[i] + " " + types[i]);
            return "(" + String.Join(", ", parts.ToArray()) + ")";
        }

        public static String InsertText(String table, String[] cols)
        {
            // The placeholders are the column names with @, which is the naming Parameters uses,
            // so both must come from the same array: {a, b} gives values (@a, @b).
            return "insert into " + table + " (" + String.Join(", ", cols) + ") values (@" + String.Join(", @", cols) + ")";
        }

        public static String AddingColumnText(String table, String col, String colstr)
        {
            // Table and column go in as literals. object_id resolves the table in the current
            // database before alter table runs.
            return "if not exists (select * from syscolumns where id = object_id('" + table + "') and name = '" + col + "') alter table "
                + table + " add " + col + " " + colstr;
        }

        /// <summary>
        /// values needs at least cols.Length entries, and any extra entries are ignored. A C# null
        /// becomes DBNull.Value, because a parameter whose Value is null is not sent as NULL.
        /// </summary>
        public static SqlParameter[] Parameters(String[] cols, object[] values)
        {
            SqlParameter[] sp = new SqlParameter[cols.Length];
            for (int i = 0; i < cols.Length; i++)
                sp[i] = new SqlParameter("@" + cols[i], values[i] ?? DBNull.Value);
            return sp;
        }

        /// <summary>
        /// Each true flag adds one condition, and the conditions are joined with and: with both
        /// flags set it reads where snCol = the serial parameter and timeCol between the from and
        /// until parameters. With neither set it is empty. The leading space lets it follow the
        /// table name directly.
        /// </summary>
        public static String WhereText(SqlSelectCondition cond, String snCol, String timeCol)
        {
            List<String> where = new List<String>();
            if (cond.byRecSN)
                where.Add(snCol + " = " + SqlSelectCondition.recSNCmd);
            if (cond.byCheckingDate)
                where.Add(timeCol + " between " + SqlSelectCondition.checkFromCmd + " and " + SqlSelectCondition.checkUntilCmd);
            return where.Count == 0 ? "" : " where " + String.Join(" and ", where.ToArray());
        }

        /// <summary>
        /// Returns all three parameters whatever the flags, so every name the text refers to is
        /// present. A null serial is sent as an empty string so that the parameter has a value.
        /// </summary>
        public static SqlParameter[] SelectParameters(SqlSelectCondition cond)
        {
            return new SqlParameter[]
            {
                new SqlParameter(SqlSelectCondition.recSNCmd, cond.recSN ?? ""),
                new SqlParameter(SqlSelectCondition.checkFromCmd, cond.checkFrom),
                new SqlParameter(SqlSelectCondition.checkUntilCmd, cond.checkUntil)
            };
        }
    }
}
