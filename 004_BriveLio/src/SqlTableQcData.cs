/*
 * Two name holders for result tables, one for per-satellite check figures and one for per-run
 * summary figures, each giving a table name and its column names as public static strings. Nothing
 * here builds SQL text or attaches types. None of the fields is readonly, so an assignment
 * anywhere changes the name that every later reader sees.
 */
using System;

namespace BriveLio
{
    /// <summary>
    /// All members are static, so an instance carries no state of its own.
    /// </summary>
    public class SqlTableQcSvData
    {
        public SqlTableQcSvData() { }

        /// <summary>
        /// Together with col0 to col20 below, this gives one table name and 21 column names.
        /// </summary>
        public static String tableName = "QcSvDataTable";
        public static String col0 = "svId";
        public static String col1 = "prn";
        public static String col2 = "meanMp1";
        public static String col3 = "meanMp2";
        public static String col4 = "meanMp5";
        public static String col5 = "NumMpStatic";
        public static String col6 = "Mp1Rms";
        public static String col7 = "Mp2Rms";
        public static String col8 = "Mp5Rms";
        public static String col9 = "numPossEM";
        public static String col10 = "numCmpltEM";
        public static String col11 = "numDelEM";
        public static String col12 = "numGreaterEM";
        public static String col13 = "numSlipAbvEM";
        public static String col14 = "numSlipBlwEM";
        public static String col15 = "numActualL1";
        public static String col16 = "numPossL1";
        public static String col17 = "numActualL2";
        public static String col18 = "numPossL2";
        public static String col19 = "numActualL5";
        public static String col20 = "numPossL5";
    }

    /// <summary>
    /// Follows the same pattern as the class above, with one table name and 24 column names, col0
    /// to col23.
    /// </summary>
    public class SqlTableQcResultData
    {
        public SqlTableQcResultData() { }

        public static String tableName = "QCheckResultDataTable";
        public static String col0 = "qcresultId";
        public static String col1 = "numSVNoNav";
        public static String col2 = "numPossObsEpoch";
        public static String col3 = "numCmpltObsEpoch";
        public static String col4 = "numPossObsAbvZero";
        public static String col5 = "numPossObsAbvEM";
        public static String col6 = "numCmpltObsAbvEM";
        public static String col7 = "numMissObsAbvEM";
        public static String col8 = "greaterEMNumt";
        public static String col9 = "numDelObsAbvEM";
        public static String col10 = "dataUseRatio";
        public static String col11 = "numIodSlipBlwEM";
        public static String col12 = "numIodSlipAbvEM";
        public static String col13 = "meanRmsMp1";
        public static String col14 = "meanRmsMp2";
        public static String col15 = "meanRmsMp5";
        public static String col16 = "numIodOrMpSlipBlwEM";
        public static String col17 = "numIodOrMpSlipAbvEM";
        public static String col18 = "startQcTime";
        public static String col19 = "currQcTime";
        public static String col20 = "oSlipRatio";
        public static String col21 = "errCode";
        public static String col22 = "satSys";
        public static String col23 = "filename";
    }
}
