using System;
using System.Windows;
using System.Net;
using System.IO;
using System.Text;

namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public class FtpUpDown
    {
        /// <summary>
        /// Download raises this after each buffer it writes; Message is always set to an empty
        /// string and Number holds the total bytes written so far, not the size of the last block.
        /// </summary>
        public class FtpDownloadEventArgs : EventArgs
        {
            public string Message { get; set; }
            public long Number { get; set; }
        }

        /// <summary>
        /// 发生下载大文件时的事件
        /// </summary>
        public event EventHandler<FtpDownloadEventArgs> FtpDownloadEvent;

        /// <summary>
        /// FTP服务器IP

        /// </summary>
        public string FtpServerIP { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        private string ftpUserID;

        /// <summary>
        /// 密码
        /// </summary>
        private string ftpPassword;

        //FTP请求对象
        private FtpWebRequest reqFTP;

        /// <summary>
        /// Every public operation goes through here first, so the credentials and binary mode apply
        /// to all requests; callers set Method and any other options afterwards.
        /// </summary>
        private void Connect(string path)
        {
            reqFTP = (FtpWebRequest)WebRequest.Create(new Uri(path));
            // Binary mode sends bytes unchanged, so uploads and downloads keep their exact length
            // and content.
            reqFTP.UseBinary = true;
            reqFTP.Credentials = new NetworkCredential(ftpUserID, ftpPassword);
        }

        /// <summary>
        /// 连接FTP服务器
        /// </summary>
        /// <param name="ftpServerIP">FTP链接地址</param>
        /// <param name="ftpUserID">用户名</param>
        /// <param name="ftpPassword">密码</param>
        public FtpUpDown(string ftpServerIP, string ftpUserID, string ftpPassword)
        {
            FtpServerIP = ftpServerIP;
            this.ftpUserID = ftpUserID;
            this.ftpPassword = ftpPassword;
        }

        #region 获取文件列表

        /// <summary>
        /// 获取指定目录下面的所有的文件和目录
        /// </summary>
        /// <param name="path">FTP路径</param>
        /// <param name="WRMethods">执行的方式（列表还是明细列表）</param>
        /// <returns></returns>
        private String[] GetFileList(string path, string WRMethods)
        {
            StringBuilder result = new StringBuilder();
            //尝试连接FTP服务器
            Connect(path);

            //设置请求的类型：GetFileSize、ListDirectory、ListDirectoryDetails、DownloadFile、UploadFile、DeleteFile
            reqFTP.Method = WRMethods;
            // The response is fetched before the try block, so if connecting or listing fails the
            // exception goes straight to the caller and there is nothing to close yet.
            WebResponse response = reqFTP.GetResponse();
            // Names are decoded with the system default code page.
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.Default);
            try
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    result.Append(line);
                    result.Append("\n");
                    line = reader.ReadLine();
                }
                //去除最后一个,
                if (result.Length == 0)
                    return null;
                // Every line was followed by a newline, so dropping the last one keeps Split from
                // giving an empty final entry; for lines "a" and "b", "a\nb\n" becomes "a\nb" and
                // then ["a", "b"]. An empty listing returns null instead of an array.
                result.Remove(result.ToString().LastIndexOf('\n'), 1);
                return result.ToString().Split('\n');
            }
            finally
            {
                reader.Close();
                response.Close();
            }
        }

        /// <summary>
        /// 获取指定FTP服务器的目录列表
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public String[] GetFileList(string path)
        {
            // Gives names only, not the detailed lines, for the directory path under the server
            // root.
            return GetFileList("ftp://" + FtpServerIP + "/" + path, WebRequestMethods.Ftp.ListDirectory);
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        /// <returns></returns>
        public string[] GetFileList()
        {
            // Despite its name, this asks for detailed lines of the server root, the same request
            // GetFilesDetailList() sends.
            return GetFileList(string.Concat("ftp://", FtpServerIP, "/"), WebRequestMethods.Ftp.ListDirectoryDetails);
        }

        #endregion

        #region 上传下载删除文件

        /// <summary>
        /// 从本地上传到FTP服务器上面
        /// </summary>
        /// <param name="localpath">本地完整文件路径（带文件名）</param>
        /// <param name="ftppath">FTP上的文件路径（带文件名）</param>
        /// <returns></returns>
        public bool Upload(string localpath, string ftppath)
        {
            bool uploaded = false;
            try
            {
                FileInfo fileInf = new FileInfo(localpath);
                // FtpServerIP is not used here, so ftppath must already start with the host;
                // backslashes become forward slashes so a Windows-style path forms a valid URI.
                ftppath = ftppath.Replace("\\", "/");
                string uri = "ftp://" + ftppath + "/" + fileInf.Name;
                Connect(uri);
                // Closes the control connection after the transfer instead of keeping it for
                // reuse.
                reqFTP.KeepAlive = false;
                reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
                // Tells the server how many bytes to expect, taken from the local file size.
                reqFTP.ContentLength = fileInf.Length;
                // The file is streamed in 2048-byte blocks rather than loaded into memory.
                int buffLength = 2048;
                byte[] buff = new byte[buffLength];
                int contentLen;
                FileStream fs = fileInf.OpenRead();
                Stream strm = null;
                try
                {
                    strm = reqFTP.GetRequestStream();
                    contentLen = fs.Read(buff, 0, buffLength);
                    while (contentLen != 0)
                    {
                        strm.Write(buff, 0, contentLen);
                        contentLen = fs.Read(buff, 0, buffLength);
                        // The flag turns true only once at least one block has been written.
                        uploaded = true;
                    }
                    strm.Close();
                    fs.Close();
                }
                catch (Exception ex)
                {
                    // Catches failures while opening or writing the request stream; the outer
                    // handler catches failures from FileInfo, Connect or opening the local file.
                    MessageBox.Show(ex.Message, "Upload Error");
                }
                finally
                {
                    // Closing a stream that the try block already closed has no further effect.
                    fs.Close();
                    strm?.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Upload Error");
            }
            return uploaded;
        }

        /// <summary>
        /// 从FTP服务器上下载文件,保存到本地
        /// </summary>
        /// <param name="localpath">本地的路径</param>
        /// <param name="fileName">要下载的路径（带文件名）</param>
        /// <param name="errorinfo"></param>
        /// <returns></returns>
        public bool Download(string localpath, string fileName, out string errorinfo)
        {
            FtpWebResponse response = null;
            Stream ftpStream = null;
            FileStream outputStream = null;
            try
            {
                // With fileName "dir/a.txt" and localpath "C:\d", the file is saved as
                // "C:\d\a.txt".
                string name = Path.GetFileName(fileName);
                string downPath = Path.Combine(localpath, name);
                //根据服务器信息FtpWebRequest创建类的对象
                string uri = "ftp://" + FtpServerIP + "/" + fileName;
                // No Method is set, so the request uses FtpWebRequest's default, which is a file
                // download.
                Connect(uri);
                reqFTP.Credentials = new NetworkCredential(ftpUserID, ftpPassword);
                // The timeout is in milliseconds, so 20000 allows 20 seconds.
                reqFTP.Timeout = 20000;
                response = (FtpWebResponse)reqFTP.GetResponse();
                ftpStream = response.GetResponseStream();
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];
                // The first block is read before the local folder and file are created, so a
                // failed read leaves no new file behind.
                readCount = ftpStream.Read(buffer, 0, bufferSize);
                if (!Directory.Exists(localpath))
                {
                    Directory.CreateDirectory(localpath);
                }
                // FileMode.Create replaces any existing file with the same name.
                outputStream = new FileStream(downPath, FileMode.Create);

                long downByte = 0;

                /*开始下载 */
                while (readCount > 0)
                {
                    outputStream.Write(buffer, 0, readCount);
                    // Because the next block is read before the event fires, the last event
                    // reports the full byte count; e.g. a 5000-byte file reports 2048, 4096 and
                    // then 5000.
                    downByte += readCount;
                    //当前下载大小
                    readCount = ftpStream.Read(buffer, 0, bufferSize);

                    //判断事件存在否
                    if (FtpDownloadEvent != null)
                    {
                        //发生单次下载大文件报告的进度
                        FtpDownloadEvent(this, new FtpDownloadEventArgs
                        {
                            Message = "",
                            Number = downByte
                        });
                    }
                }

                /*下载完成之后关闭流 */
                ftpStream.Close();
                outputStream.Close();
                response.Close();

                // An empty string means success; on failure the text carries the exception
                // message.
                errorinfo = "";
                return true;

            }
            catch (Exception ex)
            {
                // Any exception from the request, the transfer or local file access ends up here
                // and returns false instead of throwing.
                errorinfo = $"因{ex.Message},无法下载";
                return false;
            }
            finally
            {
                // Runs on both paths, so the streams and response are closed even when the
                // transfer stops partway.
                outputStream?.Close();
                ftpStream?.Close();
                response?.Close();
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName"></param>
        public void DeleteFileName(string fileName)
        {
            try
            {
                // fileName is relative to the server root.
                string uri = "ftp://" + FtpServerIP + "/" + fileName;
                Connect(uri);
                // Closes the connection after the delete instead of keeping it for reuse.
                reqFTP.KeepAlive = false;
                reqFTP.Method = WebRequestMethods.Ftp.DeleteFile;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "删除错误");
            }
        }

        #endregion

        #region 文件操作

        public void MakeDir(string dirName)
        {
            try
            {
                // dirName is relative to the server root; nested names depend on the server
                // accepting the whole path in one request.
                string path = "ftp://" + FtpServerIP + "/" + dirName;
                Connect(path);
                reqFTP.Method = WebRequestMethods.Ftp.MakeDirectory;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void DelDir(string dirName)
        {
            try
            {
                // The server normally refuses to remove a directory that still has content, and
                // that error is shown in the message box.
                string path = "ftp://" + FtpServerIP + "/" + dirName;
                Connect(path);
                reqFTP.Method = WebRequestMethods.Ftp.RemoveDirectory;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public long GetFileSize(string filename)
        {
            long fileSize = 0;
            try
            {
                string uri = "ftp://" + FtpServerIP + "/" + filename;
                Connect(uri);
                reqFTP.Method = WebRequestMethods.Ftp.GetFileSize;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                // The size comes from the server's reply to the size request; the method returns 0
                // when the request fails, the same value an empty file gives.
                fileSize = response.ContentLength;
                response.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return fileSize;
        }

        public void Rename(string currentFilename, string newFilename)
        {
            try
            {
                string uri = "ftp://" + FtpServerIP + "/" + currentFilename;
                Connect(uri);
                reqFTP.Method = WebRequestMethods.Ftp.Rename;
                // The new name is passed as given, so the server resolves it relative to the
                // current file's location.
                reqFTP.RenameTo = newFilename;
                FtpWebResponse response = (FtpWebResponse)reqFTP.GetResponse();
                response.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 获取详细的文件信息列表

        /// </summary>
        /// <returns></returns>
        public string[] GetFilesDetailList()
        {
            // Lists the server root with one detailed server line per entry.
            return GetFileList("ftp://" + FtpServerIP + "/", WebRequestMethods.Ftp.ListDirectoryDetails);
        }

        /// <summary>
        /// 获取详细的文件信息列表
        /// </summary>
        public string[] GetFilesDetailList(string path)
        {
            // Same as the overload above but for a path under the root; the detail format depends
            // on the server.
            return GetFileList("ftp://" + FtpServerIP + "/" + path, WebRequestMethods.Ftp.ListDirectoryDetails);
        }

        #endregion
    }

    /// <summary>
    /// 文件列表样式
    /// </summary>
    public enum FileListStyle
    {
        /// <summary>
        /// UNIX样式
        /// </summary>
        UnixStyle,
        /// <summary>
        /// Windows样式
        /// </summary>
        WindowsStyle,
        /// <summary>
        /// 未知
        /// </summary>
        Unknown
    }

}
