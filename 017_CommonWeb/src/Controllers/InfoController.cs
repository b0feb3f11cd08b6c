/*
 * Serves info posts from the admin database: a publish page, a receive page, save-time
 * preparation, read tracking and a filtered listing. Before saving, the main image comes from the
 * first image tag in the content, and the plain-text copy is cut to 100 characters. Reading a post
 * records a history row for the current user and then returns the record. The listing builds a
 * parameterized where clause from a keyword and, for users who are not super admins, from their
 * organizations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using GARVIVEX.Base;
using GARVIVEX.Data;
using GARVIVEX.Web;
using AgriAdmin.Model;
using GARVIVEX.Data.Condition;

namespace CommonWeb.Controllers
{
    public class InfoController : FormController<T_Infos>
    {
        // GET: /Info/

        public ActionResult Pub()
        {
            return View();
        }

        public ActionResult Receive()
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
                return "id,title,mainimage,receivenames,crttime,crtuser";
            }
        }

        protected override void BeforeSave(T_Infos model)
        {
            string picSrc = string.Empty;
            //取富文本中第一张图片的地址作为主图
            if (model.content.IndexOf("&lt;img") != -1)
            {
                // The content holds HTML-escaped markup, so the search looks for "&lt;img" and
                // then the next src=" after it; for example, content &lt;img src="a.png" gives
                // a.png.
                string temp = model.content.Substring(model.content.IndexOf("&lt;img") + "&lt;img".Length);
                if (temp.IndexOf("src=\"") != -1)
                {
                    temp = temp.Substring(temp.IndexOf("src=\"") + "src=\"".Length);
                    // A closing quote at position 0, meaning an empty src, leaves picSrc empty.
                    if (temp.IndexOf("\"") > 0)
                        picSrc = temp.Substring(0, temp.IndexOf("\""));
                }
            }
            if (model.contenttext.Length > 100) model.contenttext = model.contenttext.Substring(0, 100);
            // When no image is found, mainimage is overwritten with an empty string.
            model.mainimage = picSrc;
        }

        public string Read(int id)
        {
            var userid = CurrentUser.ID;
            //保存阅读者历史
            DBFactory.AdminDbAccess.Add(new E_InfoReadHistory() { infoid = id, userid = userid, crttime = System.DateTime.Now });

            return Get(id);
        }

        //查询我的信息

        public string QueryMyInfo(string query)
        {
            var user = CurrentUser;
            var whereSql = " 1=1 ";
            var par = new List<GARVIVEX.Data.PreParam>();
            var qkey = Request.Form["qkey"];
            if (!string.IsNullOrEmpty(qkey))
            {
                whereSql += " and (title like @title or content like @content) ";
                par.Add(new PreParam("title", "%" + qkey + "%"));
                par.Add(new PreParam("content", "%" + qkey + "%"));
            }
            // Super admins skip the recipient filter and see every record that matches the
            // keyword.
            if (Config.SupAdmins.Contains(user.ID.Value) == false)//管理员除外
            {
                if (user.Orgs.Count > 0)
                {
                    whereSql += " and (";
                    var index = 0;
                    foreach (var userorg in user.Orgs)
                    {
                        // receiveids is matched as a comma-separated list: org 5 gives the
                        // patterns "5,%" for the first entry and "%,5,%" for a later entry.
                        var orgid = userorg.ID.ToString() + ",";
                        var parName = "receiveid" + index++;
                        whereSql += " receiveids like @" + parName + " or receiveids like @" + parName + "s or";
                        par.Add(new PreParam(parName, orgid + "%"));
                        par.Add(new PreParam(parName + "s", "%," + orgid + "%"));
                    }
                    // This last condition closes the group, so records with no recipients are
                    // visible to every user.
                    whereSql += " receiveids is null)";
                }
                else
                    whereSql += " and receiveids is null";
            }
            //查询字段明细
            TableQuery tableQuery = GetFormModel<TableQuery>(query);
            TableResult<T_Infos> result = null;

            // Only the columns listed in QueryField are returned.
            result = DB.Query<T_Infos>(tableQuery, whereSql, QueryField, TableName, par.ToArray());

            return JsonText(result);
        }
    }

}
