/*
 * Maps URLs as controller/action/id, with action defaulting to Index and id optional, after
 * excluding .axd resource requests from routing.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace CommonWeb
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}", 
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
