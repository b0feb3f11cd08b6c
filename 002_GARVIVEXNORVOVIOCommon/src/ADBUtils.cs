/*
 * Runs the bundled adb.exe from the Assets\ADBTool folder under FileUtils.GetProjectDirectory() as
 * hidden child processes, to count attached phones, restart the adb server, pull and push files,
 * make folders on the phone and read its storage variables. IsConnected is the gate: the copy and
 * mkdir methods go ahead only when it returns exactly 1, so zero or several phones both give
 * false. ERROR_STRING is static state shared by all callers; IsConnected and RestartADBServer
 * overwrite it and GetErrorMessage reads it, while the other methods log to AppBase.Log instead.
 * The two storage queries drive cmd.exe through its standard input rather than starting adb
 * directly.
 */
using GARVIVEX.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// ADB辅助工具类
    /// </summary>
    public class ADBUtils
    {
        /// <summary>
        /// Argument passed to adb by IsConnected; the reply is a header line followed by one line
        /// per attached device.
        /// </summary>
        private const string DEVICE_COMMON = "devices";
        //记录操作信息
        private static string ERROR_STRING = "";
        /// <summary>
        /// 获取操作失败信息
        /// </summary>
        public static string GetErrorMessage()
        {
            // Returns whatever IsConnected or RestartADBServer stored last. Nothing clears it, and
            // RestartADBServer writes it only on an exception, so the text may come from an
            // earlier call.
            return ERROR_STRING;
        }
        /// <summary>
        /// 获取手机连接状态
        /// </summary>
        /// <returns>手机数量</returns>
        public static int IsConnected()
        {
            Process proc = new System.Diagnostics.Process
            {
                StartInfo = {
                FileName = FileUtils.GetProjectDirectory() + "Assets\\ADBTool\\adb.exe",
                Arguments = DEVICE_COMMON,
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
                }
            };
            try
            {
                if (proc.Start())
                {
                    StringBuilder msgOut = new StringBuilder();
                    string msg = "";
                    // Lines are appended with no separator, so all the output runs together; only
                    // the number of "device" substrings in it matters below.
                    while (!proc.StandardOutput.EndOfStream)
                    {
                        msg += proc.StandardOutput.ReadLine();
                    }
                    int deviceNum = 0;
                    if (msg.Contains("device"))
                    {
                        // Removing every "device" and dividing the length lost by 6, the length of
                        // "device", counts its occurrences. Example: with one phone the text is
                        // "List of devices attached" plus a line such as "<serial>\tdevice", two
                        // occurrences, so 12 characters are removed and deviceNum is 2.
                        string sub = msg.Replace("device", "");
                        deviceNum = (msg.Length - sub.Length) / 6;
                    }
                    //第一行为List of devices attached
                    ERROR_STRING = "设备未连接";
                    // Subtracts the occurrence inside the header's "devices", so one phone gives 1
                    // and none gives 0. Output with no "device" at all leaves deviceNum at 0, and
                    // the method then returns -1. ERROR_STRING is set just before this return
                    // whatever the count is.
                    return deviceNum - 1;
                }
                // Start returned false, so no device list was read and 0 is reported.
                ERROR_STRING = "ADB未能正常启动";
                return 0;
            }
            catch(Exception e)
            {
                // Any exception, such as Process.Start failing because adb.exe is not in the
                // folder, is reported as 0 phones with the exception text kept in ERROR_STRING.
                ERROR_STRING = "系统异常：" + e.ToString();
                return 0;
            }
            finally
            {
                proc.Dispose();
            }
        }
        /// <summary>
        /// 重启设备服务
        /// </summary>
        public static void RestartADBServer()
        {
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process
                {
                    StartInfo = {
                    FileName = FileUtils.GetProjectDirectory() + "Assets\\ADBTool\\adb.exe",
                    Arguments = "kill-server",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true
                    }
                };
                proc.Start();
                proc.WaitForExit();
                proc.Dispose();

                // start-server is launched after kill-server has exited, and the method waits for
                // start-server to exit before returning.
                System.Diagnostics.Process proc1 = new System.Diagnostics.Process
                {
                    StartInfo = {
                    FileName = FileUtils.GetProjectDirectory() + "Assets\\ADBTool\\adb.exe",
                    Arguments = "start-server",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true
                    }
                };
                proc1.Start();
                proc1.WaitForExit();
                proc1.Dispose();
            }
            catch (Exception e)
            {
                // Only an exception writes ERROR_STRING here; a normal run leaves the previous
                // message in place.
                ERROR_STRING = e.ToString();
            }
        }
        /// <summary>
        /// 从手机复制文件到PC
        /// </summary>
        /// <param name="androidPath">手机路径</param>
        /// <param name="pcPath">pc路径</param>
        public static bool CopyFileFromAndroid(String androidPath, String pcPath)
        {
            try
            {
                // Exactly one phone is required; with none or several the method returns false
                // without running adb, and the reason is left in ERROR_STRING by IsConnected.
                if (IsConnected() != 1)
                {
                    return false;
                }
                Process proc = new System.Diagnostics.Process
                {
                    StartInfo = {
                        FileName = FileUtils.GetProjectDirectory()+"Assets\\ADBTool\\adb.exe",
                        UseShellExecute = false,
                        Arguments = "pull " + QuoteArgument(androidPath) + " " + QuoteArgument(pcPath),
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        ErrorDialog = false,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                    }
                };
                proc.Start();
                StringBuilder msgOut = new StringBuilder();
                List<String> msg = new List<String>();
                // The collected output lines stay in this local list and are not examined.
                while (!proc.StandardOutput.EndOfStream)
                {
                    msg.Add(proc.StandardOutput.ReadLine());
                }
                proc.WaitForExit();
                bool succeeded = proc.ExitCode == 0;
                proc.Close();
                proc.Dispose();
                // True means adb exited with code 0 and no exception was thrown.
                return succeeded;
            }
            catch (Exception msg)
            {
                // Exceptions are written to the application log and reported as false;
                // ERROR_STRING is not updated.
                AppBase.Log.Error("ADBUtils.CopyFileFromAndroid():" + msg.Message);
                return false;
            }
        }
        /// <summary>
        /// 从pc复制文件到手机
        /// </summary>
        public static bool CopyFileFromPC(string pcPath, string androidPath)
        {
            try
            {
                // Same single-phone gate as CopyFileFromAndroid.
                if (IsConnected() != 1)
                {
                    return false;
                }
                Process proc = new System.Diagnostics.Process
                {
                    StartInfo = {
                        FileName = FileUtils.GetProjectDirectory()+"Assets\\ADBTool\\adb.exe",
                        UseShellExecute = false,
                        Arguments = "push " + QuoteArgument(pcPath) + " " + QuoteArgument(androidPath),
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        ErrorDialog = false,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                    }
                };
                proc.Start();
                StringBuilder msgOut = new StringBuilder();
                List<String> msg = new List<String>();
                while (!proc.StandardOutput.EndOfStream)
                {
                    msg.Add(proc.StandardOutput.ReadLine());
                }
                proc.WaitForExit();
                bool succeeded = proc.ExitCode == 0;
                proc.Close();
                proc.Dispose();
                // As with pulling, true means adb exited with code 0 and no exception occurred.
                return succeeded;
            }
            catch (Exception msg)
            {
                AppBase.Log.Error("ADBUtils.CopyFileFromPC():" + msg.Message);
                return false;
            }
        }
        /// <summary>
        /// 获取外部存储路径
        /// </summary>
        public static string GetExternalStorage()
        {
            try
            {
                // Unlike the other methods, this one makes no connection check and drives cmd.exe,
                // writing commands to its standard input.
                Process proc = new Process
                {
                    StartInfo = {
                        FileName = "cmd.exe",
                        UseShellExecute = false,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        ErrorDialog = false,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                    }
                };
                proc.Start();
                proc.StandardInput.AutoFlush = true;
                // The first two characters of the project directory, such as "D:", switch cmd to
                // that drive, since cd alone does not change the current drive. A directory string
                // shorter than two characters throws and ends in the catch, returning "".
                proc.StandardInput.WriteLine(FileUtils.GetProjectDirectory().Substring(0, 2));
                // Moving into Assets\ADBTool lets the bare "adb" on the next line resolve to the
                // bundled tool.
                proc.StandardInput.WriteLine("cd " + string.Format("{0}ADBTool", FileUtils.GetProjectDirectory() + "Assets\\"));
                // "&exit" closes cmd after the echo, which lets EndOfStream become true and the
                // loop end.
                proc.StandardInput.WriteLine("adb shell echo $EXTERNAL_STORAGE &exit");
                int i = 0;
                string str = "";
                while (!proc.StandardOutput.EndOfStream)
                {
                    i++;
                    string line = proc.StandardOutput.ReadLine();
                    // Only the ninth line of output is kept; the lines before it come from cmd
                    // itself, so adding or removing a command above shifts which line is read. An
                    // empty ninth line or fewer than nine lines give "".
                    if (i == 9 && line != "")
                    {
                        str = line;
                    }
                }
                proc.Close();
                proc.Dispose();
                return str;
            }
            catch (Exception msg)
            {
                // Failures are logged and returned as "", the same value as an unset variable.
                AppBase.Log.Error("GetExternalStorage():"+msg.Message);
                return "";
            }
        }
        /// <summary>
        /// 获取第二存储路径
        /// </summary>
        public static string GetSecondaryStorage()
        {
            try
            {
                // Same cmd.exe sequence as GetExternalStorage with only the variable name changed,
                // so the same ninth-line rule and drive-letter requirement apply.
                Process proc = new Process
                {
                    StartInfo = {
                        FileName = "cmd.exe",
                        UseShellExecute = false,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        ErrorDialog = false,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                    }
                };
                proc.Start();
                proc.StandardInput.AutoFlush = true;
                proc.StandardInput.WriteLine(FileUtils.GetProjectDirectory().Substring(0, 2));
                proc.StandardInput.WriteLine("cd " + string.Format("{0}ADBTool", FileUtils.GetProjectDirectory() + "Assets\\"));
                proc.StandardInput.WriteLine("adb shell echo $SECONDARY_STORAGE &exit");
                int i = 0;
                string str = "";
                while (!proc.StandardOutput.EndOfStream)
                {
                    i++;
                    string line = proc.StandardOutput.ReadLine();
                    if (i == 9 && line != "")
                    {
                        str = line;
                    }
                }
                proc.Close();
                proc.Dispose();
                return str;
            }
            catch (Exception msg)
            {
                AppBase.Log.Error("GetSecondaryStorage():" + msg.Message);
                return "";
            }
        }
        /// <summary>
        /// 在手机上创建文件夹
        /// </summary>
        /// <param name="directoryPath">手机上的文件夹路径</param>
        public static bool CreateDirectoryInAndroid(string directoryPath)
        {
            try
            {
                // Same single-phone gate as the copy methods.
                if (IsConnected() != 1)
                {
                    return false;
                }
                Process proc = new System.Diagnostics.Process
                {
                    StartInfo = {
                        FileName = FileUtils.GetProjectDirectory()+"Assets\\ADBTool\\adb.exe",
                        UseShellExecute = false,
                        Arguments = "shell mkdir -p " + QuoteShellArgument(directoryPath),
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        CreateNoWindow = true,
                        ErrorDialog = false,
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                    }
                };
                proc.Start();
                StringBuilder msgOut = new StringBuilder();
                List<String> msg = new List<String>();
                while (!proc.StandardOutput.EndOfStream)
                {
                    msg.Add(proc.StandardOutput.ReadLine());
                }
                proc.WaitForExit();
                bool succeeded = proc.ExitCode == 0;
                proc.Close();
                proc.Dispose();
                // True again means adb exited with code 0 and no exception occurred.
                return succeeded;
            }
            catch (Exception msg)
            {
                AppBase.Log.Error("CreateDirectoryInAndroid()" + msg.Message);
                return false;
            }
        }
        /// <summary>
        /// 将参数加上引号，作为单个命令行参数传递
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null becomes an empty quoted argument; embedded double quotes get a backslash so
            // they stay inside the argument.
            string escaped = (value ?? "").Replace("\"", "\\\"");
            // A trailing backslash is doubled so it is not read as escaping the closing quote:
            // C:\data\ becomes "C:\data\\".
            if (escaped.EndsWith("\\"))
            {
                escaped += "\\";
            }
            return "\"" + escaped + "\"";
        }
        /// <summary>
        /// 将参数加上引号，作为手机端shell的单个参数传递
        /// </summary>
        private static string QuoteShellArgument(string value)
        {
            // Two layers of quoting: a single quote is closed, escaped and reopened as '\'' for
            // the phone's shell, then double quotes are backslash-escaped for the Windows command
            // line that adb.exe parses. Example: a'b becomes "'a'\''b'".
            string escaped = (value ?? "").Replace("'", "'\\''").Replace("\"", "\\\"");
            return "\"'" + escaped + "'\"";
        }
    }
}
