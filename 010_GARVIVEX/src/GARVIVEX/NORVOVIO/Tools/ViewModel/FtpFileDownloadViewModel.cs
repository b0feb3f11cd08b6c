/*
 * View model for an FTP download window that connects to a server, lists its current directory and
 * downloads chosen files into a local folder. Server addresses, credentials and the last local
 * folder are read from and written to the shared FtpFileDownloadConfig instance. ConnectCommand,
 * DoubleClickCommand and BackCommand set CurrentFtpPath, then fetch the listing on a background
 * task through GetFileList. GetFileList replaces the shared FtpUpDown with one bound to that path
 * and parses its raw listing into FileItem rows. DownLoadCommand opens a modal progress window
 * while BeginDownload fetches each chosen file with that same FtpUpDown, and BeginDownload closes
 * the window when it stops.
 */
using GARVIVEX.NORVOVIO.Common;
using GARVIVEX.NORVOVIO.Tools.View;
using log4net;
using System;
using static System.AppBase;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Resources;
using Telerik.Windows.Controls;
using Application = System.Windows.Application;

namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public class FtpFileDownloadViewModel : ViewModelBase
    {
        private string _ftpServerIP = "";

        private string _ftpUserID = "";

        private string _ftpPassword = "";

        private string _localPath = "";

        /// <summary>
        /// Directory path that GetFileList lists; it starts as the server address and gains or
        /// loses one "/name" segment per navigation step.
        /// </summary>
        private string _currentFtpPath;

        /// <summary>
        /// Read by BackCommand's CanExecute, so going up is offered only below the server root.
        /// </summary>
        private bool _isRootDir;

        private bool _isConnected;

        private bool _isBusy;

        private ObservableCollection<FileItem> _itemLists = new ObservableCollection<FileItem>();

        private ObservableCollection<string> _ftpPathCollection = new ObservableCollection<string>();

        /// <summary>
        /// Created anew for each download batch and read by BeginDownload on its background thread.
        /// </summary>
        private SyncProgressBarViewModel progressBarViewModel;

        private FtpAddressItem _selectedFtpPath;

        /// <summary>
        /// The window hosting this view model; CancelCommand closes it when it is a RadWindow.
        /// </summary>
        public object Owner { get; set; }

        /// <summary>
        /// Null until the first connect; GetFileList replaces it with a new instance for each
        /// listing, so downloads use the one made for the directory now shown.
        /// </summary>
        private FtpUpDown _ftpUpDown;

        public FtpAddressItem SelectedFtpPath
        {
            get
            {
                return _selectedFtpPath;
            }
            set
            {
                // FtpServerIP is set before the credentials because its setter clears them and
                // refills them from the saved list; the item's own user name and password are then
                // written last and win.
                _selectedFtpPath = value;
                FtpServerIP = value.Uri;
                FtpUserID = value.UserName;
                FtpPassword = value.PassWord;
                OnPropertyChanged("SelectedFtpPath");
            }
        }

        public string FtpServerIP
        {
            get
            {
                return _ftpServerIP;
            }
            set
            {
                // Credentials are cleared first, so an address with no saved entry leaves both
                // fields empty. If several saved entries share this Uri, the last one in the list
                // supplies the credentials.
                _ftpServerIP = value;
                FtpUserID = "";
                FtpPassword = "";
                if (FtpFileDownloadConfig.Instance.FtpAddress != null)
                {
                    foreach (FtpAddressItem item in FtpFileDownloadConfig.Instance.FtpAddress)
                    {
                        if (item.Uri == value)
                        {
                            FtpUserID = item.UserName;
                            FtpPassword = item.PassWord;
                        }
                    }
                }
                OnPropertyChanged("FtpServerIP");
            }
        }

        public string FtpUserID
        {
            get
            {
                return _ftpUserID;
            }
            set
            {
                _ftpUserID = value;
                OnPropertyChanged("FtpUserID");
            }
        }

        public string FtpPassword
        {
            get
            {
                return _ftpPassword;
            }
            set
            {
                _ftpPassword = value;
                OnPropertyChanged("FtpPassword");
            }
        }

        public string CurrentFtpPath
        {
            get
            {
                return _currentFtpPath;
            }
            set
            {
                _currentFtpPath = value;
                OnPropertyChanged("CurrentFtpPath");
            }
        }

        public bool IsRootDir
        {
            get
            {
                return _isRootDir;
            }
            set
            {
                // Changes to this flag are not announced to bindings.
                _isRootDir = value;
            }
        }

        public string LocalPath
        {
            get
            {
                return _localPath;
            }
            set
            {
                _localPath = value;
                // Stored on the shared config, which is written out when CancelCommand or
                // ConnectCommand calls Save.
                FtpFileDownloadConfig.Instance.LastLocalAddress = _localPath;
                OnPropertyChanged("LocalPath");
            }
        }

        public ObservableCollection<FileItem> ItemLists
        {
            get
            {
                return _itemLists;
            }
            set
            {
                _itemLists = value;
            }
        }

        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public ObservableCollection<string> FtpPathCollection
        {
            get
            {
                return _ftpPathCollection;
            }
            set
            {
                _ftpPathCollection = value;
                OnPropertyChanged("FtpPathCollection");
            }
        }

        /// <summary>
        /// 带超时限制的执行方法
        /// </summary>
        /// <param name="action">要执行的方法</param>
        /// <param name="timeoutMilliseconds">超时时间，单位ms</param>
        private static void CallWithTimeout(Action action, int timeoutMilliseconds)
        {
            // Captures the worker thread that runs the action, so it can be aborted if the wait
            // runs out.
            Thread threadToKill = null;
            Action wrappedAction = () =>
            {
                threadToKill = Thread.CurrentThread;
                action();
            };

            // BeginInvoke runs the wrapped action on a thread-pool thread while this thread waits
            // on its handle.
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                // EndInvoke rethrows any exception the action threw, so a failed listing reaches
                // the caller's catch block.
                wrappedAction.EndInvoke(result);
            }
            else
            {
                threadToKill.Abort();
                throw new TimeoutException();
            }
        }

        public FtpFileDownloadViewModel()
        {
            // The config is loaded before anything else because both the last local folder and the
            // saved addresses below are read from it.
            FtpFileDownloadConfig.Instance.Load();
            if (FtpFileDownloadConfig.Instance.LastLocalAddress != null)
            {
                LocalPath = FtpFileDownloadConfig.Instance.LastLocalAddress;
            }
            else
            {
                // Falls back to a DownloadData folder under the working directory; it is not
                // created here, while DefaultPathCommand creates it when missing.
                LocalPath = Environment.CurrentDirectory + "\\DownloadData";
            }
            if (FtpFileDownloadConfig.Instance.FtpAddress != null)
            {
                foreach (FtpAddressItem item in FtpFileDownloadConfig.Instance.FtpAddress)
                {
                    // Fills the address drop-down with each saved server Uri in stored order.
                    FtpPathCollection.Add(item.Uri);
                }
            }
        }

        /// <summary>
        /// Returns null when no listing comes back, and an empty collection when the listing's
        /// format is not recognised, since no branch below matches Unknown.
        /// </summary>
        private ObservableCollection<FileItem> GetFileList()
        {
            ObservableCollection<FileItem> observableCollection = new ObservableCollection<FileItem>();
            string[] stringList = null;
            // The timeout is 1,000,000 ms, about 16.7 minutes, before the listing thread is
            // aborted and a TimeoutException is thrown.
            CallWithTimeout(delegate
            {
                // A new FtpUpDown for the current path replaces the shared one, so later downloads
                // and navigation use this directory's connection.
                _ftpUpDown = new FtpUpDown(_currentFtpPath, _ftpUserID, _ftpPassword);
                stringList = _ftpUpDown.GetFileList();
            }, 1000000);
            if (stringList == null)
            {
                return null;
            }
            FileListStyle fileListStyle = GuessFileListStyle(stringList);
            foreach (string text in stringList)
            {
                if (fileListStyle == FileListStyle.UnixStyle)
                {
                    // Whitespace runs become commas before splitting. For "drwxr-xr-x 2 user group
                    // 4096 Mon DD hh:mm logs" this gives nine parts: the name is the last part
                    // "logs", the size is the fifth from the end "4096", and the leading 'd' marks
                    // a directory.
                    string[] unixParts = Regex.Replace(text, "\\s+", ",").Split(',');
                    int partCount = unixParts.Length;
                    FileItem unixItem = new FileItem();
                    unixItem.Name = unixParts[partCount - 1];
                    unixItem.Path = CurrentFtpPath + "/" + unixItem.Name;
                    unixItem.Type = ((unixParts[0][0] == 'd') ? FileItem.FtpFileType.FtpDir : FileItem.FtpFileType.FtpFile);
                    // Only plain files can be ticked for download; directories are opened by
                    // double-click instead.
                    unixItem.IsEnableChoosed = (unixItem.Type != FileItem.FtpFileType.FtpDir);
                    unixItem.IsChoosed = false;
                    unixItem.Size = Convert.ToInt64(unixParts[partCount - 5]);
                    observableCollection.Add(unixItem);
                }
                else if (fileListStyle == FileListStyle.WindowsStyle)
                {
                    FileItem fileItem = new FileItem();
                    // A line of the form "MM-DD-YY hh:mmAM <DIR> logs" splits into four parts:
                    // part 2 is either "<DIR>" or the byte size, and part 3 is the name.
                    string[] windowsParts = Regex.Replace(text, "\\s+", ",").Split(',');
                    fileItem.Name = windowsParts[3];
                    fileItem.Path = CurrentFtpPath + "/" + fileItem.Name;
                    if (windowsParts[2].Contains("DIR"))
                    {
                        fileItem.Type = FileItem.FtpFileType.FtpDir;
                        fileItem.IsEnableChoosed = false;
                        fileItem.IsChoosed = false;
                        fileItem.Size = 0L;
                    }
                    else
                    {
                        fileItem.Type = FileItem.FtpFileType.FtpFile;
                        fileItem.IsEnableChoosed = true;
                        fileItem.IsChoosed = false;
                        fileItem.Size = Convert.ToInt64(windowsParts[2]);
                    }
                    observableCollection.Add(fileItem);
                }
            }
            return observableCollection;
        }

        /// <summary>
        /// Decides the listing format from the first record whose leading characters match either
        /// pattern; later records are not checked.
        /// </summary>
        private FileListStyle GuessFileListStyle(string[] recordList)
        {
            foreach (string input in recordList)
            {
                // The first ten characters must look like a Unix permission string, such as
                // "drwxr-xr-x" or "-rw-r--r--".
                if (input.Length > 10 && Regex.IsMatch(input.Substring(0, 10), "(-|d)(-|r)(-|w)(-|x)(-|r)(-|w)(-|x)(-|r)(-|w)(-|x)"))
                {
                    return FileListStyle.UnixStyle;
                }
                // The first eight characters must look like a two-digit dash-separated date, as
                // Windows-style listings begin.
                if (input.Length > 8 && Regex.IsMatch(input.Substring(0, 8), "[0-9][0-9]-[0-9][0-9]-[0-9][0-9]"))
                {
                    return FileListStyle.WindowsStyle;
                }
            }
            return FileListStyle.Unknown;
        }

        /// <summary>
        /// Runs on a background task started by DownLoadCommand, so every UI action, including
        /// message boxes and progress updates, is marshalled through the dispatcher.
        /// </summary>
        private void BeginDownload(object o)
        {
            ObservableCollection<FileItem> downList = o as ObservableCollection<FileItem>;
            int index = 0;
            foreach (FileItem item in downList)
            {
                // Counts every item, skipped ones included, so the progress text stays in step
                // with the position in the list.
                index++;
                // Names that are empty, "." or "..", or that hold characters invalid in a file
                // name, are reported and skipped. Path separators are among those characters, so a
                // listed name cannot add folders to the local target path.
                if (!IsPlainFileName(item.Name))
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        MessageBoxUtils.ShowFailure(item.Name + " is not a valid file name!");
                    }));
                    continue;
                }
                if (File.Exists(Path.Combine(_localPath, item.Name)))
                {
                    // Starts as false and becomes true only if the confirm callback has reported
                    // an OK result by the time Invoke returns.
                    bool? isReplace = false;
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        MessageBoxUtils.ShowConfirm(item.Name + " exists! Download and Replace?", delegate (object s, WindowClosedEventArgs args)
                        {
                            bool? dialogResult = args.DialogResult;
                            if (dialogResult == true)
                            {
                                isReplace = args.DialogResult;
                            }
                        });
                    }));
                    if (isReplace != true)
                    {
                        // Declining the replace ends the whole batch, not just this file.
                        break;
                    }
                }
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    // Shows the position as, for example, "2/5", and sets the bar's maximum to
                    // this file's size.
                    progressBarViewModel.Message = index + "/" + downList.Count;
                    progressBarViewModel.MaxValue = item.Size;
                    progressBarViewModel.FileName = item.Name;
                }));
                string reason;
                // Download runs on the FtpUpDown created by the last listing, whose
                // FtpDownloadEvent DownLoadCommand wired to the progress view model.
                if (!_ftpUpDown.Download(_localPath, item.Name, out reason))
                {
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        MessageBoxUtils.ShowFailure(reason);
                    }));
                    // The first failed download stops the batch after its reason is shown.
                    break;
                }
            }
            // Runs whether the loop finished or stopped early, so the modal ShowDialog call in
            // DownLoadCommand always gets its window closed.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                RadWindow window = progressBarViewModel.Owner as RadWindow;
                window.Close();
            }));
        }

        /// <summary>
        /// Rejects null or empty names, the two relative directory names, and any name containing a
        /// character that Path.GetInvalidFileNameChars lists.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name) && name != "." && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        private ICommand _backCommand;

        public ICommand BackCommand => _backCommand ?? (_backCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => _ftpUpDown != null && !IsRootDir),
            ExecuteDelegate = delegate (object x)
            {
                // A null FtpUpDown address also passes this check, because null is not equal to
                // the empty string.
                if (!(_ftpUpDown?.FtpServerIP == string.Empty))
                {
                    // Keeps a copy of the current path so the catch block can put it back if the
                    // listing fails.
                    string tempstring = CurrentFtpPath.Substring(0, CurrentFtpPath.Length);
                    // Cuts the path at the last "/" of the FtpUpDown address: for "host/a/b" the
                    // last "/" is at index 6, so the path becomes "host/a".
                    CurrentFtpPath = CurrentFtpPath.Substring(0, _ftpUpDown.FtpServerIP.LastIndexOf("/"));
                    Task.Factory.StartNew(delegate
                    {
                        try
                        {
                            IsBusy = true;
                            ObservableCollection<FileItem> fileList = GetFileList();
                            IsBusy = false;
                            if (fileList != null)
                            {
                                // The list is replaced only when IsConnected is true; a null
                                // listing leaves the flag as it was.
                                IsConnected = true;
                            }
                            if (IsConnected)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    ItemLists.Clear();
                                    // The location counts as the root when the FtpUpDown address
                                    // holds no "/", which hides going up further.
                                    IsRootDir = !_ftpUpDown.FtpServerIP.Contains("/");
                                    foreach (FileItem item in fileList)
                                    {
                                        ItemLists.Add(item);
                                    }
                                }));
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                MessageBoxUtils.ShowFailure("Connect Failed!" + ex.Message);
                            }));
                            // On failure the FtpUpDown address is set back to the saved path and
                            // the root flag is recomputed from it.
                            _ftpUpDown.FtpServerIP = tempstring;
                            IsRootDir = !_ftpUpDown.FtpServerIP.Contains("/");
                            Log.Error("DoubleClickCommand" + ex.Message);
                        }
                    });
                }
            }
        });

        private ICommand _doubleClickCommand;

        public ICommand DoubleClickCommand => _doubleClickCommand ?? (_doubleClickCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => true),
            ExecuteDelegate = delegate (object x)
            {
                // Only directory rows react; double-clicking a file does nothing.
                if (x is FileItem fileItem && fileItem.Type == FileItem.FtpFileType.FtpDir)
                {
                    string tempstring = _ftpUpDown.FtpServerIP.Substring(0, _ftpUpDown.FtpServerIP.Length);
                    // Adds one segment to the current address: "host/a" with a folder "logs" gives
                    // "host/a/logs".
                    CurrentFtpPath = tempstring + "/" + fileItem.Name;
                    Task.Factory.StartNew(delegate
                    {
                        try
                        {
                            // IsConnected stays false while the listing runs and is set true once
                            // GetFileList returns without throwing.
                            IsConnected = false;
                            IsBusy = true;
                            ObservableCollection<FileItem> fileList = GetFileList();
                            IsBusy = false;
                            IsConnected = true;
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                // The old rows are cleared even when the listing is null, so an
                                // empty result shows an empty view.
                                ItemLists.Clear();
                            }));
                            if (fileList != null)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    // Descending always leaves the root, so going up becomes
                                    // possible.
                                    IsRootDir = false;
                                    foreach (FileItem item in fileList)
                                    {
                                        ItemLists.Add(item);
                                    }
                                }));
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                MessageBoxUtils.ShowFailure("Connect Failed!" + ex.Message);
                            }));
                            // On failure the FtpUpDown address is set back to the directory that
                            // was shown before the double-click, and the root flag is recomputed
                            // from it.
                            _ftpUpDown.FtpServerIP = tempstring;
                            IsRootDir = !_ftpUpDown.FtpServerIP.Contains("/");
                            Log.Error("DoubleClickCommand" + ex.Message);
                        }
                    });
                }
            }
        });

        private ICommand _downLoadCommand;

        public ICommand DownLoadCommand => _downLoadCommand ?? (_downLoadCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => _ftpUpDown != null),
            ExecuteDelegate = delegate
            {
                // Only rows with IsChoosed set are downloaded, kept in their listed order.
                ObservableCollection<FileItem> downList = new ObservableCollection<FileItem>();
                foreach (FileItem itemList in ItemLists)
                {
                    if (itemList.IsChoosed)
                    {
                        downList.Add(itemList);
                    }
                }
                progressBarViewModel = new SyncProgressBarViewModel
                {
                    FilesNumber = downList.Count
                };
                // Progress events from the current FtpUpDown are routed to the new progress view
                // model before the download task starts, so the first updates are not missed.
                _ftpUpDown.FtpDownloadEvent += progressBarViewModel.DownloadDoing;
                SyncProgressBarWindow window = new SyncProgressBarWindow(progressBarViewModel)
                {
                    Owner = Application.Current.MainWindow
                };
                // The download task is started before ShowDialog, which blocks until BeginDownload
                // closes the window.
                Task.Factory.StartNew(BeginDownload, downList);
                window.ShowDialog();
            }
        });

        private ICommand _cancelCommand;

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => true),
            ExecuteDelegate = delegate
            {
                // Writes the config out, including the last local folder and any credentials
                // edited since the last save, before closing the window.
                FtpFileDownloadConfig.Instance.Save();
                RadWindow radWindow = Owner as RadWindow;
                radWindow?.Close();
            }
        });

        private ICommand _connectCommand;

        public ICommand ConnectCommand => _connectCommand ?? (_connectCommand = new SimpleCommand
        {
            CanExecuteDelegate = delegate
            {
                // Connecting is offered only when an address has been entered.
                return !(FtpServerIP == string.Empty);
            },
            ExecuteDelegate = delegate
            {
                try
                {
                    bool isSavedAddress = false;
                    if (FtpFileDownloadConfig.Instance.FtpAddress != null)
                    {
                        // A saved entry with the same Uri gets the entered credentials; they are
                        // kept in memory here and written out on the next Save.
                        foreach (FtpAddressItem item in FtpFileDownloadConfig.Instance.FtpAddress)
                        {
                            if (item.Uri == FtpServerIP)
                            {
                                isSavedAddress = true;
                                item.UserName = FtpUserID;
                                item.PassWord = FtpPassword;
                            }
                        }
                    }
                    if (!isSavedAddress)
                    {
                        FtpAddressItem newAddress = new FtpAddressItem
                        {
                            Uri = FtpServerIP,
                            UserName = FtpUserID,
                            PassWord = FtpPassword
                        };
                        // A new address is added to the drop-down and saved at once; the saved
                        // list is created first when the config had none.
                        FtpPathCollection.Add(FtpServerIP);
                        if (FtpFileDownloadConfig.Instance.FtpAddress == null)
                        {
                            FtpFileDownloadConfig.Instance.FtpAddress = new List<FtpAddressItem>();
                        }
                        FtpFileDownloadConfig.Instance.FtpAddress.Add(newAddress);
                        FtpFileDownloadConfig.Instance.Save();
                    }
                    // The connection is made from the fields as entered, and CurrentFtpPath starts
                    // at the server address, so the first listing is the server root.
                    _ftpUpDown = new FtpUpDown(_ftpServerIP, _ftpUserID, _ftpPassword);
                    CurrentFtpPath = _ftpServerIP;
                    IsConnected = false;
                    Task.Factory.StartNew(delegate
                    {
                        try
                        {
                            IsBusy = true;
                            // Old rows are cleared on the UI thread before the listing starts, so
                            // a failed connect leaves the view empty.
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                ItemLists.Clear();
                            }));
                            ObservableCollection<FileItem> fileList = GetFileList();
                            IsBusy = false;
                            if (fileList != null)
                            {
                                IsConnected = true;
                            }
                            if (IsConnected)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(delegate
                                {
                                    MessageBoxUtils.ShowSuccess("Connect Success!");
                                    // Root is decided as in navigation: no "/" in the FtpUpDown
                                    // address means the server root.
                                    IsRootDir = !_ftpUpDown.FtpServerIP.Contains("/");
                                    ItemLists.Clear();
                                    foreach (FileItem item in fileList)
                                    {
                                        ItemLists.Add(item);
                                    }
                                }));
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                MessageBoxUtils.ShowFailure("Connect Failed!" + ex.Message);
                            }));
                            Log.Error("ConnectCommand" + ex.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Catches errors from the synchronous part, such as saving the config or
                    // creating the FtpUpDown; this runs on the calling thread, so the message box
                    // is shown directly.
                    IsBusy = false;
                    MessageBoxUtils.ShowFailure("Connect Failed!" + ex.Message);
                    Log.Error("ConnectCommand" + ex.Message);
                }
            }
        });

        private ICommand _choosePathCommand;

        public ICommand ChoosePathCommand => _choosePathCommand ?? (_choosePathCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => true),
            ExecuteDelegate = delegate
            {
                try
                {
                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    folderBrowserDialog.ShowNewFolderButton = false;
                    // The dialog opens at the current local folder, and Cancel leaves LocalPath
                    // unchanged.
                    folderBrowserDialog.SelectedPath = LocalPath;
                    if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    {
                        // A trailing backslash is added when missing: for "C:\Data" the last
                        // backslash is at index 2, below the final index 6, so it becomes
                        // "C:\Data\"; "D:\" is left as it is.
                        if (folderBrowserDialog.SelectedPath.LastIndexOf("\\") < folderBrowserDialog.SelectedPath.Length - 1)
                        {
                            LocalPath = folderBrowserDialog.SelectedPath + "\\";
                        }
                        else
                        {
                            LocalPath = folderBrowserDialog.SelectedPath;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
        });

        private ICommand _defaultPathCommand;

        public ICommand DefaultPathCommand => _defaultPathCommand ?? (_defaultPathCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => true),
            ExecuteDelegate = delegate
            {
                try
                {
                    // Resets to the same default folder the constructor uses, and creates it when
                    // it does not exist.
                    LocalPath = Environment.CurrentDirectory + "\\DownloadData";
                    if (!Directory.Exists(LocalPath))
                    {
                        Directory.CreateDirectory(LocalPath);
                    }
                }
                catch (Exception ex)
                {
                    // Failures such as a folder that cannot be created are only logged, and
                    // LocalPath keeps the default value set above.
                    Log.Error(ex.Message);
                }
            }
        });

        private ICommand _openDirCommand;

        public ICommand OpenDirCommand => _openDirCommand ?? (_openDirCommand = new SimpleCommand
        {
            CanExecuteDelegate = ((object x) => true),
            ExecuteDelegate = delegate
            {
                try
                {
                    // Explorer is started with the local folder as its argument only when that
                    // folder exists; otherwise nothing happens.
                    if (Directory.Exists(LocalPath))
                    {
                        Process.Start("Explorer", LocalPath);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }
        });
    }
}
