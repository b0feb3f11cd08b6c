using System;
using System.Collections.Generic;
using AgriAdmin.Model;
using GARVIVEX.Data;

namespace CommonWeb.Tests
{
    /// <summary>
    /// Towns under the seeded county 3 and users in them, made through the served app and removed at the end
    /// </summary>
    sealed class Fixture : IDisposable
    {
        private readonly List<int> orgs = new List<int>();
        private readonly List<int> users = new List<int>();

        public int Org()
        {
            var org = Served.Post<T_Orgs>(Served.Admin, "OrgAuth/Add", "FormData", Served.Json(new { parentid = 3, text = Served.Unique("cwt_org") }));
            orgs.Add(org.id);
            return org.id;
        }

        /// <summary>
        /// A user of the org (password 123456), returns its id; sysname: its login name
        /// </summary>
        public int User(int orgid, out string sysname)
        {
            sysname = Served.Unique("cwt_u");
            Served.Post(Served.Admin, "User/Add", "orgid", orgid.ToString(), "FormData", Served.Json(new { sysname, username = "用户" + orgid, accounttype = 1 }));
            var name = sysname;
            var id = DBFactory.AdminDbAccess.Get<T_Users>(s => s.sysname == name).id;
            users.Add(id);
            return id;
        }

        public void Dispose()
        {
            if (users.Count > 0)
                Served.Post(Served.Admin, "User/Delete", "ids", Served.Json(users));
            foreach (var id in orgs)
                Served.Post(Served.Admin, "OrgAuth/Delete", "id", id.ToString());
        }
    }
}
