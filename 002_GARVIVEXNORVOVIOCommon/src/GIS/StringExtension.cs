/*
 * Turns text field values into typed values. GetValue picks a converter by FieldType, and
 * GetComparable and GetConvertible wrap its result, for example to fill Range.Min and Range.Max.
 * Most numeric converters treat null or empty text as zero and let Convert throw on other
 * unparsable text. GetDateTimeFromDB instead logs errors and falls back to the current time.
 */
using GARVIVEX.Common;
using Garvivex.Gis;
using log4net;
using System;
using System.Linq;
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public static class StringExtension
    {
        /// <summary>
        /// 将字符串转换成布尔类型
        /// 0为false，其他都为true
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static bool GetBoolean(this string n)
        {
            // Goes through GetInt, so empty text and "0" give false, "7" gives true and
            // non-numeric text throws.
            return GetInt(n) != 0;
        }
        /// <summary>
        /// 转换成中文文本
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static string GetBooleanToText(this bool n)
        {
            if (n)
            {
                // Returns localized yes/no text looked up by resource key.
                return ResourceUtils.GetResourceString("field_yes");
            }
            else
            {
                return ResourceUtils.GetResourceString("field_no");
            }
        }
        /// <summary>
        /// 将字符串转换成布尔类型
        /// 否则false，其他都为true
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static bool GetBooleanFromText(this string n)
        {
            // Only "否" and any casing of "FALSE" give false, so "0" and empty text give true; null
            // text throws when ToUpper is reached.
            return n != "否" && n.ToUpper() != "FALSE";
        }
        public static int GetInt(this string n)
        {
            // Null and empty both give 0; other text goes through Convert.ToInt32 with the current
            // culture, so "12" gives 12, "1.5" throws FormatException and values beyond the Int32
            // range throw OverflowException.
            if (string.IsNullOrEmpty(n))
            {
                return 0;
            }
            else
                return Convert.ToInt32(n);
        }
        public static long GetLong(this string n)
        {
            // Same rule as GetInt, with the Int64 range.
            if (string.IsNullOrEmpty(n))
            {
                return 0;
            }
            else
                return Convert.ToInt64(n);
        }
        public static DateTime GetDateTime(this string n)
        {
            if (string.IsNullOrEmpty(n))
            {
                return new DateTime(2015, 1, 1, 12,0,0);
            }
            else
                return new DateTime(2015, 1, 1, 12, 0, 0);
        }
        public static DateTime GetDateTimeFromDB(this string n)
        {
            try
            {
                // Text with both a slash and a colon is read as year/month/day hour:minute:second
                // split by exactly one space; any other part count falls through to DateTime.Now.
                if (n.Contains("/") && n.Contains(":"))
                {
                    string[] dateAndTime = n.Split(' ');
                    if (dateAndTime.Length == 2)
                    {
                        string[] dateParts = dateAndTime[0].Split('/');
                        string[] timeParts = dateAndTime[1].Split(':');
                        if (dateParts.Length == 3 && timeParts.Length == 3)
                            return new DateTime(Convert.ToInt32(dateParts[0]), Convert.ToInt32(dateParts[1]), Convert.ToInt32(dateParts[2])
                                , Convert.ToInt32(timeParts[0]), Convert.ToInt32(timeParts[1]), Convert.ToInt32(timeParts[2]));
                    }
                }
                else if (n.Contains("/"))
                {
                    // Date only: three slash parts taken as year, month and day, at midnight.
                    string[] dateParts = n.Split('/');
                    if (dateParts.Length == 3)
                        return new DateTime(Convert.ToInt32(dateParts[0]), Convert.ToInt32(dateParts[1]), Convert.ToInt32(dateParts[2]), 0, 0, 0);
                }
                else if (n.Contains(":"))
                {
                    // Time only: three colon parts placed on a fixed day.
                    string[] timeParts = n.Split(':');
                    if (timeParts.Length == 3)
                        return new DateTime(2015, 1, 1, Convert.ToInt32(timeParts[0]), Convert.ToInt32(timeParts[1]), Convert.ToInt32(timeParts[2]));
                }
                // Reached when no pattern matched, e.g. "10:30" with only two parts.
                return DateTime.Now;
            }
            catch (Exception e)
            {
                // Null text, non-numeric parts and out-of-range values such as month 13 throw and
                // land here; the error is logged and the current time returned.
                AppBase.Log.Error(e.Message);
                return DateTime.Now;
            }
        }
        public static double GetDouble(this string n)
        {
            if (string.IsNullOrEmpty(n))
            {
                return 0;
            }
            else
                return Convert.ToDouble(n);
        }
        public static Single GetSingle(this string n)
        {
            if (string.IsNullOrEmpty(n))
            {
                return 0;
            }
            else
                return Convert.ToSingle(n);
        }
        /// <summary>
        /// 将字符串转换成对应字段类型的数值
        /// </summary>
        /// <param name="n"></param>
        /// <param name="ft"></param>
        /// <returns></returns>
        public static object GetValue(this string n, FieldType ft)
        {
            switch (ft)
            {
                case FieldType.Boolean:
                    // Booleans use the text rule, so "0" becomes true here, unlike GetBoolean.
                    return n.GetBooleanFromText();
                case FieldType.Byte:
                // Byte and Int16 come back as a boxed int, not their own type.
                case FieldType.Int16:
                case FieldType.Int32:
                    return n.GetInt();
                // Int64 and Long both give a boxed long.
                case FieldType.Int64:
                    return n.GetLong();
                case FieldType.Single:
                    return n.GetSingle();
                case FieldType.Double:
                    return n.GetDouble();
                // DateTime and Time both go through GetDateTime, not GetDateTimeFromDB.
                case FieldType.DateTime:
                case FieldType.Time:
                    return n.GetDateTime();
                case FieldType.Long:
                    return n.GetLong();
                case FieldType.Text:
                    // Text returns the input itself, which may be null.
                    return n;
                case FieldType.LongBinary:
                // LongBinary and every type not listed above are rejected with an exception.
                default:
                    throw new Exception("Unrecognized type");
            }
        }
        /// <summary>
        /// 将字符串转换成一个可比较的数值
        /// Min Max 用于条件筛选的最大最小值
        /// </summary>
        /// <param name="n"></param>
        /// <param name="ft"></param>
        /// <returns></returns>
        public static IComparable GetComparable(this string n, FieldType ft)
        {
            // Every value GetValue returns (bool, int, long, float, double, DateTime, string)
            // implements IComparable, so the result is null only for null Text input.
            return n.GetValue(ft) as IComparable;
        }
        /// <summary>
        /// 将字符串转换成一个自定义可转换的数值【可进行转换操作】
        /// </summary>
        /// <param name="n"></param>
        /// <param name="ft"></param>
        /// <returns></returns>
        public static IConvertible GetConvertible(this string n, FieldType ft)
        {
            // Same as GetComparable but with IConvertible, which all those types also implement.
            return n.GetValue(ft) as IConvertible;
        }
    }
}
