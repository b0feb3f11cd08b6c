using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dapper;
using MySqlConnector;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 枚举：数据库枚举（T_Enums）与系统枚举（C# enum）
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// T_Enums 所在库的默认连接名
        /// </summary>
        public const string DefaultConnectName = "AgriAdmin";

        class EnumRow
        {
            public string text { get; set; }
            public short? value { get; set; }
        }

        /// <summary>
        /// 读取数据库枚举（缓存于 BusiCache）。
        /// [0]：值(字符串) → 文本；[1]：文本 → 值(字符串)
        /// </summary>
        public static List<Hashtable> GetDBEnum(string enumname, string connName = DefaultConnectName)
        {
            var key = "Enum_" + connName + "_" + enumname;
            var cached = CacheHelper.GetObject(CacheHelper.BusiCache, key) as List<Hashtable>;
            if (cached != null)
                return cached;
            List<EnumRow> rows;
            using (var conn = new MySqlConnection(Config.GetConnectionString(connName)))
            {
                rows = conn.Query<EnumRow>("select text,value from T_Enums where enumname=@enumname order by sortindex,id",
                    new { enumname }).ToList();
            }
            var valueText = new Hashtable();
            var textValue = new Hashtable();
            foreach (var row in rows)
            {
                var value = row.value.ToStringEx();
                valueText[value] = row.text;
                if (row.text != null)
                    textValue[row.text] = value;
            }
            var result = new List<Hashtable> { valueText, textValue };
            CacheHelper.PushObject(CacheHelper.BusiCache, key, result);
            return result;
        }

        /// <summary>
        /// 系统枚举：成员名 → 显示文本（Description 特性，没有时为成员名）
        /// </summary>
        public static Hashtable GetSysEnum(Type enumType)
        {
            var result = new Hashtable();
            foreach (var field in enumType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                var desc = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                result[field.Name] = desc == null ? field.Name : desc.Description;
            }
            return result;
        }
    }
}
