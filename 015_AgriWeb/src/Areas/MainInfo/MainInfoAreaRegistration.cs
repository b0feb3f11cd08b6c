/*
 * Registers the MainInfo area with routes of the form MainInfo/{controller}/{action}/{id}; the
 * action defaults to Index and id is optional, while controller must be given.
 */
using System.Web.Mvc;

namespace AgriWeb.Areas.MainInfo
{
    public class MainInfoAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "MainInfo";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "MainInfo_default",
                "MainInfo/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
