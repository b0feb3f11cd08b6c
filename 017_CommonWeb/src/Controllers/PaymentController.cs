/*
 * Marks admin-database users as paid or unpaid, and serves their payment history and a searchable
 * user list as JSON. Setting a user as paid writes the period and amount onto the T_Users row and
 * appends an E_PaymentHis record. The user row holds only the latest period, while history gains a
 * row on each call.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using GARVIVEX.Web;
using AgriAdmin.Model;
using GARVIVEX.Data;

namespace CommonWeb.Controllers
{
    public class PaymentController : BaseController
    {
        /// <summary>
        /// All actions share this one admin database accessor.
        /// </summary>
        private IDbAccess adminDB = DBFactory.AdminDbAccess;

        public ActionResult Edit()
        {
            return View();
        }
        [HttpPost]
        public string SetYes()
        {
            T_Users user = GetFormModel<T_Users>();
            // Only these four columns change, on the row whose id was posted; the history row
            // below reuses the same posted values.
            adminDB.Update<T_Users>(s => new T_Users()
            {
                ispayment = 1,
                paystarttime = user.paystarttime,
                payendtime = user.payendtime,
                payvalue=user.payvalue
            }, x => x.id == user.id);
            adminDB.Add(new E_PaymentHis()
            {
                paytime = DateTime.Now,
                authstarttime = user.paystarttime,
                authendtime = user.payendtime,
                userid = user.id,
                payvalue=user.payvalue
            });
            return JsonText();
        }
        [HttpPost]
        public string SetNo(int id)
        {
            // Clears the period and amount but writes no history row, so earlier payments stay
            // recorded.
            adminDB.Update<T_Users>(s => new T_Users()
            {
                ispayment = 0,
                paystarttime = null,
                payendtime = null,
                payvalue = null
            }, x => x.id == id);
            return JsonText();
        }
        [HttpPost]
        public string GetHis(string query,int userid)
        {
            TableQuery tq = GetFormModel<TableQuery>(query);
            var r= adminDB.Query<E_PaymentHis>(tq, s => s.userid == userid, "*", "");
            return JsonText(r);
        }
        [HttpPost]
        public string GetAllUsers(string query)
        {
            TableQuery q= GetFormModel<TableQuery>(query);
            TableResult<T_Users> r=null;
            if (!string.IsNullOrWhiteSpace(q.search))
            {
                // Search text is wrapped in percent signs, so "ab" matches any username or sysname
                // containing "ab"; a blank search lists every user.
                r = adminDB.Query<T_Users>(q, "select t.* from T_Users t where (t.username like @username or t.sysname like @sysname)", new PreParam("username", "%" + q.search + "%"), new PreParam("sysname", "%" + q.search + "%"));

            }
            else
            {
                r = adminDB.Query<T_Users>(q,"select t.* from T_Users t");
            }
            return JsonText(r);
        }
    }
}
