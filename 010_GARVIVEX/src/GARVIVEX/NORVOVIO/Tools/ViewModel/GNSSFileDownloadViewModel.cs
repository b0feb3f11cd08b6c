/*
 * Backs a download view that builds a list of GNSS product files for a date range and fetches them
 * over FTP. GetDownloadList walks each day from BeginDate to EndDate and, for each enabled product
 * flag, adds DownloadItemInfo entries. Each entry holds a file name built from the GPStime week
 * and day or from day of year and year, plus a host path picked by matching substrings in
 * FtpAddress. DownloadCommand builds the list on the calling thread, sets the progress range, and
 * starts a task running DownloadFileList. That loop downloads each missing file through FtpUpDown
 * under a 40-second limit and posts status and progress changes through the WPF dispatcher.
 * StopCommand clears _isDownloading, which the loop checks before each item.
 */
using GARVIVEX.NORVOVIO.Common;
using GNSSBase.BaseCls;
using static System.AppBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    /// <summary>
    /// One row of the download list. Only Status raises PropertyChanged; the other fields are set
    /// once when the row is built.
    /// </summary>
    public class DownloadItemInfo : ViewModelBase
    {
        private string _fileName;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private string _fileAddress;
        /// <summary>
        /// FTP文件地址
        /// </summary>
        public string FileAddress
        {
            get { return _fileAddress; }
            set { _fileAddress = value; }
        }

        private string _filePath;
        /// <summary>
        /// 存储路径
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        private string _fileType;
        /// <summary>
        /// 文件类型
        /// </summary>
        public string FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        private string _subType;
        /// <summary>
        /// FTP文件子类型
        /// </summary>
        public string SubType
        {
            get { return _subType; }
            set { _subType = value; }
        }

        private string _status;
        /// <summary>
        /// 下载状态
        /// </summary>
        public string Status
        {
            get { return _status; }
            // Changed from the background download loop, through the dispatcher, so bound views
            // see each state change.
            set { _status = value; OnPropertyChanged("Status"); }
        }

    }
    public partial class GnssFileDownloadViewModel : ViewModelBase
    {
        private string _ftpAddress;
        /// <summary>
        /// FTP地址
        /// </summary>
        public string FtpAddress
        {
            get { return _ftpAddress; }
            set { _ftpAddress = value; OnPropertyChanged("FtpAddress"); }
        }

        private int _downLoadMode;
        /// <summary>
        /// 下载模式 0：固定日期范围 1：时间间隔
        /// </summary>
        public int DownLoadMode
        {
            get { return _downLoadMode; }
            // A value of 0 calls GetDownloadTimeInterval before the field is stored; other values
            // are stored directly.
            set
            {
                if (value == 0)
                {
                    GetDownloadTimeInterval();
                }
                _downLoadMode = value;
            }
        }

        private DateTime _beginDate;
        /// <summary>
        /// 起始日期
        /// </summary>
        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { _beginDate = value; }
        }

        private DateTime _endDate;
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        private string _storagePath;
        /// <summary>
        /// 存储路径
        /// </summary>
        public string StoragePath
        {
            get { return _storagePath; }
            set { _storagePath = value; OnPropertyChanged("StoragePath"); }
        }

        private bool _isEphUitraRapid;
        /// <summary>
        /// 是否下载UitraRapid Eph数据
        /// </summary>
        public bool IsEphUitraRapid
        {
            get { return _isEphUitraRapid; }
            set { _isEphUitraRapid = value; }
        }

        private bool _isEphFast;
        /// <summary>
        /// 是否下载Fast Eph数据
        /// </summary>
        public bool IsEphFast
        {
            get { return _isEphFast; }
            set { _isEphFast = value; }
        }

        private bool _isEphFinal;
        /// <summary>
        /// 是否下载Final Eph数据
        /// </summary>
        public bool IsEphFinal
        {
            get { return _isEphFinal; }
            set { _isEphFinal = value; }
        }

        private bool _isEphBroadCast;
        /// <summary>
        /// 是否下载BroadCast Eph数据
        /// </summary>
        public bool IsEphBroadCast
        {
            get { return _isEphBroadCast; }
            set { _isEphBroadCast = value; }
        }

        private bool _isClkFast;
        /// <summary>
        /// 是否下载CLK Fast数据
        /// </summary>
        public bool IsClkFast
        {
            get { return _isClkFast; }
            set { _isClkFast = value; }
        }

        private bool _isClkFinal;
        /// <summary>
        /// 是否下载CLK Final数据
        /// </summary>
        public bool IsClkFinal
        {
            get { return _isClkFinal; }
            set { _isClkFinal = value; }
        }

        private bool _isPolarMovation;
        /// <summary>
        /// 是否下载极移数据
        /// </summary>
        public bool IsPolarMovation
        {
            get { return _isPolarMovation; }
            set { _isPolarMovation = value; }
        }

        private bool _isHardwareDelay;
        /// <summary>
        /// 是否下载硬件延迟数据
        /// </summary>
        public bool IsHardwareDelay
        {
            get { return _isHardwareDelay; }
            set { _isHardwareDelay = value; }
        }

        private bool _isTidal;
        /// <summary>
        /// 是否下载固体潮改正网格数据
        /// </summary>
        public bool IsTidal
        {
            get { return _isTidal; }
            set { _isTidal = value; }
        }

        private bool _isStationObs;
        /// <summary>
        /// 是否下载观测站数据
        /// </summary>
        public bool IsStationObs
        {
            get { return _isStationObs; }
            set { _isStationObs = value; }
        }

        private string _station;
        /// <summary>
        /// 观测站站名
        /// </summary>
        public string Station
        {
            get { return _station; }
            set { _station = value; }
        }

        /// <summary>
        /// Refilled by GetDownloadList on each DownloadCommand and read by the background loop
        /// while it runs.
        /// </summary>
        private ObservableCollection<DownloadItemInfo> _downloadList;
        /// <summary>
        /// 下载列表
        /// </summary>
        public ObservableCollection<DownloadItemInfo> DownloadList
        {
            get { return _downloadList; }
            set { _downloadList = value; }
        }

        private double _minValue;
        /// <summary>
        /// 下载条最小值
        /// </summary>
        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = value; OnPropertyChanged("MinValue"); }
        }

        private double _maxValue;
        /// <summary>
        /// 下载条最大值
        /// </summary>
        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; OnPropertyChanged("MaxValue"); }
        }

        /// <summary>
        /// Counts finished items; DownloadCommand sets MaxValue to the item count, so Value
        /// reaching MaxValue means every item was handled.
        /// </summary>
        private double _value;
        /// <summary>
        /// 下载条当前进度
        /// </summary>
        public double Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }


        #region 获取下载文件类型
        

        /// <summary>
        /// 选择存储路径
        /// </summary>
        public ICommand ChooseStoragePath
        {
            get
            {
                // Built once and cached in _chooseStoragePath, so later gets return the same
                // command.
                return _chooseStoragePath ??
                       (_chooseStoragePath = new SimpleCommand
                       {
                           CanExecuteDelegate = x =>
                           {
                               return true;
                           },
                           ExecuteDelegate = x =>
                           {
                               try
                               {
                                   System.Windows.Forms.FolderBrowserDialog folderBrowserDialog =
                                       new System.Windows.Forms.FolderBrowserDialog();
                                   folderBrowserDialog.ShowNewFolderButton = false;
                                   folderBrowserDialog.SelectedPath = _storagePath;
                                   if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                   {

                                       // Ensures a trailing backslash, because FilePath values are
                                       // formed by plain concatenation with _storagePath:
                                       // "C:\Data" becomes "C:\Data\", while "C:\" is kept as it
                                       // is.
                                       if (folderBrowserDialog.SelectedPath.LastIndexOf("\\") <
                                           folderBrowserDialog.SelectedPath.Length - 1)
                                       {
                                           _storagePath = folderBrowserDialog.SelectedPath + "\\";
                                       }
                                       else
                                       {
                                           _storagePath = folderBrowserDialog.SelectedPath;
                                       }
                                   }
                               }
                               catch (Exception e)
                               {
                                   Log.Error(e.Message);
                               }
                           }
                       });
            }
        }


        /// <summary>
        /// 拼接查看将要下载的文件
        /// </summary>
        public ICommand DownloadCommand
        {
            get
            {
                return _downloadCommand ??
                       (_downloadCommand = new SimpleCommand
                       {
                           CanExecuteDelegate = x =>
                           {
                               return true;
                           },
                           ExecuteDelegate = x =>
                           {
                               try
                               {
                                   // The list is built on the calling thread before the task
                                   // starts; a host not covered by the path methods throws here
                                   // and is logged, so no download starts.
                                   GetDownloadList();
                                   MinValue = 0;
                                   // The progress range is one step per list entry.
                                   MaxValue = _downloadList.Count;
                                   Value = 0;
                                   // The task sets _isDownloading itself, so a StopCommand issued
                                   // before the task starts is overridden.
                                   Task task = new Task(() =>
                                   {
                                       _isDownloading = true;
                                       DownloadFileList();
                                   });
                                   task.Start();
                               }
                               catch (Exception e)
                               {
                                   Log.Error(e.Message);
                               }
                           }
                       });
            }
        }

        /// <summary>
        /// 停止下载
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                return _stopCommand ??
                       (_stopCommand = new SimpleCommand
                       {
                           CanExecuteDelegate = x =>
                           {
                               return true;
                           },
                           ExecuteDelegate = x =>
                           {
                               try
                               {
                                   // Only clears the flag; the current file finishes or times out,
                                   // and the loop stops before the next item.
                                   _isDownloading = false;
                               }
                               catch (Exception e)
                               {
                                   Log.Error(e.Message);
                               }
                           }
                       });
            }
        }

        #region private Field

        /// <summary>
        /// Written by the command handlers and the download task and read by DownloadFileList
        /// before each item.
        /// </summary>
        private bool _isDownloading;
        ICommand _chooseStoragePath;
        ICommand _downloadCommand;
        ICommand _stopCommand;
        #endregion

        #region Method to Downcommand

        /// <summary>
        /// 超时方法，在线程中执行操作，如果超时则杀死该线程
        /// </summary>
        /// <param name="action">操作方法</param>
        /// <param name="timeoutMilliseconds">超时时长</param>
        private static void CallWithTimeout(Action action, int timeoutMilliseconds)
        {
            // Captured by the wrapper so the timeout branch can abort the thread that runs the
            // action.
            Thread threadToKill = null;
            Action wrappedAction = () =>
            {
                threadToKill = Thread.CurrentThread;
                action();
            };

            // Delegate.BeginInvoke runs the wrapper on a thread-pool thread; this form of
            // asynchronous delegate call is supported on .NET Framework.
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);

            // Blocks the caller for at most timeoutMilliseconds; EndInvoke passes on any exception
            // the action threw.
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                wrappedAction.EndInvoke(result);
            }
            else
            {
                // On timeout the worker thread is aborted and TimeoutException is thrown, which
                // DownloadFileList treats as a failed item.
                threadToKill.Abort();
                throw new TimeoutException();
            }
        }

        #endregion

        #endregion

        public GnssFileDownloadViewModel()
        {
            // Default storage folder is IgsDownload under the current directory, with a trailing
            // backslash as FilePath building expects.
            _storagePath = System.Environment.CurrentDirectory + "\\IgsDownload\\";
            _downLoadMode = 1;
            _beginDate = new DateTime(2017, 5, 1);
            _endDate = new DateTime(2017, 5, 1);
            _isPolarMovation = true;
            _isHardwareDelay = true;
            _isTidal = true;
            MinValue = 0;
            MaxValue = 1;
            Value = 0;
            _downloadList = new ObservableCollection<DownloadItemInfo>();
        }

        private List<DateTime> GetTimeList()
        {
            List<DateTime> timeList = new List<DateTime>();
            // Steps one day at a time, including both ends, so 1 May to 3 May gives three dates;
            // BeginDate after EndDate gives an empty list.
            for (var t = _beginDate; t <= _endDate; t = t.AddDays(1))
            {
                timeList.Add(t);
            }

            return timeList;
        }

        private void GetDownloadList()
        {
            // Cleared first so repeated commands do not stack old entries.
            _downloadList.Clear();
            List<DateTime> dtList = GetTimeList();
            // Items are added date by date, and within each date in the fixed order of the checks
            // below, which is the order they are downloaded.
            foreach (var dt in dtList)
            {
                if (_isEphUitraRapid)
                {
                    GetEphUitraRapidFileList(dt);
                }
                if (_isEphFast)
                {
                    GetEphFastFileList(dt);
                }
                if (_isEphFinal)
                {
                    GetEphFinalFileList(dt);
                }
                if (_isEphBroadCast)
                {
                    GetEphBroadCastFileList(dt);
                }
                if (_isClkFast)
                {
                    GetClkFastFileList(dt);
                }
                if (_isClkFinal)
                {
                    GetClkFinalFileList(dt);
                }
                if (_isPolarMovation)
                {
                    GetErpFileList(dt);
                }
                if (_isHardwareDelay)
                {
                    GetDCBFileLst(dt);
                }
                if (_isStationObs)
                {
                    GetObsFile(dt,_station);
                }
            }
        }

        /// <summary>
        /// UitraRapid
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetEphUitraRapidFileList(DateTime dt)
        {
            // Names use the GPStime week followed by (int)DayOfWeek, where Sunday is 0 and
            // Saturday 6.
            int iGpsWeek = new GPStime(dt).Week;

            // Four files per day, one for each suffix 00, 06, 12 and 18; for example week 1947 on
            // a Monday gives "igu19471_00.sp3.z".
            string fileName = $"igu{iGpsWeek}{(int) dt.DayOfWeek}_00.sp3.z";
            string fileName2 = $"igu{iGpsWeek}{(int) dt.DayOfWeek}_06.sp3.z";
            string fileName3 = $"igu{iGpsWeek}{(int) dt.DayOfWeek}_12.sp3.z";
            string fileName4 = $"igu{iGpsWeek}{(int) dt.DayOfWeek}_18.sp3.z";
            // Throws for a host that GetEphFtpPath does not cover, which aborts the whole list
            // build.
            string ftpPath = GetEphFtpPath(dt);

            DownloadItemInfo item1 = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Eph",
                SubType = "UitraRapid",
                Status = "Not Downloaded",
            };

            DownloadItemInfo item2 = new DownloadItemInfo()
            {
                FileName = fileName2,
                FileAddress = ftpPath + fileName2,
                FilePath = _storagePath + fileName2,
                FileType = "Eph",
                SubType = "UitraRapid",
                Status = "Not Downloaded",
            };

            DownloadItemInfo item3 = new DownloadItemInfo()
            {
                FileName = fileName3,
                FileAddress = ftpPath + fileName3,
                FilePath = _storagePath + fileName3,
                FileType = "Eph",
                SubType = "UitraRapid",
                Status = "Not Downloaded",
            };

            DownloadItemInfo item4 = new DownloadItemInfo()
            {
                FileName = fileName4,
                FileAddress = ftpPath + fileName4,
                FilePath = _storagePath + fileName4,
                FileType = "Eph",
                SubType = "UitraRapid",
                Status = "Not Downloaded",
            };
            // Adding to _downloadList is what GetDownloadList relies on; the returned collection
            // holds only these four items and is not used there.
            _downloadList.Add(item1);
            _downloadList.Add(item2);
            _downloadList.Add(item3);
            _downloadList.Add(item4);
            return new ObservableCollection<DownloadItemInfo>() { item1, item2, item3, item4 };
        }

        /// <summary>
        /// Eph fast
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetEphFastFileList(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            // One file per day, named like the ultra-rapid files but without the hour suffix.
            string fileName = $"igr{iGpsWeek}{(int) dt.DayOfWeek}.sp3.z";
            string ftpPath = GetEphFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Eph",
                SubType = "Fast",
                Status = "Not Downloaded",
            };

            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        /// <summary>
        /// Eph Final
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetEphFinalFileList(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            string fileName = "";
            // The default name is replaced when FtpAddress contains the ftp.unibe.ch host, which
            // uses a different naming scheme.
            fileName = $"igs{iGpsWeek}{(int) dt.DayOfWeek}.sp3.z";
            if (_ftpAddress.Contains("ftp.unibe.ch"))
            {
                fileName = $"COD{iGpsWeek}{(int) dt.DayOfWeek}.EPH.Z";
            }
            string ftpPath = GetEphFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Eph",
                SubType = "Final",
                Status = "Not Downloaded",
            };
            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }
        /// <summary>
        /// Core--Broadcast Eph
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetEphBroadCastFileList(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            // Name built from the three-digit day of year, a "0", then two-digit year: 1 May 2017
            // is day 121, giving "brdc1210.17n.Z".
            string fileName = $"brdc{dt.DayOfYear:D3}0.{dt.Year % 100:D2}n" + ".Z";
            //使用UNAVCO或者是garner

            if (_ftpAddress.Contains("ftp.unibe.ch"))
            {
                fileName = $"CGIM{dt.DayOfYear:D3}0.{dt.Year % 100:D2}N" + ".Z";
            }
            else if (_ftpAddress.Contains("garner.ucsd.edu"))
            {
                fileName = $"auto{dt.DayOfYear:D3}0.{dt.Year % 100:D2}n" + ".Z";
            }

            // Shares the day-of-year directory scheme with observation files.
            string ftpPath = GetEphBrdcFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Brdc",
                SubType = "",
                Status = "Not Downloaded",
            };
            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        /// <summary>
        /// Core--Obs
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="station"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetObsFile(DateTime dt,string station)
        {
            int iGpsWeek = new GPStime(dt).Week; 
            // Same day-of-year scheme as broadcast files with the station prefix and an "o" type
            // letter; Station is used as entered, and a null station leaves the prefix empty.
            string fileName = $"{station}{dt.DayOfYear:D3}0.{dt.Year % 100:D2}o" + ".Z";
            // For the hosts listed here the type letter becomes "d" instead of "o".
            if (_ftpAddress.Contains("igs.ensg.ign.fr.")|| _ftpAddress.Contains("lox.ucsd.edu") || _ftpAddress.Contains("garner.ucsd.edu")|| _ftpAddress.Contains("ftp.glonass-iac.ru"))
            {
                fileName = $"{station}{dt.DayOfYear:D3}0.{dt.Year % 100:D2}d" + ".Z";
            }            
            string ftpPath = GetObsFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "obs",
                SubType = "",
                Status = "Not Downloaded",
            };
            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        /// <summary>
        /// Clk Fast
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetClkFastFileList(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            string fileName = $"igr{iGpsWeek}{(int) dt.DayOfWeek}.clk.z";
            string ftpPath = GetClkFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Clk",
                SubType = "Fast",
                Status = "Not Downloaded",
            };

            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        /// <summary>
        /// Clk Final
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo> GetClkFinalFileList(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            string fileName = $"igs{iGpsWeek}{(int) dt.DayOfWeek}.clk.z";
            if (_ftpAddress.Contains("ftp.unibe.ch"))
            {
                fileName = $"COD{iGpsWeek}{(int)dt.DayOfWeek}.CLK.Z";
            }
            string ftpPath = GetClkFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Clk",
                SubType = "Final",
                Status = "Not Downloaded",
            };
            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        /// <summary>
        /// Erp
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private ObservableCollection<DownloadItemInfo>GetErpFileList(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            // The "7" follows the GPS week, so every day of one week gets the same file name; a
            // date range within a week adds repeated entries, and after the first one is saved the
            // rest are reported as existing.
            string fileName = "igs"+iGpsWeek+"7"+".erp.z";
            if (_ftpAddress.Contains("ftp.unibe.ch"))
            {
                fileName = "COD"+iGpsWeek+"7ERP.Z";
            }
            if (_ftpAddress.Contains("ftp.glonass-iac.ru"))
            {
                fileName = "esa" + iGpsWeek + "7erp.Z";
            }
            string ftpPath = GetErpFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Erp",
                SubType = "",
                Status = "Not Downloaded",
            };
            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        private ObservableCollection<DownloadItemInfo> GetDCBFileLst(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            // Fixed name and path for every date, so each day in the range adds an entry for the
            // same local file.
            string fileName = "CODE.DCB";
            string ftpPath = GetDCBFtpPath(dt);

            DownloadItemInfo item = new DownloadItemInfo()
            {
                FileName = fileName,
                FileAddress = ftpPath + fileName,
                FilePath = _storagePath + fileName,
                FileType = "Dcb",
                SubType = "",
                Status = "Not Downloaded",
            };
            _downloadList.Add(item);
            return new ObservableCollection<DownloadItemInfo>() { item };
        }

        /// <summary>
        /// get Eph FtpPath
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetEphFtpPath(DateTime dt)
        {
            int iGpsWeek = new GPStime(dt).Week;
            if (_ftpAddress.Contains("cddis.gsfc.nasa.gov"))
            {
                return $"cddis.gsfc.nasa.gov/pub/gps/products/{iGpsWeek}/";
            }
            if (_ftpAddress.Contains("igs.ensg.ign.fr"))
            {
                return $"igs.ensg.ign.fr./pub/igs/products/{iGpsWeek}/";
            }
            if (_ftpAddress.Contains("lox.ucsd.edu"))
            {
                return $"lox.ucsd.edu/archive/garner/products/{iGpsWeek}/";
            }
            if (_ftpAddress.Contains("ftp.unibe"))
            {
                return $"ftp.unibe.ch/aiub/CODE/{dt.Year}/";
            }
            if (_ftpAddress.Contains("garner.ucsd.edu"))
            {
                return $"garner.ucsd.edu/archive/garner/products/{iGpsWeek}/";
            }
            if (_ftpAddress.Contains("igsws.unavco.org"))
            {
                // This host is recognised but has no path, so choosing it makes list building
                // throw.
                throw new Exception("Not done because i cannot open the ftppath (igsws.unavco.org)");
            }
            if (_ftpAddress.Contains("ftp.glonass-iac.ru"))
            {
                return $"ftp.glonass-iac.ru/IGS/PRODUCTS/{iGpsWeek}/";
            }
            // Any other FtpAddress makes GetDownloadList throw, and DownloadCommand logs the
            // message.
            throw new Exception("FtpPath not include in GetEphFtpPath()!");
        }

        /// <summary>
        /// get Clk FtpPath
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetClkFtpPath(DateTime dt)
        {
            // Clock files live in the same directories as ephemeris files on every host covered.
            return GetEphFtpPath(dt);
        }

        /// <summary>
        /// get Eph Brdc FtpPath
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetEphBrdcFtpPath(DateTime dt)
        {
            if (_ftpAddress.Contains("cddis.gsfc.nasa.gov"))
            {
                // Daily data directory: year, three-digit day of year, then a two-digit year with
                // "n"; for 1 May 2017 this is ".../2017/121/17n/".
                return $"cddis.gsfc.nasa.gov/pub/gps/data/daily/{dt.Year}/{dt.DayOfYear:D3}/{dt.Year % 100:D2}n/";
            }
            if (_ftpAddress.Contains("igs.ensg.ign.fr"))
            {
                return $"igs.ensg.ign.fr./pub/igs/data/{dt.Year}/{dt.DayOfYear:D3}/";
            }
            if (_ftpAddress.Contains("lox.ucsd.edu"))
            {
                return $"lox.ucsd.edu/archive/garner/rinex/{dt.Year}/{dt.DayOfYear:D3}/";
            }
            if (_ftpAddress.Contains("ftp.unibe"))
            {
                return $"ftp.unibe.ch/aiub/CODE/{dt.Year}/";
            }
            if (_ftpAddress.Contains("garner.ucsd.edu"))
            {
                return $"garner.ucsd.edu/archive/garner/rinex/{dt.Year}/{dt.DayOfYear:D3}/";
            }
            if (_ftpAddress.Contains("igsws.unavco.org"))
            {
                throw new Exception("Not done because i cannot open the ftppath (igsws.unavco.org)");
            }
            if (_ftpAddress.Contains("ftp.glonass-iac.ru"))
            {
                // This host nests by two-digit year joined to day of year, e.g. "17121" for 1 May
                // 2017.
                return $"ftp.glonass-iac.ru/IGS/DATA/daily/{dt.Year % 100:D2}{dt.DayOfYear:D3}/{dt.Year % 100:D2}n/";
            }

            throw new Exception("FtpPath not include in GetEphBrdcFtpPath()!");
        }

        /// <summary>
        /// get Obs FtpPath
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetObsFtpPath(DateTime dt)
        {
            // Observation files use the same daily directories as broadcast files, so on the host
            // ending in "17n/" they are fetched from that folder too.
            return GetEphBrdcFtpPath(dt);
        }

        /// <summary>
        /// get Erp FtpPath
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string GetErpFtpPath(DateTime dt)
        {
            return GetEphFtpPath(dt);
        }

        private string GetDCBFtpPath(DateTime dt)
        {
            // Always the same host and folder, whatever FtpAddress is.
            return "ftp.unibe.ch/aiub/BSWUSER52/ORB/";
        }

        private bool DownloadFile(DownloadItemInfo item)
        {
            // Splits FileAddress at its last '/': "host/a/b/file.z" gives "host/a/b", which
            // FtpUpDown treats as its server and joins again with FileName.
            string address = item.FileAddress.Substring(0,item.FileAddress.LastIndexOf("/"));
            if (item.FileAddress.LastIndexOf("/") == item.FileAddress.Length - 1)
            {
                address = item.FileAddress.Remove(item.FileAddress.Length - 1);
            }
            // Each item gets its own client with empty user and password.
            FtpUpDown ftpUpDown = new FtpUpDown(address, "", "");
            string errorInfo = "";
            string localPath = _storagePath;
            // The trailing backslash is stripped because Download joins the folder and file name
            // with Path.Combine.
            if (_storagePath.LastIndexOf("\\") == _storagePath.Length - 1)
            {
                localPath = _storagePath.Remove(_storagePath.Length - 1);
            }
            // Download reports errors through errorInfo and returns false; the text is not used
            // here.
            return ftpUpDown.Download(localPath, item.FileName, out errorInfo);
        }

        private void DownloadFileList()
        {
            // Runs on the background task; every change to item state or progress is sent through
            // the dispatcher so bindings update on the UI thread.
            foreach (DownloadItemInfo item in _downloadList)
            {
                // Checked once per item, so a stop takes effect between files.
                if (!_isDownloading)
                {
                    return;
                }

                // An existing local file is skipped and counted as handled, which also covers
                // repeated entries that name the same file.
                if (File.Exists(item.FilePath))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        _value = _value + 1;
                        item.Status = "File already exists!";
                    });
                    continue;
                }

                try
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        item.Status = "Downloading!";
                    });
                    bool bIsSuccess = false;
                    // Limits each download to 40000 ms; on timeout CallWithTimeout throws
                    // TimeoutException, which is handled below.
                    CallWithTimeout(() =>
                    {
                        bIsSuccess = DownloadFile(item);
                    }, 40000);
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // The item is marked from the result DownloadFile returned, and progress
                        // advances by one whether it succeeded or not.
                        item.Status = bIsSuccess ? "Download Success!" : "DownLoad failed!";
                        Value = Value + 1;
                    });
                }
                catch (Exception ex)
                {
                    // Only a timeout marks the item and advances progress here; other exceptions
                    // are caught and the loop goes on to the next item.
                    if (ex is TimeoutException)
                    {
                        item.Status = "Download failed!";
                        Value = Value + 1;
                    }
                }
            }
        }

    }
}
