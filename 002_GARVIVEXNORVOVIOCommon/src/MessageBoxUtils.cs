/*
 * Shows the application's alert and confirmation dialogs through Telerik RadWindow. The four Show
 * methods differ only in the header they look up by resource key before calling AlertRadWindow,
 * and every caption and button label comes from ResourceUtils, so display text is changed in
 * resources rather than here. ShowConfirm hands the caller's handler to the dialog, which is the
 * only way the caller learns the user's choice.
 */
using GARVIVEX.Common;
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 消息窗体工具类，统一显示提示内容
    /// </summary>
    public class MessageBoxUtils
    {
        /// <summary>
        /// 显示提示信息
        /// </summary>
        /// <param name="strContent">信息内容</param>
        public static void ShowInfo(string strContent)
        {
            AlertRadWindow(strContent, ResourceUtils.GetResourceString("MessageBox_Tip"));
        }

        /// <summary>
        /// 显示异常信息
        /// </summary>
        /// <param name="strContent">信息内容</param>
        public static void ShowException(string strContent)
        {
            AlertRadWindow(strContent, ResourceUtils.GetResourceString("MessageBox_Exception"));
        }

        /// <summary>
        /// 显示失败信息
        /// </summary>
        public static void ShowFailure(string strContent)
        {
            AlertRadWindow(strContent, ResourceUtils.GetResourceString("MessageBox_Failure"));
        }

        /// <summary>
        /// 显示成功信息
        /// </summary>
        /// <param name="strContent">信息内容</param>
        public static void ShowSuccess(string strContent)
        {
            AlertRadWindow(strContent, ResourceUtils.GetResourceString("MessageBox_Success"));
        }

        /// <summary>
        /// 弹出确认信息
        /// </summary>
        /// <param name="strContent">信息内容</param>
        /// <param name="closed">确认按钮回调方法</param>
        public static void ShowConfirm(string strContent, EventHandler<Telerik.Windows.Controls.WindowClosedEventArgs> closed)
        {
            // Closed runs whenever the dialog closes, through OK or Cancel, so the handler has to
            // check the DialogResult in its arguments rather than assume confirmation.
            RadWindow.Confirm(new DialogParameters
            {
                Owner = AppBase.MainWindow,
                Header = ResourceUtils.GetResourceString("MessageBox_Confirm"),
                Content = strContent,
                OkButtonContent = ResourceUtils.GetResourceString("MessageBox_OkButton_Content"),
                CancelButtonContent = ResourceUtils.GetResourceString("MessageBox_CancleButton_Content"),
                Closed = closed
            });
        }

        /// <summary>
        /// 弹出RadAlert窗口
        /// </summary>
        /// <param name="strContent">弹框内容</param>
        /// <param name="header">弹框标题</param>
        private static void AlertRadWindow(string strContent, string header)
        {
            // Alerts show a single OK button whose label comes from resources; no result is passed
            // back to the caller.
            RadWindow.Alert(new DialogParameters
            {
                Owner = AppBase.Current.MainWindow,
                Content = strContent,
                Header = header,
                OkButtonContent = ResourceUtils.GetResourceString("MessageBox_OkButton_Content"),
            });
        }
    }
}
