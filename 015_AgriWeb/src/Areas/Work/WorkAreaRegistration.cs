/*
 * Registers the Work area with two routes: the first matches Work/{controller} with an optional
 * action, and the second adds a type segment, which Index receives as its type argument.
 */
using System.Web.Mvc;

namespace AgriWeb.Areas.Work
{
    public class WorkAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "Work";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "Work_default",
                "Work/{controller}/{action}",
                new { action = "Index", id = UrlParameter.Optional }
            );
            // Only URLs with a fourth segment reach this route, because the first route takes at
            // most three.
            context.MapRoute(
              "Work_type",
              "Work/{controller}/{action}/{type}",
              new { action = "Index", id = UrlParameter.Optional }
          );
        }
    }
}
