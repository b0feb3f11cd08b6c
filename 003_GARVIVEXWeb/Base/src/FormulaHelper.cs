/*
 * Extension helpers that turn loosely typed values, such as DataRow cells or form fields, into
 * strings, nullable dates and numbers. Null, DBNull and blank text all count as "no value". Like
 * reproduces SQL LIKE matching in memory through a regular expression.
 */
using System;
using System.Text.RegularExpressions;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 类型转换扩展方法；Like 用作表达式条件中的 SQL LIKE 标记
    /// </summary>
    public static class FormulaHelper
    {
        /// <summary>
        /// Whitespace-only text also counts as empty, so "  " yields null from every converter
        /// below.
        /// </summary>
        static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || value.ToString().Trim() == "";
        }

        /// <summary>
        /// 转为字符串，null 与 DBNull 返回空字符串
        /// </summary>
        public static string ToStringEx(this object value)
        {
            return value == null || value is DBNull ? "" : value.ToString();
        }

        public static DateTime? ToDateTime(this object value)
        {
            if (IsEmpty(value)) return null;
            if (value is DateTime) return (DateTime)value;
            // A double is read as an OLE Automation date, the serial day number that spreadsheets
            // use to store dates.
            if (value is double) return DateTime.FromOADate((double)value);
            DateTime result;
            return DateTime.TryParse(value.ToString().Trim(), out result) ? result : (DateTime?)null;
        }

        public static int? ToInt(this object value)
        {
            if (IsEmpty(value)) return null;
            decimal result;
            // Parsing goes through decimal, so "3.7" is accepted and truncated toward zero to 3; a
            // value outside the int range throws OverflowException on the cast.
            return decimal.TryParse(value.ToString().Trim(), out result) ? (int)result : (int?)null;
        }

        public static short? ToShort(this object value)
        {
            if (IsEmpty(value)) return null;
            decimal result;
            return decimal.TryParse(value.ToString().Trim(), out result) ? (short)result : (short?)null;
        }

        public static decimal? ToDecimal(this object value)
        {
            if (IsEmpty(value)) return null;
            decimal result;
            // NumberStyles.Float accepts exponents, so "1e3" gives 1000 here while ToInt returns
            // null for it; the null provider means the current culture's decimal separator is
            // used.
            return decimal.TryParse(value.ToString().Trim(), System.Globalization.NumberStyles.Float, null, out result) ? result : (decimal?)null;
        }

        /// <summary>
        /// SQL LIKE（% 任意串，_ 单个字符）。在表达式条件中译为 column like @p
        /// </summary>
        public static bool Like(string column, string pattern)
        {
            if (column == null || pattern == null) return false;
            // Regex.Escape leaves % and _ untouched, so they can then be swapped for wildcards:
            // "a%b_" becomes "^a.*b.$". Singleline lets % span line breaks.
            var regex = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(column, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
    }
}
