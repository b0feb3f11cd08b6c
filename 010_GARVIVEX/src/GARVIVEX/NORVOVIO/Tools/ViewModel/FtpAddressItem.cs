/*
 * One remembered FTP server: the address as typed (host[:port][/path]) with its user name and
 * password, kept in FtpFileDownloadConfig.FtpAddress and stored with it as XML.
 */
namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public class FtpAddressItem
    {
        /// <summary>
        /// FTP 地址
        /// </summary>
        public string Uri { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord { get; set; }
    }
}
