using GARVIVEX.NORVOVIO.Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using log4net;

namespace System
{
    /// <summary>
    /// 应用程序基类
    /// </summary>
    public class AppBase
    {
        /// <summary>
        /// 主窗口
        /// </summary>
        public static ContentControl MainWindow
        {
            get { return (ContentControl)_mainWindow; }
            set { _mainWindow = value; }
        }

        // Kept as object: a static field of a WPF type stops the class from loading where WPF is absent (Mono).
        private static object _mainWindow;

        /// <summary>
        /// 当前程序
        /// </summary>
        public static Application Current
        {
            get { return Application.Current; }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public static string CurrentCulureInfo { get; set; }

        /// <summary>
        /// 当前格式化时间 的语言
        /// </summary>
        public static CultureInfo CulureInfoForDateTime { get; set; }

        /// <summary>
        /// 日志
        /// </summary>
        public static ILog Log{get; set;}

        /// <summary>
        /// 主视图模型
        /// </summary>
        public static IMainViewModel MainViewModel
        {
            get { return (IMainViewModel)MainWindow.DataContext; }
        

        }    
    }

    /// <summary>
    /// 语言改变参数类
    /// </summary>
    public class LanguageChangeEventArgs : EventArgs
    {
        /// <summary>
        /// 语言名
        /// </summary>
        public string Language { get; set; }
 
    }
}
