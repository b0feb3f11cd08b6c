/*
 * Tests login on both sides: the forms cookie made in the local host must open the served app, and
 * the captcha is a BMP image. Wrong captchas, wrong passwords and floods of tries are all refused.
 * The tests share the host's rate-limit counter, so each resets it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using AgriAdmin.Model;
using Xunit;

namespace CommonWeb.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Mirrors the GetEntryInfos JSON; enties is spelled as the answer names it.
        /// </summary>
        class EntryInfos
        {
            public List<T_Entrys> enties { get; set; }
            public string UserName { get; set; }
        }

        [Fact]
        public void AdminLoginIsAcceptedByTheServedApp()
        {
            var cookie = Served.Login("admin", "123456");

            var infos = Served.Post<EntryInfos>(cookie, "OrgAuth/GetEntryInfos");
            Assert.Equal("系统管理员", infos.UserName);
            Assert.Contains(infos.enties, e => e.url == "/CommonWeb/User/Edit");
            // without the cookie the page sends to the login
            var res = Served.Send(null, new HttpRequestMessage(HttpMethod.Get, Served.Url + "User/Edit"));
            Assert.Equal(302, (int)res.StatusCode);
            Assert.Contains("/CommonWeb/Login", res.Headers.Location.ToString());
        }

        [Fact]
        public void CaptchaAnswersOnlyTheImage()
        {
            var res = Served.Send(null, new HttpRequestMessage(HttpMethod.Get, Served.Url + "Login/VerifyCode"));
            var bytes = res.Content.ReadAsByteArrayAsync().Result;
            Assert.Equal("image/bmp", res.Content.Headers.ContentType.MediaType);
            Assert.Equal((byte)'B', bytes[0]);
            Assert.Equal((byte)'M', bytes[1]);
            // A BMP header stores the file size as a little-endian int32 at offset 2.
            Assert.Equal(bytes.Length, BitConverter.ToInt32(bytes, 2));
        }

        [Fact]
        public void WrongCaptchaOrPasswordIsRefused()
        {
            var host = Served.Host;
            host.ResetRateLimit();
            string cookie;
            var code = host.Captcha();
            // Picks a code that surely differs from the real one: if the code is "2222", "3333" is
            // sent.
            Assert.StartsWith("throw: ", host.DoLogin("admin", "123456", code == "2222" ? "3333" : "2222", out cookie));
            // the captcha is used up by the failed try
            Assert.StartsWith("throw: ", host.DoLogin("admin", "123456", code, out cookie));
            Assert.Null(cookie);

            // A lower-cased right captcha passes, so the wrong password gives an "Error" flag
            // rather than a throw.
            Assert.Equal("Error", Served.Parse(host.DoLogin("admin", "1234567", host.Captcha().ToLower(), out cookie))["flag"]);
            Assert.Null(cookie);
        }

        [Fact]
        public void TooManyTriesInAMinuteAreRefused()
        {
            var host = Served.Host;
            host.ResetRateLimit();
            string cookie;
            try
            {
                // Twenty failed tries fill the limit; the 21st is refused as "Busy" even with
                // right credentials.
                for (int i = 0; i < 20; i++)
                    Assert.Equal("Error", Served.Parse(host.DoLogin("", "x", "x", out cookie))["flag"]);
                Assert.Equal("Busy", Served.Parse(host.DoLogin("admin", "123456", host.Captcha(), out cookie))["flag"]);
                Assert.Null(cookie);
            }
            finally
            {
                // Resetting here keeps later tests from starting as Busy.
                host.ResetRateLimit();
            }
        }
    }
}
