/*
 * Sets up and removes the test's own rows in the shared databases. The constructor first runs
 * Clean to clear leftovers, then adds the org tree through AddOrg and caches an administrator
 * UserInfo under Token. Dispose runs Clean again. Clean deletes cooperative details before T_Orgs
 * because its subquery finds those ids through T_Orgs.
 */
using System;
using System.Collections.Specialized;
using AgriAdmin.Model;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;

namespace AgriWeb.Tests
{
    /// <summary>
    /// Own rows in the running MariaDB: a region tree 99001 Home > 99002 City > 99003 County > 99004 Town > 99005, 99006 Cooper,
    /// and a second town 99014; removed (with the machines, works and policies under it) before and after the tests.
    /// </summary>
    public class AgriWebFixture : IDisposable
    {
        /// <summary>
        /// The cache key of the signed-in user; tests pass it to the controllers' With.
        /// </summary>
        public const string Token = "UserInfo_1";

        public AgriWebFixture()
        {
            // Removes rows that an earlier run left behind, so the fixed ids 99001.. can be
            // inserted again.
            Clean();
            // Each fullid is the parent's fullid plus the org's own id and a dot; Clean's LIKE
            // '99001.%' matches the whole tree.
            AddOrg(99001, 0, "99001.", "Home", "测试省");
            AddOrg(99002, 99001, "99001.99002.", "City", "测试市");
            AddOrg(99003, 99002, "99001.99002.99003.", "County", "测试县");
            AddOrg(99004, 99003, "99001.99002.99003.99004.", "Town", "测试镇");
            AddOrg(99005, 99004, "99001.99002.99003.99004.99005.", "Cooper", "测试合作社");
            AddOrg(99006, 99004, "99001.99002.99003.99004.99006.", "Cooper", "导入合作社");
            AddOrg(99014, 99003, "99001.99002.99003.99014.", "Town", "调度镇");
            // the signed-in administrator the controllers see (account type 1, no org: sees everything)
            CacheHelper.PushObject(CacheHelper.SysCache, Token, new UserInfo() { ID = 1, UserName = "admin", AccountType = 1 });
        }

        private static void AddOrg(int id, int parentid, string fullid, string type, string text)
        {
            // Each org starts with coopcount 0 and sorts by its id.
            DBFactory.AdminDbAccess.AddExtension(new T_Orgs()
            {
                id = id, parentid = parentid, fullid = fullid, type = type, text = text, sortindex = id,
                centerpoint = "POINT(114.8 38.0)", coopcount = 0
            });
        }

        private static void Clean()
        {
            // Machines are matched by province, by org range, or by the "AW-" car numbers all
            // tests use.
            DBFactory.ProjectDbAccess.Excute("delete from T_Machines where provid=@p or orgid between 99001 and 99099 or carno like 'AW-%'", new PreParam("p", 99001));
            DBFactory.ProjectDbAccess.Excute("delete from T_Works where provid=@p", new PreParam("p", 99001));
            DBFactory.ProjectDbAccess.Excute("delete from T_Policys where orgid between 99001 and 99099");
            // This must run before T_Orgs is emptied, or the subquery finds no ids and the
            // cooperative rows stay.
            DBFactory.AdminDbAccess.Excute("delete from E_Org_Cooperative where id in (select id from T_Orgs where fullid like @f)", new PreParam("f", "99001.%"));
            DBFactory.AdminDbAccess.Excute("delete from T_Orgs where fullid like @f", new PreParam("f", "99001.%"));
        }

        public static NameValueCollection Form(params string[] pairs)
        {
            var form = new NameValueCollection();
            // Reads the pairs two at a time; a repeated key keeps its last value, and an odd count
            // throws when pairs[i + 1] runs past the end.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        public void Dispose()
        {
            Clean();
        }
    }
}
