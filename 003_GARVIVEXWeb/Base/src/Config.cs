using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 系统配置（appSettings）
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 超级管理员用户ID（appSettings "SupAdmins"，逗号分隔）
        /// </summary>
        public static List<int> SupAdmins
        {
            get
            {
                return GetAppSetting("SupAdmins").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => int.Parse(s.Trim())).ToList();
            }
        }

        /// <summary>
        /// 终端离线判定秒数（appSettings "OffLineSecs"）
        /// </summary>
        public static int OffLineSecs
        {
            get
            {
                var value = GetAppSetting("OffLineSecs");
                return value == "" ? 0 : int.Parse(value);
            }
        }

        /// <summary>
        /// 登录后进入的主页面（appSettings "MainUrl"）
        /// </summary>
        public static string MainUrl
        {
            get { return GetAppSetting("MainUrl"); }
        }

        /// <summary>
        /// 默认数据库类型（appSettings "DefaultDBProvider"）
        /// </summary>
        public static SQLType DefaultDBProvider
        {
            get
            {
                var value = GetAppSetting("DefaultDBProvider");
                return value == "" ? SQLType.MySql : (SQLType)Enum.Parse(typeof(SQLType), value, true);
            }
        }

        /// <summary>
        /// 读取 appSettings，不存在返回空字符串
        /// </summary>
        public static string GetAppSetting(string key)
        {
            return ConfigurationManager.AppSettings[key] ?? "";
        }

        /// <summary>
        /// 读取连接字符串：name 为 connectionStrings 中的名称，或本身就是连接字符串
        /// </summary>
        public static string GetConnectionString(string name)
        {
            var setting = ConfigurationManager.ConnectionStrings[name];
            if (setting != null)
                return setting.ConnectionString;
            if (name.Contains("="))
                return name;
            throw new ConfigurationErrorsException("connectionStrings 中缺少 " + name);
        }
    }
}
