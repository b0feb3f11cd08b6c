/*
 * Starts a Python FTP server as a child process on a free loopback port, serving a new, empty
 * temporary folder, and blocks until that port accepts TCP connections, so a test can use Address,
 * User and Password as soon as construction returns. A start that fails throws instead of
 * returning. Dispose stops the process and deletes the folder with its contents.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace InternetFileDownload.Tests
{
    /// <summary>
    /// A pyftpdlib server on 127.0.0.1 serving a fresh temporary folder (data/ftpserver.py),
    /// Unix- or DOS-style listings. User "test"/"secret" or anonymous.
    /// </summary>
    internal sealed class LocalFtpServer : IDisposable
    {
        public const string User = "test";
        public const string Password = "secret";

        private readonly Process _process;

        public string Root { get; }
        public int Port { get; }
        /// <summary>Address as the program takes it: host:port without "ftp://".</summary>
        public string Address => "127.0.0.1:" + Port;

        public LocalFtpServer(string style)
        {
            // The "N" format gives 32 hex digits with no hyphens, so every instance gets a folder
            // of its own under the temp path.
            Root = Path.Combine(Path.GetTempPath(), "ftproot-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            // Listening on port 0 makes the OS pick a free port; the probe is stopped at once so
            // the script can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "ftpserver.py");
            string python = File.Exists("/usr/bin/python3") ? "/usr/bin/python3" : "python3";
            _process = Process.Start(new ProcessStartInfo(python, $"\"{script}\" {Port} \"{Root}\" {style}")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            // Both redirected streams are read asynchronously and their lines dropped, so the
            // child's output never piles up in the pipes.
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginErrorReadLine();
            _process.BeginOutputReadLine();
            // Up to 100 attempts 100 ms apart, about 10 s in all; the first connection that
            // succeeds ends the constructor.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, Port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    // A process that has already exited will never listen, so waiting stops and
                    // the exception below is thrown.
                    if (_process.HasExited)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("the local FTP server did not start (python3-pyftpdlib installed?)");
        }

        public void Dispose()
        {
            try
            {
                // An InvalidOperationException from these calls is swallowed so that the folder is
                // still deleted.
                if (!_process.HasExited)
                {
                    _process.Kill();
                    _process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
