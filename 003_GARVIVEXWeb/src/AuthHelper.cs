/*
 * Handles login and permissions. It verifies a user by name and password hash against T_Users,
 * throttles repeated actions per client address, stores organisation and user entry grants, and
 * works out which T_Entrys records a user may open. GetUserEntrys combines direct grants with
 * grants reached through the user's organisations and caches the result in BusiCache. That is why
 * both Set methods flush that cache after writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using AgriAdmin.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;

namespace GARVIVEX.Web
{
    /// <summary>
    /// 登录验证与权限
    /// </summary>
    public static class AuthHelper
    {
        /// <summary>
        /// Resolved on each access rather than stored.
        /// </summary>
        private static IDbAccess adminDB { get { return DBFactory.DefaultDbAccess; } }

        private class ExecuteCounter
        {
            /// <summary>
            /// Start marks when the counting window opened; Times counts the calls in it, including
            /// refused ones.
            /// </summary>
            public DateTime Start;
            public int Times;
        }

        /// <summary>
        /// 限制同一客户端的操作频率: secs 秒内最多 times 次
        /// </summary>
        public static bool CheckExecute(string key, int secs, int times)
        {
            // Counters are kept per key and client address, so the same action from two addresses
            // is counted separately.
            string cacheKey = key + IpHelper.GetClientIPv4Address();
            // One lock for all keys keeps the read, reset and increment of a counter from
            // interleaving; the cached counter is changed in place.
            lock (typeof(ExecuteCounter))
            {
                var counter = CacheHelper.GetObject(CacheHelper.SysCache, cacheKey) as ExecuteCounter;
                // Fixed window: with secs = 60 and times = 5, the sixth call within a minute of
                // the first returns false. The first call after the minute starts a fresh count.
                if (counter == null || counter.Start.AddSeconds(secs) < DateTime.Now)
                {
                    counter = new ExecuteCounter() { Start = DateTime.Now, Times = 0 };
                    CacheHelper.PushObject(CacheHelper.SysCache, cacheKey, counter, TimeSpan.FromSeconds(secs));
                }
                counter.Times++;
                return counter.Times <= times;
            }
        }

        /// <summary>
        /// 验证用户名和密码, 成功返回用户, 否则返回 null
        /// </summary>
        public static T_Users CheckUser(string sysname, string pwd)
        {
            if (string.IsNullOrEmpty(sysname)) return null;
            // The user name is prefixed to the password before hashing, so equal passwords of
            // different users give different hashes. The result is uppercase hexadecimal.
            var hash = FormsAuthentication.HashPasswordForStoringInConfigFile(sysname + pwd, "SHA1");
            return adminDB.Get<T_Users>(s => s.sysname == sysname && s.passwords == hash);
        }

        /// <summary>
        /// 设置组织的入口权限
        /// </summary>
        public static void SetOrgAuth(int orgid, int[] entryids)
        {
            // Replaces rather than merges: existing grants are deleted first, and a null or empty
            // array leaves the organisation with none.
            adminDB.Delete<R_Org_Entry>(s => s.orgid == orgid);
            if (entryids != null && entryids.Length > 0)
                adminDB.Add(entryids.Select(e => new R_Org_Entry() { orgid = orgid, entryid = e }).ToArray(), true);
            // Flushes every cached user entry list, since any user's list may depend on this
            // organisation.
            CacheHelper.BusiCache.FlushAll();
        }

        /// <summary>
        /// 设置用户的入口权限
        /// </summary>
        public static void SetUserAuth(int userid, int[] entryids)
        {
            adminDB.Delete<R_User_Entry>(s => s.userid == userid);
            if (entryids != null && entryids.Length > 0)
                adminDB.Add(entryids.Select(e => new R_User_Entry() { userid = userid, entryid = e }).ToArray(), true);
            CacheHelper.BusiCache.FlushAll();
        }

        /// <summary>
        /// 用户通过所属组织得到的入口(组织设置了继承上级时含上级的入口)
        /// </summary>
        public static int[] GetUserOrgEntryIDs(int userid)
        {
            var ids = new HashSet<int>();
            var orgids = adminDB.QueryIEnumerable<R_User_Org>(s => s.userid == userid).Select(s => s.orgid).ToList();
            foreach (var oid in orgids)
            {
                int? orgid = oid;
                // Climbs the parent chain. An organisation's own entries are always collected, and
                // the climb moves to parentid only while the current one has inheritparent = 1.
                // Example: if org 5 inherits and its parent 2 does not, entries of 5 and 2 are
                // gathered and the walk stops. A null or zero parentid also ends it.
                while (orgid.HasValue && orgid.Value != 0)
                {
                    var id = orgid.Value;
                    foreach (var r in adminDB.QueryIEnumerable<R_Org_Entry>(s => s.orgid == id))
                        ids.Add(r.entryid);
                    var org = adminDB.Get<T_Orgs>(id);
                    if (org == null || org.inheritparent != 1) break;
                    orgid = org.parentid;
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// 用户可用的入口(超级管理员为全部入口), 按排序号
        /// </summary>
        public static List<T_Entrys> GetUserEntrys(UserInfo user)
        {
            string cacheKey = "UserEntrys_" + user.ID;
            var cached = CacheHelper.GetObject(CacheHelper.BusiCache, cacheKey) as List<T_Entrys>;
            if (cached != null) return cached;
            var all = adminDB.Query<T_Entrys>("select * from T_Entrys order by sortindex").ToList();
            List<T_Entrys> entrys;
            // user.ID must have a value. Super administrators listed in Config.SupAdmins get every
            // entry, whatever their grants.
            if (Config.SupAdmins.Contains(user.ID.Value))
                entrys = all;
            else
            {
                int userid = user.ID.Value;
                var ids = new HashSet<int>(GetUserOrgEntryIDs(userid));
                foreach (var r in adminDB.QueryIEnumerable<R_User_Entry>(s => s.userid == userid))
                    ids.Add(r.entryid);
                // Filtering the ordered full list keeps sortindex order and drops grant IDs that
                // have no matching entry.
                entrys = all.Where(s => ids.Contains(s.id)).ToList();
            }
            CacheHelper.PushObject(CacheHelper.BusiCache, cacheKey, entrys);
            return entrys;
        }

        /// <summary>
        /// 组织信息
        /// </summary>
        public static OrgAuthInfo GetOrg(int id)
        {
            // Only the four listed columns are loaded.
            var org = adminDB.Get<T_Orgs>(s => s.id == id, "id,type,text,fullid");
            if (org == null) return null;
            return new OrgAuthInfo() { ID = org.id, Type = org.type, OrgName = org.text, FullID = org.fullid };
        }
    }
}
