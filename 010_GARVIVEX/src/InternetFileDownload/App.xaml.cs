/*
 * Forces English culture and string resources, then scans the command line for a "-name" value and
 * opens the matching download window as a modal dialog. Startup ends once that window closes.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows;
using log4net;

namespace InternetFileDownload
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Static field initializers run before the constructor, so _log already exists when it
            // is handed to AppBase.
            AppBase.Log = _log;
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resource/String/en.xaml", UriKind.RelativeOrAbsolute) });
            string appName = "";
            // The bound stops one short, so a trailing "-name" with no value is skipped; if the
            // flag repeats, the last value wins.
            for (int i = 0;i < e.Args.Length-1;i++)
            {
                if (e.Args[i]=="-name")
                {
                    appName = e.Args[i + 1];
                }
            }
            // The value is lowercased before each comparison, so "GNSS" and "gnss" pick the same
            // window. An empty or unrecognised name passes every check and reaches the final
            // branch.
            if (appName.ToLower()=="ftp")
            {
                var window = new GARVIVEX.NORVOVIO.Tools.View.FtpFileDownloadWindow();
                window.ShowDialog();
                return;
            }
            if (appName.ToLower() == "gnss")
            {
                var window = new GARVIVEX.NORVOVIO.Tools.View.GnssFileDownloadWindow();
                window.ShowDialog();
                return;
            }
            if (appName.ToLower() == "gis")
            {
                var window = new GARVIVEX.NORVOVIO.Tools.View.GisFileDownloadWindow();
                window.ShowDialog();
                return;
            }
            var ftpWindow = new GARVIVEX.NORVOVIO.Tools.View.FtpFileDownloadWindow();
            ftpWindow.ShowDialog();
        }

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
