/*
 * Represents the logged-in user, cached in CacheHelper.SysCache under "UserInfo_" plus the ID, for
 * example "UserInfo_12". RefreshCache reloads the user's organizations and writes the object back
 * to the cache. FromToken returns the cached object or, on a miss, rebuilds it from T_Users and
 * caches it. GetPlatName walks the first organization's fullid upward from the organization
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AgriAdmin.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;

namespace GARVIVEX.Web
{
    /// <summary>
    /// 登录用户信息(缓存于 CacheHelper.SysCache, 键为 GetToken())
    /// </summary>
    public class UserInfo
    {
        private const string TokenPrefix = "UserInfo_";

        public int? ID { get; set; }
        public string SysName { get; set; }
        public string UserName { get; set; }
        public int? AccountType { get; set; }
        public List<OrgAuthInfo> Orgs { get; set; }

        public UserInfo()
        {
            // A new object starts with an empty Orgs list, never null.
            Orgs = new List<OrgAuthInfo>();
        }

        public static UserInfo ConvertUser(T_Users user)
        {
            if (user == null) return null;
            return new UserInfo()
            {
                ID = user.id,
                SysName = user.sysname,
                UserName = user.username,
                AccountType = user.accounttype
            };
        }

        /// <summary>
        /// 用户的组织信息重新读取并写入缓存
        /// </summary>
        public bool RefreshCache()
        {
            // Without an ID, nothing is read or cached and false is returned.
            if (ID == null) return false;
            Orgs = DBFactory.DefaultDbAccess.Query<OrgAuthInfo>(
                "select o.id ID,o.type Type,o.text OrgName,o.fullid FullID from T_Orgs o,R_User_Org r where o.id=r.orgid and r.userid=@userid order by o.sortindex",
                new PreParam("userid", ID.Value)).ToList();
            // Replaces any entry already stored under the same token.
            CacheHelper.PushObject(CacheHelper.SysCache, GetToken(), this);
            return true;
        }

        public string GetToken()
        {
            // A null ID gives just "UserInfo_", which FromToken cannot parse back into an id.
            return TokenPrefix + ID;
        }

        /// <summary>
        /// 由登录凭据取用户: 先取缓存, 缓存中没有(如另一应用登录)则从数据库重建
        /// </summary>
        public static UserInfo FromToken(string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            var user = CacheHelper.GetObject(CacheHelper.SysCache, token) as UserInfo;
            // A cache hit is returned as stored, without rereading its organizations.
            if (user != null) return user;
            int id;
            // A token that is not the prefix followed by a number gives null.
            if (!token.StartsWith(TokenPrefix) || !int.TryParse(token.Substring(TokenPrefix.Length), out id))
                return null;
            user = ConvertUser(DBFactory.DefaultDbAccess.Get<T_Users>(id));
            if (user == null || !user.RefreshCache()) return null;
            return user;
        }

        /// <summary>
        /// 平台名称: 所属组织或其最近上级设置的 platname
        /// </summary>
        public string GetPlatName()
        {
            if (Orgs == null || Orgs.Count == 0 || string.IsNullOrEmpty(Orgs[0].FullID))
                return string.Empty;
            // Orgs[0] is the organization with the lowest sortindex; for fullid "1.5.23." the ids
            // are tried as 23, then 5, then 1.
            var ids = Enumerable.Reverse(Orgs[0].FullID.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (var sid in ids)
            {
                int id;
                if (!int.TryParse(sid, out id)) continue;
                var org = DBFactory.DefaultDbAccess.Get<T_Orgs>(id);
                if (org != null && !string.IsNullOrEmpty(org.platname))
                    return org.platname;
            }
            return string.Empty;
        }
    }
}
