/*
 * Adds save options to FileDialogModel: CreatePrompt is an auto-property starting false, and
 * OverwritePrompt is backed by mOverwritePrompt, which starts true.
 */
using System.Windows.Interop;
using System.Windows;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 保存文件数据类
    /// </summary>
    public class SaveFileDialogModel : FileDialogModel
    {
        #region 公共属性

        /// <summary>
        /// 产生新文件
        /// </summary>
        public bool CreatePrompt { get; set; }

        /// <summary>
        /// 覆盖提交
        /// </summary>
        public bool OverwritePrompt
        {
            // Returns the field's starting value of true until a caller sets it.
            get { return this.mOverwritePrompt; }
            set { this.mOverwritePrompt = value; }
        }

        #endregion


        #region 字段定义

        /// <summary>
        /// 覆盖提交
        /// </summary>
        private bool mOverwritePrompt = true;

        #endregion

    }
}
