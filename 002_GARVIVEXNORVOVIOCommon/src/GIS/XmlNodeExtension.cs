/*
 * Reads typed values from an XmlNode's inner text by forwarding to StringExtension, so the same
 * rules apply: empty text gives zero and badly formed text throws. GetAttributeByTag looks up one
 * attribute by name.
 */
using Garvivex.Gis;
using System;
using System.Text;
using System.Xml;
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public static class XmlNodeExtension
    {
        /// <summary>
        /// XmlNode获取节点属性
        /// </summary>
        /// <param name="n"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static XmlNode GetAttributeByTag(this XmlNode n, string tag)
        {
            // Returns null when no attribute has that name. Non-element nodes such as text nodes
            // have no Attributes collection, so the call throws on them.
            return n.Attributes.GetNamedItem(tag);
        }
        /// <summary>
        /// XmlNode转换为字符串
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static string GetString(this XmlNode n)
        {
            return n.InnerText;
        }
        /// <summary>
        /// XmlNode转换为布尔类型
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static bool GetBoolean(this XmlNode n)
        {
            // Uses the numeric rule, so "1" gives true and "0" or empty text gives false.
            // GetBooleanFromText instead treats empty text as true.
            return GetInt(n) != 0;
        }
        /// <summary>
        /// XmlNode转换为布尔类型
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static bool GetBooleanFromText(this XmlNode n)
        {
            return StringExtension.GetBooleanFromText(n.GetString());
        }
        public static int GetInt(this XmlNode n)
        {
            // InnerText joins the text of all descendants, so an element with child elements
            // yields their combined text, which usually fails to parse as a number.
            return StringExtension.GetInt(n.InnerText);
        }
        public static long GetLong(this XmlNode n)
        {
            return StringExtension.GetLong(n.InnerText);
        }
        public static DateTime GetDateTime(this XmlNode n)
        {
            return StringExtension.GetDateTime(n.InnerText);
        }
        public static double GetDouble(this XmlNode n)
        {
            return StringExtension.GetDouble(n.InnerText);
        }
        public static Single GetSingle(this XmlNode n)
        {
            return StringExtension.GetSingle(n.InnerText);
        }
        /// <summary>
        /// ft is passed through to StringExtension.GetValue, so it follows the same per-type
        /// conversion and throws for unsupported types.
        /// </summary>
        public static IComparable GetComparable(this XmlNode n, FieldType ft)
        {
            return n.InnerText.GetComparable(ft);
        }
        public static IConvertible GetConvertible(this XmlNode n, FieldType ft)
        {
            return n.InnerText.GetConvertible(ft);
        }
    }
}
