/*
 * Checks the GNSS product download view model. For a date range, a set of product flags and an
 * archive host, the private GetDownloadList fills DownloadList with file names, remote addresses,
 * local paths and a status. The private DownloadFile fetches one item. Both are called by
 * reflection. The list tests need no network; the fetch test points one item's address at
 * LocalFtpServer. Each instance stores files in its own temporary folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GARVIVEX.NORVOVIO.Tools.ViewModel;
using Xunit;

namespace InternetFileDownload.Tests
{
    /// <summary>
    /// The GNSS product tool: the files and FTP paths it fetches for a date range and a product set
    /// (no network), and one file fetched the way it fetches them, from the local FTP server. The
    /// list and fetch methods are private (the Download command needs a WPF dispatcher) and are
    /// called by reflection.
    /// </summary>
    public class GnssDownloadTests : IDisposable
    {
        /// <summary>
        /// The trailing slash matters, because FilePath is expected to be StoragePath + FileName.
        /// </summary>
        private readonly string _storage = Path.Combine(Path.GetTempPath(), "igs-" + Guid.NewGuid().ToString("N")) + "/";

        public void Dispose()
        {
            if (Directory.Exists(_storage))
            {
                Directory.Delete(_storage, true);
            }
        }

        /// <summary>
        /// Every product flag is set and the station is fixed, so one day gives the full list;
        /// tests clear flags to narrow it.
        /// </summary>
        private GnssFileDownloadViewModel AllProducts(string ftpAddress, DateTime begin, DateTime end)
        {
            return new GnssFileDownloadViewModel
            {
                FtpAddress = ftpAddress,
                BeginDate = begin,
                EndDate = end,
                StoragePath = _storage,
                IsEphUitraRapid = true,
                IsEphFast = true,
                IsEphFinal = true,
                IsEphBroadCast = true,
                IsClkFast = true,
                IsClkFinal = true,
                IsPolarMovation = true,
                IsHardwareDelay = true,
                IsStationObs = true,
                Station = "algo",
            };
        }

        private static void BuildList(GnssFileDownloadViewModel vm)
        {
            // Invoke wraps any exception from the method in TargetInvocationException, which the
            // unknown-host test relies on.
            typeof(GnssFileDownloadViewModel).GetMethod("GetDownloadList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);
        }

        [Fact]
        public void Cddis_FilesAndPathsPerDayAndProduct()
        {
            var vm = AllProducts("cddis.gsfc.nasa.gov", new DateTime(2017, 2, 14), new DateTime(2017, 2, 15));
            BuildList(vm);

            // day 045 of 2017 is GPS week 1936, day 2; 12 files a day
            Assert.Equal(24, vm.DownloadList.Count);
            var day1 = vm.DownloadList.Take(12).ToList();
            // The names come from GPS week 1936 and weekday 2: four ultra-rapid orbits tagged 00,
            // 06, 12 and 18, then rapid and final orbits and clocks. The ERP name carries 7 in
            // place of the weekday. The broadcast and station names use day 045 and the two-digit
            // year 17.
            Assert.Equal(new[]
            {
                "igu19362_00.sp3.z", "igu19362_06.sp3.z", "igu19362_12.sp3.z", "igu19362_18.sp3.z",
                "igr19362.sp3.z", "igs19362.sp3.z", "brdc0450.17n.Z", "igr19362.clk.z", "igs19362.clk.z",
                "igs19367.erp.z", "CODE.DCB", "algo0450.17o.Z",
            }, day1.Select(i => i.FileName));
            Assert.Equal("cddis.gsfc.nasa.gov/pub/gps/products/1936/igs19362.sp3.z", day1[5].FileAddress);
            Assert.Equal("cddis.gsfc.nasa.gov/pub/gps/data/daily/2017/045/17n/brdc0450.17n.Z", day1[6].FileAddress);
            // The DCB item's address is on a different host from the selected archive.
            Assert.Equal("ftp.unibe.ch/aiub/BSWUSER52/ORB/CODE.DCB", day1[10].FileAddress);
            Assert.All(vm.DownloadList, i => Assert.Equal(_storage + i.FileName, i.FilePath));
            Assert.All(vm.DownloadList, i => Assert.Equal("Not Downloaded", i.Status));
            // The second day starts at index 12, so its final orbit (weekday 3) is at index 17 and
            // its broadcast file (day 046) at index 18.
            Assert.Equal("brdc0460.17n.Z", vm.DownloadList[18].FileName);
            Assert.Equal("igs19363.sp3.z", vm.DownloadList[17].FileName);
        }

        [Fact]
        public void Code_NamesAndPathsWithPaddedYearAndDay()
        {
            // 2005-01-05: day 005, year "05", GPS week 1304 day 3
            var vm = AllProducts("ftp.unibe.ch", new DateTime(2005, 1, 5), new DateTime(2005, 1, 5));
            // Day 5 is padded to 005 and the year to 05. The names use week 1304 with weekday 3,
            // and 7 for the ERP, with upper-case extensions.
            BuildList(vm);

            var byName = vm.DownloadList.ToDictionary(i => i.FileName, i => i.FileAddress);
            Assert.Equal("ftp.unibe.ch/aiub/CODE/2005/COD13043.EPH.Z", byName["COD13043.EPH.Z"]);
            Assert.Equal("ftp.unibe.ch/aiub/CODE/2005/CGIM0050.05N.Z", byName["CGIM0050.05N.Z"]);
            Assert.Equal("ftp.unibe.ch/aiub/CODE/2005/COD13043.CLK.Z", byName["COD13043.CLK.Z"]);
            Assert.Equal("ftp.unibe.ch/aiub/CODE/2005/COD13047ERP.Z", byName["COD13047ERP.Z"]);
            Assert.Contains("algo0050.05o.Z", byName.Keys);
        }

        [Fact]
        public void Garner_DailyFolderAndUnknownCentreRefused()
        {
            var vm = AllProducts("garner.ucsd.edu", new DateTime(2009, 3, 1), new DateTime(2009, 3, 1));
            // Only broadcast and station observations stay on, so two items are expected, both in
            // the per-day folder. The station file here ends in d rather than o.
            vm.IsEphUitraRapid = vm.IsEphFast = vm.IsEphFinal = vm.IsClkFast = vm.IsClkFinal = false;
            vm.IsPolarMovation = vm.IsHardwareDelay = false;
            BuildList(vm);
            Assert.Equal(new[]
            {
                "garner.ucsd.edu/archive/garner/rinex/2009/060/auto0600.09n.Z",
                "garner.ucsd.edu/archive/garner/rinex/2009/060/algo0600.09d.Z",
            }, vm.DownloadList.Select(i => i.FileAddress));

            vm.FtpAddress = "igsws.unavco.org";
            // A host with no naming rules makes GetDownloadList throw, with a message that names
            // the host.
            var ex = Assert.Throws<TargetInvocationException>(() => BuildList(vm));
            Assert.Contains("igsws.unavco.org", ex.InnerException.Message);
        }

        [Fact]
        public void DownloadFile_FetchesAnonymouslyToTheCheckedPath()
        {
            using (var server = new LocalFtpServer("unix"))
            {
                string folder = Path.Combine(server.Root, "pub", "gps", "data", "daily", "2017", "045", "17n");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "brdc0450.17n.Z"), "compressed ephemeris");

                var vm = AllProducts("cddis.gsfc.nasa.gov", new DateTime(2017, 2, 14), new DateTime(2017, 2, 14));
                vm.IsEphUitraRapid = vm.IsEphFast = vm.IsEphFinal = vm.IsClkFast = vm.IsClkFinal = false;
                vm.IsPolarMovation = vm.IsHardwareDelay = vm.IsStationObs = false;
                BuildList(vm);
                var item = vm.DownloadList.Single();
                // the archive host points at this machine
                item.FileAddress = item.FileAddress.Replace("cddis.gsfc.nasa.gov", server.Address);

                var fetch = typeof(GnssFileDownloadViewModel).GetMethod("DownloadFile", BindingFlags.Instance | BindingFlags.NonPublic);
                // DownloadFile returns true once the item has been fetched to its FilePath.
                Assert.True((bool)fetch.Invoke(vm, new object[] { item }));
                // DownloadFileList skips files found at FilePath: the fetched file must be there
                Assert.Equal("compressed ephemeris", File.ReadAllText(item.FilePath));
            }
        }
    }
}
