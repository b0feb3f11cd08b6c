/*
 * Walks a user's payment through set, edit and clear, and checks the history kept. The user and
 * town come from the Fixture; the history rows are removed directly from the database.
 */
using System;
using System.Linq;
using AgriAdmin.Model;
using GARVIVEX.Data;
using Xunit;

namespace CommonWeb.Tests
{
    public class PaymentTests
    {
        [Fact]
        public void PaidAndUnpaidWithHistory()
        {
            var admin = Served.Admin;
            using (var fx = new Fixture())
            {
                string sysname;
                var user = fx.User(fx.Org(), out sysname);
                try
                {
                    // Marks the user paid for a year with value 120.5.
                    Served.Post(admin, "Payment/SetYes", "FormData", Served.Json(new { id = user, paystarttime = new DateTime(2026, 1, 1), payendtime = new DateTime(2026, 12, 31), payvalue = 120.5m }));
                    var paid = Served.Post<T_Users>(admin, "User/GetUser", "id", user.ToString());
                    Assert.Equal((short)1, paid.ispayment);
                    Assert.Equal(120.5m, paid.payvalue);
                    Assert.Equal(new DateTime(2026, 12, 31), paid.payendtime);

                    // editing the user's form keeps the payment
                    Served.Post(admin, "User/Update", "FormData", Served.Json(new { id = user, sysname, username = "改名" }));
                    var edited = Served.Post<T_Users>(admin, "User/GetUser", "id", user.ToString());
                    Assert.Equal((short)1, edited.ispayment);
                    Assert.Equal(120.5m, edited.payvalue);

                    // Clearing the payment sets ispayment to 0 and nulls payvalue and payendtime.
                    Served.Post(admin, "Payment/SetNo", "id", user.ToString());
                    var unpaid = Served.Post<T_Users>(admin, "User/GetUser", "id", user.ToString());
                    Assert.Equal((short)0, unpaid.ispayment);
                    Assert.Null(unpaid.payvalue);
                    Assert.Null(unpaid.payendtime);

                    // The cleared payment must leave exactly one history row carrying the old
                    // value and start time.
                    var his = Served.Post<TableResult<E_PaymentHis>>(admin, "Payment/GetHis", "query", Served.Query(), "userid", user.ToString()).data.Single();
                    Assert.Equal(120.5m, his.payvalue);
                    Assert.Equal(new DateTime(2026, 1, 1), his.authstarttime);
                }
                finally
                {
                    // History rows are not removed by the Fixture, so they are deleted here before
                    // the user goes.
                    DBFactory.AdminDbAccess.Delete<E_PaymentHis>(s => s.userid == user);
                }
            }
        }
    }
}
