using System.ComponentModel;
using System.Windows.Interop;
using System.Windows;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 文件对话框数据类
    /// </summary>
    public class FileDialogModel
    {
        #region 公共属性

        /// <summary>
        /// 搜索不存在的文件时是否添加扩展名
        /// </summary>
        public bool AddExtension
        {
            get { return this.mAddExtension; }
            set { this.mAddExtension = value; }
        }


        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        public bool CheckFileExists
        {
            get { return this.mCheckFileExists; }
            set { this.mCheckFileExists = value; }
        }

        /// <summary>
        /// 检查文件路径是否有效
        /// </summary>
        public bool CheckPathExists
        {
            get { return this.mCheckPathExists; }
            set { this.mCheckPathExists = value; }
        }

        /// <summary>
        /// 默认扩展名
        /// </summary>
        public string DefaultExt { get; set; }

        /// <summary>
        /// 取消快捷方式引用，返还快捷方式的目录
        /// </summary>
        public bool DereferenceLinks
        {
            get { return this.mDereferenceLinks; }
            set { this.mDereferenceLinks = value; }
        }


        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件名称（完整路径）
        /// </summary>
        public string[] FileNames { get; set; }

        /// <summary>
        /// 文件过滤器
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// 当前过滤器（对应一个具体的文件类型）
        /// </summary>
        public int FilterIndex
        {
            get { return this.mFilterIndex; }
            set { this.mFilterIndex = value; }
        }


        /// <summary>
        /// 获取文件打开的目录
        /// </summary>
        public string InitialDirectory { get; set; }


        /// <summary>
        /// 不包括路径的文件名
        /// </summary>
        public string SafeFileName { get; set; }

        /// <summary>
        /// 不包括路径的多个文件名
        /// </summary>
        public string[] SafeFileNames { get; set; }

        /// <summary>
        /// 文件对话框标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 验证文件名是否有效
        /// </summary>
        public bool ValidateNames { get; set; }

        #endregion


        #region 公共事件

        /// <summary>
        /// 提交对话框内容以后禁止对话框关闭
        /// </summary>
        public CancelEventHandler FileOk;

        #endregion


        #region 保护属性

        /// <summary>
        /// 文件对话框选项
        /// </summary>
        protected int Options { get; set; }

        #endregion


        #region 字段定义

        /// <summary>
        /// 搜索不存在的文件时是否添加扩展名
        /// </summary>
        private bool mAddExtension = true;

        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        private bool mCheckFileExists = false;

        /// <summary>
        /// 检查文件路径是否有效
        /// </summary>
        private bool mCheckPathExists = true;

        /// <summary>
        /// 取消所有快捷方式连接项
        /// </summary>
        private bool mDereferenceLinks = false;

        /// <summary>
        /// 选择过滤文件类型的列表数组的下标
        /// </summary>
        private int mFilterIndex = 1;

        #endregion
    }
}
