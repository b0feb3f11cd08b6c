/*
 * Returns the calling client's address for the current web request. It prefers the first
 * X-Forwarded-For entry and turns loopback and IPv4-mapped IPv6 forms into plain IPv4 text.
 */
using System.Net;
using System.Net.Sockets;
using System.Web;

namespace GARVIVEX.Base
{
    public static class IpHelper
    {
        /// <summary>
        /// 当前请求客户端的 IPv4 地址（经代理时取 X-Forwarded-For 的第一个）
        /// </summary>
        public static string GetClientIPv4Address()
        {
            var context = HttpContext.Current;
            // Outside a request, such as on a background thread, the loopback address is returned.
            if (context == null)
                return "127.0.0.1";
            var ip = context.Request.Headers["X-Forwarded-For"];
            if (string.IsNullOrEmpty(ip))
                ip = context.Request.UserHostAddress;
            else
                ip = ip.Split(',')[0].Trim();
            IPAddress address;
            // Text that does not parse as an address is passed back unchanged.
            if (!IPAddress.TryParse(ip, out address))
                return ip;
            if (IPAddress.IsLoopback(address))
                return "127.0.0.1";
            if (address.AddressFamily == AddressFamily.InterNetworkV6 && address.IsIPv4MappedToIPv6)
                return address.MapToIPv4().ToString();
            return address.ToString();
        }
    }
}
