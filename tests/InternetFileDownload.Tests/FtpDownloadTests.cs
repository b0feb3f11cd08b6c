/*
 * Runs the FTP download tool against a LocalFtpServer whose temporary root each server test fills
 * with files first. FtpUpDown then lists and downloads them into a local folder that is new for
 * each test, and the download view model lists the same server through its private listing method.
 * The last test writes the static FtpFileDownloadConfig instance to storage, builds a view model
 * from it and resets it afterwards. The xUnit collection attribute keeps these tests from running
 * in parallel with any other class in the same collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using GARVIVEX.NORVOVIO.Tools.ViewModel;
using Xunit;

namespace InternetFileDownload.Tests
{
    /// <summary>
    /// The FTP tool's jobs against a local FTP server: listing, downloading, the view model's
    /// listing parser and the remembered servers. The view model is used without WPF: its
    /// listing method is private and is called by reflection (its commands need a WPF dispatcher).
    /// </summary>
    [Collection("FtpFileDownloadConfig")]
    public class FtpDownloadTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder name; the
        /// folder is not created here, which lets the first test check that Download creates it.
        /// </summary>
        private readonly string _localDir = Path.Combine(Path.GetTempPath(), "ftplocal-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Checked first because a test can finish without anything creating the folder, as
            // with the refused downloads below.
            if (Directory.Exists(_localDir))
            {
                Directory.Delete(_localDir, true);
            }
        }

        [Fact]
        public void FtpUpDown_ListsAndDownloadsIntoNewFolderWithProgress()
        {
            using (var server = new LocalFtpServer("unix"))
            {
                Directory.CreateDirectory(Path.Combine(server.Root, "obs"));
                var content = new byte[5000];
                // Seed 7 gives the same 5000 bytes on every run, so a failure can be repeated.
                new Random(7).NextBytes(content);
                File.WriteAllBytes(Path.Combine(server.Root, "obs", "brdc0450.17n.Z"), content);

                string[] listing = new FtpUpDown(server.Address, LocalFtpServer.User, LocalFtpServer.Password).GetFileList();
                // In a Unix-style listing a directory line starts with 'd' and ends with its name,
                // so this finds the obs folder at the server root.
                Assert.Contains(listing, l => l.StartsWith("d") && l.EndsWith(" obs"));

                var ftp = new FtpUpDown(server.Address + "/obs", LocalFtpServer.User, LocalFtpServer.Password);
                var progress = new List<long>();
                // Each progress event's Number is recorded; the asserts below want the last value
                // to equal the file length, 5000, and the values never to decrease.
                ftp.FtpDownloadEvent += (s, e) => progress.Add(e.Number);
                string reason;
                // reason doubles as the assert message, so a failed download shows the tool's own
                // explanation.
                Assert.True(ftp.Download(_localDir, "brdc0450.17n.Z", out reason), reason);

                Assert.Equal(content, File.ReadAllBytes(Path.Combine(_localDir, "brdc0450.17n.Z")));
                // Only the one file may be in the local folder, so no partial or temporary file
                // may be left beside it.
                Assert.Equal(new[] { "brdc0450.17n.Z" }, Directory.GetFiles(_localDir).Select(Path.GetFileName));
                Assert.Equal(5000, progress.Last());
                // Equal to its own sorted copy means the counts are non-decreasing; repeated
                // values still pass.
                Assert.Equal(progress.OrderBy(n => n), progress);
            }
        }

        [Fact]
        public void FtpUpDown_Download_ReportsMissingFileAndRefusedLogin()
        {
            using (var server = new LocalFtpServer("unix"))
            {
                File.WriteAllText(Path.Combine(server.Root, "a.txt"), "abc");
                string reason;

                // A file the server does not have must give false and a non-empty reason.
                Assert.False(new FtpUpDown(server.Address, LocalFtpServer.User, LocalFtpServer.Password).Download(_localDir, "missing.txt", out reason));
                Assert.NotEqual("", reason);

                // A wrong password makes the login fail; the check below also requires that no
                // local file is created for it.
                Assert.False(new FtpUpDown(server.Address, LocalFtpServer.User, "wrong").Download(_localDir, "a.txt", out reason));
                Assert.NotEqual("", reason);
                Assert.False(File.Exists(Path.Combine(_localDir, "a.txt")));
            }
        }

        /// <summary>
        /// Runs once for each listing style the local server produces, so the parser is checked on
        /// Unix and DOS formats alike.
        /// </summary>
        [Theory]
        [InlineData("unix")]
        [InlineData("dos")]
        public void ViewModel_ListingGivesFilesAndFolders(string style)
        {
            using (var server = new LocalFtpServer(style))
            {
                Directory.CreateDirectory(Path.Combine(server.Root, "products"));
                File.WriteAllText(Path.Combine(server.Root, "readme.txt"), "12345678");
                File.WriteAllText(Path.Combine(server.Root, "run.sh"), "#!/bin/sh\n");
                // -rw-r--r-- and -rwxr-xr-x in a Unix listing: both are files
                Chmod(Path.Combine(server.Root, "readme.txt"), "644");
                Chmod(Path.Combine(server.Root, "run.sh"), "755");
                // a 3 GB file (sparse): its size does not fit an int
                using (var big = File.Create(Path.Combine(server.Root, "big.dat")))
                {
                    // 3L << 30 is 3,221,225,472 bytes, above int.MaxValue (2,147,483,647);
                    // SetLength grows the file without writing data.
                    big.SetLength(3L << 30);
                }

                // CurrentFtpPath is the folder GetFileList lists; the address and credentials are
                // set directly, without the commands.
                var vm = new FtpFileDownloadViewModel
                {
                    FtpServerIP = server.Address,
                    FtpUserID = LocalFtpServer.User,
                    FtpPassword = LocalFtpServer.Password,
                    CurrentFtpPath = server.Address,
                };
                // nothing to download from before the first connection
                Assert.False(vm.DownLoadCommand.CanExecute(null));
                // ToDictionary throws on a repeated name, so this also checks that each entry is
                // listed once.
                var items = ListFiles(vm).ToDictionary(i => i.Name);

                Assert.True(vm.DownLoadCommand.CanExecute(null));
                // An ordinal sort gives a fixed order whatever the machine's culture.
                Assert.Equal(new[] { "big.dat", "products", "readme.txt", "run.sh" }, items.Keys.OrderBy(k => k, StringComparer.Ordinal));
                Assert.Equal(FileItem.FtpFileType.FtpDir, items["products"].Type);
                // A folder is listed but cannot be chosen for download; the files below can.
                Assert.False(items["products"].IsEnableChoosed);
                foreach (string name in new[] { "big.dat", "readme.txt", "run.sh" })
                {
                    Assert.Equal(FileItem.FtpFileType.FtpFile, items[name].Type);
                    Assert.True(items[name].IsEnableChoosed);
                    // A file's Path is the listed folder, a '/', then its name.
                    Assert.Equal(server.Address + "/" + name, items[name].Path);
                }
                Assert.Equal(8, items["readme.txt"].Size);
                // Size must keep the full 64-bit length of the big file.
                Assert.Equal(3L << 30, items["big.dat"].Size);
            }
        }

        [Fact]
        public void Config_RemembersServersForTheNextStart()
        {
            try
            {
                // The static instance is shared by every user of the settings, so tests that
                // replace it must not run in parallel; the collection attribute on the class
                // ensures that.
                FtpFileDownloadConfig.Instance = new FtpFileDownloadConfig
                {
                    FtpAddress = new List<FtpAddressItem>
                    {
                        new FtpAddressItem { Uri = "127.0.0.1:2121/data", UserName = "surveyor", PassWord = "pw1" },
                    },
                    LastLocalAddress = _localDir,
                };
                FtpFileDownloadConfig.Instance.Save();
                // Cleared after Save, so the asserts below pass only on values the view model gets
                // back from what Save stored, not from the object built above.
                FtpFileDownloadConfig.Instance = null;

                var vm = new FtpFileDownloadViewModel();

                Assert.Equal(new[] { "127.0.0.1:2121/data" }, vm.FtpPathCollection);
                Assert.Equal(_localDir, vm.LocalPath);
                // Choosing a remembered address fills in the user name and password stored with
                // it.
                vm.FtpServerIP = "127.0.0.1:2121/data";
                Assert.Equal("surveyor", vm.FtpUserID);
                Assert.Equal("pw1", vm.FtpPassword);
            }
            finally
            {
                // Saves an empty configuration so the test server entry does not linger for later
                // runs, then puts a fresh instance in place.
                FtpFileDownloadConfig.Instance = new FtpFileDownloadConfig();
                FtpFileDownloadConfig.Instance.Save();
                FtpFileDownloadConfig.Instance = new FtpFileDownloadConfig();
            }
        }

        private static ObservableCollection<FileItem> ListFiles(FtpFileDownloadViewModel vm)
        {
            // Looked up by name: if GetFileList is renamed, GetMethod returns null and Invoke
            // throws NullReferenceException; an exception thrown inside it arrives wrapped in
            // TargetInvocationException.
            var method = typeof(FtpFileDownloadViewModel).GetMethod("GetFileList", BindingFlags.Instance | BindingFlags.NonPublic);
            // A null argument list means the method must stay parameterless.
            return (ObservableCollection<FileItem>)method.Invoke(vm, null);
        }

        private static void Chmod(string path, string mode)
        {
            // The listing theory depends on a chmod program being found on the PATH; the path is
            // quoted so spaces in it survive.
            using (var p = System.Diagnostics.Process.Start("chmod", mode + " \"" + path + "\""))
            {
                // Waits so the mode is set before the server lists the file.
                p.WaitForExit();
            }
        }
    }
}
