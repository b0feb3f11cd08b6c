/*
 * Progress of an FTP download batch, shown by SyncProgressBarWindow: which file of how many
 * (Message), the current file's name and size (FileName, MaxValue) and the bytes received so far
 * (Value), which FtpUpDown reports through DownloadDoing. Owner is the window showing it, closed by
 * FtpFileDownloadViewModel when the batch ends.
 */
using System;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public class SyncProgressBarViewModel : ViewModelBase
    {
        private int _filesNumber;

        private string _message;

        private string _fileName;

        private long _maxValue;

        private long _value;

        public object Owner { get; set; }

        /// <summary>
        /// 下载文件总数
        /// </summary>
        public int FilesNumber
        {
            get { return _filesNumber; }
            set { _filesNumber = value; OnPropertyChanged("FilesNumber"); }
        }

        /// <summary>
        /// 进度信息（当前序号/总数）
        /// </summary>
        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        /// <summary>
        /// 当前文件名
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; OnPropertyChanged("FileName"); }
        }

        /// <summary>
        /// 当前文件大小（字节）
        /// </summary>
        public long MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; OnPropertyChanged("MaxValue"); }
        }

        /// <summary>
        /// 当前文件已下载字节数
        /// </summary>
        public long Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }

        /// <summary>
        /// FtpUpDown.FtpDownloadEvent 的处理：记录已下载的字节数
        /// </summary>
        public void DownloadDoing(object sender, FtpUpDown.FtpDownloadEventArgs e)
        {
            Value = e.Number;
        }
    }
}
