using System.Web.Mvc;
using GARVIVEX.Web;

namespace AgriWeb.Controllers
{
    /// <summary>
    /// 登录后的主页面(默认路由 Home/Index): 主框架, 菜单为 CommonWeb 给出的当前用户入口
    /// </summary>
    public class HomeController : BaseController
    {
        public ActionResult Index()
        {
            ViewBag.UserName = CurrentUser.UserName;
            return View();
        }
    }
}
