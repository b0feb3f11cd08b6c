/*
 * Serves the app-info publishing page on top of the generic form controller. It sends data access
 * to the admin database and limits list queries to five columns. Before each save it fills the
 * main image and a short summary from the submitted content.
 */
using System.Web.Mvc;
using AgriAdmin.Model;
using GARVIVEX.Data;
using GARVIVEX.Web;

namespace CommonWeb.Controllers
{
    public class APPInfoController : FormController<E_AppInfos>
    {
        public ActionResult InfoPub()
        {
            return View();
        }
        public override IDbAccess DB
        {
            get
            {
                return DBFactory.AdminDbAccess;
            }
        }
        public override string QueryField
        {
            get
            {
                return "id,title,mainimage,crttime,crtuser";
            }
        }
        protected override void BeforeSave(E_AppInfos model)
        {
            string picSrc = string.Empty;
            //取富文本中第一张图片的地址作为主图
            if (model.content.IndexOf("&lt;img") != -1)
            {
                // The content arrives HTML-escaped, so the tag is searched as "&lt;img". For
                // 'x&lt;img src="a.png" /&gt;' this cut leaves ' src="a.png" /&gt;', the next
                // leaves 'a.png" /&gt;', and the quote cut yields "a.png".
                string temp = model.content.Substring(model.content.IndexOf("&lt;img") + "&lt;img".Length);
                if (temp.IndexOf("src=\"") != -1)
                {
                    temp = temp.Substring(temp.IndexOf("src=\"") + "src=\"".Length);
                    // The check is > 0, so an empty src="" leaves picSrc empty.
                    if (temp.IndexOf("\"") > 0)
                        picSrc = temp.Substring(0, temp.IndexOf("\""));
                }
            }
            if (model.contenttext.Length > 100) model.contenttext = model.contenttext.Substring(0, 100);
            // This is always assigned, so content without an image clears any earlier main image.
            model.mainimage = picSrc;
        }
    }
}
