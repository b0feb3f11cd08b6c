/*
 * Handles sign-in before authentication. It covers a verification image whose code is cached under
 * a key built from the client's IPv4 address, login and password reset that both check that code
 * and the credentials, and logout that drops the cached user and the forms cookie. CheckVCode
 * removes the cached code whether or not it matched, so each attempt needs a fresh image from
 * VerifyCode.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using GARVIVEX.Web;
using GARVIVEX.Base;
using GARVIVEX.Data.Condition;
using AgriAdmin.Model;
using GARVIVEX.Data;

namespace CommonWeb.Controllers
{
    public class LoginController : BaseController
    {
        protected override bool AllowAnonymous
        {
            get
            {
                return true;
            }
        }
        // GET: /Login/

        public ActionResult Index()
        {
            ViewBag.MainPage = Config.MainUrl;
            return View();
        }

        public ActionResult ResetPwd()
        {           
            return View();
        }

        public ActionResult VerifyCode()
        {
            // CheckVCode rebuilds this same key, so the two must stay identical.
            string vsession = "VerifyCode_" + IpHelper.GetClientIPv4Address();
            string code = null;
            var codeImg = new GARVIVEX.Base.VerifyCodeGenerator().CreateVerifyCode(out code);
            // The generated image is redrawn at 120x35 pixels and then written to the response as
            // BMP.
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(codeImg, 120, 35);
            // The cached code lives for ten minutes (TicksPerMinute * 10).
            CacheHelper.PushObject(CacheHelper.SysCache, vsession, code, new TimeSpan(TimeSpan.TicksPerMinute * 10));
            Response.Clear();
            Response.ContentType = "image/bmp";
            image.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Bmp);
            // The image is already written to OutputStream, so nothing else is rendered.
            return new EmptyResult();
        }

        public string DoLogin(string SysName, string UserPwd, string VCode)
        {
            // 防止暴力破解密码,限制登录
            if (!AuthHelper.CheckExecute("OneAction_", 60, 20))
            {
                return JsonText("您的操作过于频繁！", ResultFlag.Busy);
            }
            //验证可用性          
            if (string.IsNullOrEmpty(SysName))
                return JsonText("用户名不能为空！", ResultFlag.Error);
            // A wrong code ends in an exception here, not in a JSON result.
            if (CheckVCode(VCode) == false)
                throw new Exception("验证码错误！");            
            var user = AuthHelper.CheckUser(SysName, UserPwd);
            if (user == null)
                return JsonText("用户名或密码错误！", ResultFlag.Error);
            Login(user);
            return JsonText("登录成功！");
        }

        public string DoReset(string SysName, string UserPwd, string NewUserPwd, string VCode)
        {
            //验证可用性          
            if (string.IsNullOrEmpty(SysName))
                return JsonText("用户名不能为空！", ResultFlag.Error);
            if (CheckVCode(VCode) == false)
                return JsonText("验证码错误！", ResultFlag.Error);             
            var user = AuthHelper.CheckUser(SysName, UserPwd);
            if (user == null)
                return JsonText("用户名或密码错误！", ResultFlag.Error);  
            // The stored value is the SHA1 hash of SysName joined with the new password. For name
            // "a" and password "b", the hashed input is "ab".
            var pwd = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(SysName + NewUserPwd, "SHA1");
            user.passwords = pwd;            
            // The update goes through adminDB, which is DBFactory.DefaultDbAccess, not
            // AdminDbAccess.
            adminDB.Update(user);
            return JsonText("重置成功！");
        }

        public string DoLogOut()
        {
            var user = CurrentUser;
            // The cache entry is keyed by the same token that Login puts in the auth cookie.
            CacheHelper.Remove(CacheHelper.SysCache, user.GetToken());
            System.Web.Security.FormsAuthentication.SignOut();            
            return JsonText("注销成功！");
        }

        private bool CheckVCode(string vcode)
        {
            string sessionName = "VerifyCode_" + IpHelper.GetClientIPv4Address();
            object vsession = CacheHelper.GetObject(CacheHelper.SysCache, sessionName);
            if (vsession == null || string.IsNullOrEmpty(vsession.ToString())) return false;
            // The check ignores case, so "AbC" matches "abc". A null vcode fails.
            bool pass = vcode != null && vsession.ToString().ToLower() == vcode.ToLower();
            CacheHelper.Remove(CacheHelper.SysCache, sessionName);
            return pass;
        }

        private void Login(T_Users tUser)
        {
            UserInfo user = UserInfo.ConvertUser(tUser);
            // The cookie is set only when RefreshCache succeeds. Otherwise no cookie is issued and
            // an exception is thrown.
            bool isSuccess = user.RefreshCache();
            if (isSuccess)
            {
                //为此次登录生成唯一的“Key”                              
                System.Web.Security.FormsAuthentication.SetAuthCookie(user.GetToken(), true);
            }
            else
            {
                throw new Exception("登录异常！");
            }
        }


        private IDbAccess adminDB = DBFactory.DefaultDbAccess;
    }
}
