/*
 * Registers the CoopOrg MVC area so its controllers answer URLs of the form
 * CoopOrg/controller/action/id.
 */
using System.Web.Mvc;

namespace AgriWeb.Areas.CoopOrg
{
    public class CoopOrgAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "CoopOrg";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            // The action defaults to Index and id is optional, so CoopOrg/Statis resolves to
            // Index.
            context.MapRoute(
                "CoopOrg_default",
                "CoopOrg/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
