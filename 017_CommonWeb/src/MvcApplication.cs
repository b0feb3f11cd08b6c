/*
 * Runs once at application start: registers areas, global filters and routes, then sets
 * ServiceStack.Text to serialize dates as ISO 8601 date-time strings.
 */
using GARVIVEX.Web;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using ServiceStack.Text;

namespace CommonWeb
{
    // 注意: 有关启用 IIS6 或 IIS7 经典模式的说明，
    // 请访问 http://go.microsoft.com/?LinkId=9394801

    public class MvcApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            JsConfig.DateHandler = ServiceStack.Text.DateHandler.ISO8601DateTime;
        }
    }
}
