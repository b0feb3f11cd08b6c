using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using CommonWeb.Controllers;
using GARVIVEX.Base;
using ServiceStack.Text;
using Xunit;

// the tests share one login host and its rate-limit counter
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommonWeb.Tests
{
    /// <summary>
    /// Runs CommonWeb's LoginController in an ASP.NET application domain set up like the served app
    /// (its web.config, copied to site/): the forms cookie it sets is one the served app reads.
    /// </summary>
    public class LoginHost : MarshalByRefObject
    {
        private LoginController NewLogin()
        {
            var ctx = new HttpContext(new HttpRequest("", "http://127.0.0.1/CommonWeb/Login", ""), new HttpResponse(new StringWriter()));
            HttpContext.Current = ctx;
            var controller = new LoginController();
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(ctx), new RouteData(), controller);
            return controller;
        }

        /// <summary>
        /// Asks a captcha image, returns its code (as the app keeps it)
        /// </summary>
        public string Captcha()
        {
            NewLogin().VerifyCode();
            return (string)CacheHelper.GetObject(CacheHelper.SysCache, "VerifyCode_" + IpHelper.GetClientIPv4Address());
        }

        /// <summary>
        /// DoLogin's answer, or "throw: message"; cookie: the forms cookie set (null if none)
        /// </summary>
        public string DoLogin(string sysname, string pwd, string code, out string cookie)
        {
            cookie = null;
            try
            {
                var answer = NewLogin().DoLogin(sysname, pwd, code);
                var cookies = HttpContext.Current.Response.Cookies;
                cookie = Array.IndexOf(cookies.AllKeys, ".AGRIAUTH") >= 0 ? cookies[".AGRIAUTH"].Value : null;
                return answer;
            }
            catch (Exception ex)
            {
                return "throw: " + ex.Message;
            }
        }

        public string DoReset(string sysname, string pwd, string newPwd, string code)
        {
            return NewLogin().DoReset(sysname, pwd, newPwd, code);
        }

        public void ResetRateLimit()
        {
            CacheHelper.Remove(CacheHelper.SysCache, "OneAction_" + IpHelper.GetClientIPv4Address());
        }
    }

    /// <summary>
    /// The CommonWeb that web/start.sh serves (appSettings CommonWebUrl) and the logins for it.
    /// </summary>
    static class Served
    {
        public static readonly string Url = ConfigurationManager.AppSettings["CommonWebUrl"];

        private static LoginHost host;

        public static LoginHost Host
        {
            get
            {
                if (host == null)
                {
                    // site/: the app's web.config (copied by the build) and a bin/ with the assemblies of the tests
                    var site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
                    var bin = Directory.CreateDirectory(Path.Combine(site, "bin")).FullName;
                    foreach (var dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                        File.Copy(dll, Path.Combine(bin, Path.GetFileName(dll)), true);
                    host = (LoginHost)ApplicationHost.CreateApplicationHost(typeof(LoginHost), "/CommonWeb", site);
                }
                return host;
            }
        }

        /// <summary>
        /// Logs in (captcha read from the host), returns the forms cookie
        /// </summary>
        public static string Login(string sysname, string pwd)
        {
            Host.ResetRateLimit();
            string cookie;
            var answer = Host.DoLogin(sysname, pwd, Host.Captcha(), out cookie);
            Assert.Equal("Success", Parse(answer)["flag"]);
            return cookie;
        }

        private static string admin;

        /// <summary>
        /// The seeded administrator's cookie
        /// </summary>
        public static string Admin
        {
            get { return admin ?? (admin = Login("admin", "123456")); }
        }

        public static Dictionary<string, string> Parse(string json)
        {
            return JsonSerializer.DeserializeFromString<Dictionary<string, string>>(json);
        }

        private static HttpClient Client(string cookie)
        {
            var client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = false });
            if (cookie != null)
                client.DefaultRequestHeaders.Add("Cookie", ".AGRIAUTH=" + cookie);
            return client;
        }

        /// <summary>
        /// POSTs form fields (name, value, ...) to Controller/Action of the served app, returns the answer (throws on a status other than 200)
        /// </summary>
        public static string Post(string cookie, string action, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            using (var client = Client(cookie))
            {
                var res = client.PostAsync(Url + action, new FormUrlEncodedContent(form)).Result;
                var text = res.Content.ReadAsStringAsync().Result;
                if (res.StatusCode != HttpStatusCode.OK)
                    throw new HttpRequestException(action + ": " + (int)res.StatusCode);
                return text;
            }
        }

        public static T Post<T>(string cookie, string action, params string[] fields)
        {
            return JsonSerializer.DeserializeFromString<T>(Post(cookie, action, fields));
        }

        public static T Get<T>(string cookie, string action)
        {
            var res = Send(cookie, new HttpRequestMessage(HttpMethod.Get, Url + action));
            Assert.Equal(HttpStatusCode.OK, res.StatusCode);
            return JsonSerializer.DeserializeFromString<T>(res.Content.ReadAsStringAsync().Result);
        }

        public static HttpResponseMessage Send(string cookie, HttpRequestMessage request)
        {
            using (var client = Client(cookie))
                return client.SendAsync(request).Result;
        }

        public static string Json(object o)
        {
            return JsonSerializer.SerializeToString(o, o.GetType());
        }

        public static string Query(string search = "")
        {
            return Json(new { limit = 100, offset = 0, search });
        }

        /// <summary>
        /// A name no earlier run used
        /// </summary>
        public static string Unique(string prefix)
        {
            return prefix + DateTime.Now.Ticks % 1000000000;
        }
    }
}
