/*
 * Serves the List view of the CoopOrg area with no model data.
 */
using System.Web.Mvc;

namespace AgriWeb.Areas.CoopOrg.Controllers
{
    public class StatisController : Controller
    {
        public ActionResult List()
        {
            return View();
        }
    }
}
