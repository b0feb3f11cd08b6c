/*
 * Registers the BaseInfo MVC area with one route, BaseInfo/{controller}/{action}/{id}, where the
 * action defaults to Index and id may be left out.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace AgriWeb.Areas.BaseInfo
{
    public class BaseInfoAreaRegistration : AreaRegistration 
    {
        public override string AreaName 
        {
            get 
            {
                return "BaseInfo";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context) 
        {
            context.MapRoute(
                "BaseInfo_default",
                "BaseInfo/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional }
            );
        }
    }
}
