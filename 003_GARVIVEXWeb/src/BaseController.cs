/*
 * Base for the site's MVC controllers. It rejects requests without a logged-in user unless a
 * subclass sets AllowAnonymous, and it exposes the user resolved from the authentication ticket.
 * It also serialises results and form models with ServiceStack.Text.
 */
using System;
using System.Web.Mvc;
using ServiceStack.Text;

namespace GARVIVEX.Web
{
    /// <summary>
    /// 控制器基类: 登录检查, 当前用户, JSON 输出与表单模型
    /// </summary>
    public class BaseController : Controller
    {
        private UserInfo currentUser;

        /// <summary>
        /// 是否允许未登录访问
        /// </summary>
        protected virtual bool AllowAnonymous
        {
            get { return false; }
        }

        /// <summary>
        /// 当前登录用户(由登录凭据中的 token 取得), 未登录为 null
        /// </summary>
        public UserInfo CurrentUser
        {
            get
            {
                // Resolved once per controller instance from the identity name, which holds the
                // token; later reads reuse it.
                if (currentUser == null && User != null && User.Identity != null && User.Identity.IsAuthenticated)
                    currentUser = UserInfo.FromToken(User.Identity.Name);
                return currentUser;
            }
        }

        protected override void OnAuthorization(AuthorizationContext filterContext)
        {
            base.OnAuthorization(filterContext);
            // Setting a 401 result here stops the action from running; overriding AllowAnonymous
            // to true opens every action of that controller.
            if (!AllowAnonymous && CurrentUser == null)
                filterContext.Result = new HttpUnauthorizedResult();
        }

        public string JsonText()
        {
            // Gives {"flag":"Success","msg":""}.
            return JsonText(string.Empty, ResultFlag.Success);
        }

        public string JsonText(string msg, ResultFlag flag = ResultFlag.Success)
        {
            // A string argument binds to this overload, not to JsonText(object), so plain text is
            // always wrapped as a message.
            return JsonSerializer.SerializeToString(new ResultInfo() { flag = flag.ToString(), msg = msg });
        }

        public string JsonText(object data)
        {
            if (data == null) return "null";
            // Serialising by runtime type includes the properties of derived classes; null gives
            // the literal null.
            return JsonSerializer.SerializeToString(data, data.GetType());
        }

        /// <summary>
        /// 表单字段 FormData 中的模型
        /// </summary>
        public T GetFormModel<T>()
        {
            return GetFormModel<T>(Request.Form["FormData"]);
        }

        public T GetFormModel<T>(string json)
        {
            // Missing or empty JSON gives default(T), which is null for classes.
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonSerializer.DeserializeFromString<T>(json);
        }

        public string GetModelString<T>(T model)
        {
            return JsonSerializer.SerializeToString<T>(model);
        }

        /// <summary>
        /// 操作结果
        /// </summary>
        public class ResultInfo
        {
            public string flag { get; set; }
            public string msg { get; set; }
        }
    }
}
