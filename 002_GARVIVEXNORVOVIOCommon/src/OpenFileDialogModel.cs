using System.Windows.Interop;
using System.Windows;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 打开文件数据类
    /// </summary>
    public class OpenFileDialogModel : FileDialogModel
    {
        #region 公共属性

        /// <summary>
        /// 是否允许同时打开多个文件
        /// </summary>
        public bool Multiselect { get; set; }

        /// <summary>
        /// 是否选中仅可读
        /// </summary>
        public bool ReadOnlyChecked { get; set; }

        /// <summary>
        /// 显示仅可读选项
        /// </summary>
        public bool ShowReadOnly { get; set; }

        #endregion

    }
}
