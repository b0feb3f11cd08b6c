using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GNSSBase.BaseCls;
using RinexProcess;
using Xunit;

namespace BriveLio.Tests
{
    /// <summary>
    /// The main jobs on the files of data/jobs (made by data/jobs/make_gnss_data.py: 9 GPS
    /// satellites, 40 epochs of 30 s, a 100-cycle L1 slip of G06 at epoch 20, 1 m of code
    /// multipath on G07, header position about 1 km off; the RTCM 3 and HCN files miss G11 in
    /// epochs 30-32): import, RINEX conversion, quality check
    /// and charts from the main window (files dropped on it, ribbon and list menu as a user
    /// reaches them, in a child process whose program folder is a copy of the test folder), and
    /// the command line.
    /// </summary>
    public class JobsTests : IDisposable
    {
        // the true station position of the test files
        private static readonly double[] Truth = { -2263482.1157, 5013057.1964, 3218277.3849 };

        private static readonly string testDir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string jobsData = Path.Combine(testDir, "data", "jobs");
        private readonly List<string> folders = new List<string>();

        public void Dispose()
        {
            foreach (string dir in folders)
                Directory.Delete(dir, true);
        }

        /// <summary>
        /// An RTCM 3 file and a RINEX 3.02 observation file with its navigation file, dropped on the
        /// window: both decoded with their 40 epochs and 9 satellites, the station position moved
        /// from the header's to the single-point one, charts data computed and saved.
        /// </summary>
        [Fact]
        public void ImportOfRtcm3AndRinexPair()
        {
            string dir = SettingsJobsTests.ProgramCopy(folders);
            string rtcm = Input(dir, "site0030.rtcm3");
            string rinex = Input(dir, "site0010.24o", "site0010.24p");
            Dictionary<string, string[]> files = Lines(Run(dir, "JobsTests.ChildImport", rtcm, rinex));

            Assert.Equal(new[] { "site0010.24o", "site0030.rtcm3" }, files.Keys.OrderBy(k => k).ToArray());
            foreach (string[] f in files.Values)
            {
                Assert.Equal("40", f[0]);                                  // epochs
                Assert.Equal("6,7,11,15,19,22,23,26,27", f[1]);            // GPS satellites
                double off = Math.Sqrt(Enumerable.Range(0, 3).Sum(k => Math.Pow(double.Parse(f[2 + k], CultureInfo.InvariantCulture) - Truth[k], 2)));
                Assert.True(off < 50, "station position " + off + " m off the truth");
                Assert.Equal("9", f[5]);                                   // satellites with phase arcs
                Assert.Equal("9", f[6]);                                   // satellites in the SNR sky plot
                Assert.Equal("40", f[7]);                                  // epochs with satellite counts
                Assert.Equal("True", f[8]);                                // .phs .snrsky .satnum saved
                Assert.Equal("2", f[9]);                                   // rows of the file grid
            }
            // the gap of G11 in the RTCM 3 file splits its L1 into two arcs
            Assert.Equal("1", files["site0010.24o"][10]);
            Assert.Equal("2", files["site0030.rtcm3"][10]);
            // the header's antenna and receiver types, found in the shipped catalogues with their makers
            Assert.Equal(new[] { "TRM59800.00     NONE", "TRIMBLE", "TRIMBLE NETR9", "Trimble" }, files["site0010.24o"].Skip(11).ToArray());
        }

        public static int ChildImport(string[] args)
        {
            return SettingsJobsTests.Child(form =>
            {
                SettingsJobsTests.Drop(form, args[1], args[2]);
                int rows = SettingsJobsTests.Field<DataGridView>(SettingsJobsTests.Field<ObsListForm>(form, "obsFileList"), "dataGridViewObsList").Rows.Count;
                foreach (ObsfileInfo f in form.ObsList)
                {
                    SatObsPhase g11 = f.ListSatObs.FirstOrDefault(s => s.satSys == 1 && s.prn == 11);
                    bool saved = new[] { f.ObsPhaseTmpFile, f.ObsSNRSkyTmpFile, f.ObsSatNumTmpFile }.All(File.Exists);
                    Console.WriteLine(string.Join("|", f.FileName, f.Header.epochs, string.Join(",", f.Header.prn_gps_list.OrderBy(p => p)),
                        f.Header.approxPosX.ToString("R", CultureInfo.InvariantCulture), f.Header.approxPosY.ToString("R", CultureInfo.InvariantCulture),
                        f.Header.approxPosZ.ToString("R", CultureInfo.InvariantCulture), f.ListSatObs.Count, f.ListSatSNRAzel.Count,
                        f.ListSatNums.Count, saved, rows, g11 == null ? 0 : g11.L1s.Count,
                        f.Header.antennaType, f.Header.antManufacturer, f.Header.receiverType, f.Header.receiverManufacturer));
                }
            });
        }

        /// <summary>
        /// Convert all from the file list: the RINEX file to 2.11, the RTCM 3 file to 3.02, in the
        /// Rinex folder beside them; 018's reader reads back the observations of the input.
        /// </summary>
        [Fact]
        public void ConversionWritesRinex211And302()
        {
            string dir = SettingsJobsTests.ProgramCopy(folders);
            string rinex = Input(dir, "site0010.24o", "site0010.24p");
            string rtcm = Input(dir, "site0030.rtcm3");
            Run(dir, "JobsTests.ChildConvert", rinex, rtcm);

            string v2 = Path.Combine(dir, "obs", "Rinex", "site0010.24o");
            string v3 = Path.Combine(dir, "obs", "Rinex", "site0030.24o");
            Assert.StartsWith("     2.11", File.ReadLines(v2).First());
            Assert.StartsWith("     3.02", File.ReadLines(v3).First());
            Assert.True(File.Exists(Path.Combine(dir, "obs", "Rinex", "site0010.24n")));
            Assert.True(File.Exists(Path.Combine(dir, "obs", "Rinex", "site0030.24p")));
            Assert.Contains("TRIMBLE NETR9", File.ReadAllText(v2));
            Assert.Contains("TRM59800.00     NONE", File.ReadAllText(v2));

            List<EpochObserv> input = Read(rinex);
            foreach (string converted in new[] { v2, v3 })
            {
                List<EpochObserv> output = Read(converted);
                Assert.Equal(input.Count, output.Count);
                for (int i = 0; i < input.Count; i++)
                {
                    Assert.Equal(0, input[i].EpochTime.CompareTo(output[i].EpochTime));
                    GpsObsev[] a = input[i].Gps.GpsObsevN, b = output[i].Gps.GpsObsevN;
                    bool gap = converted == v3 && i >= 30 && i <= 32;
                    Assert.Equal(a.Select(o => o.Prn).Where(p => !gap || p != 11), b.Select(o => o.Prn));
                    a = a.Where(o => b.Any(x => x.Prn == o.Prn)).ToArray();
                    for (int k = 0; k < a.Length; k++)
                    {
                        // the RTCM 3 message keeps ranges to 2 cm and phases to 0.5 mm
                        Assert.Equal(a[k].C1, b[k].C1, 0.03);
                        Assert.Equal(a[k].P2, b[k].P2, 0.03);
                        Assert.Equal(a[k].L1, b[k].L1, 0.01);
                        Assert.Equal(a[k].L2, b[k].L2, 0.01);
                        Assert.Equal(a[k].S1, b[k].S1, 0.3);
                    }
                }
            }
        }

        public static int ChildConvert(string[] args)
        {
            return SettingsJobsTests.Child(form =>
            {
                SettingsJobsTests.Drop(form, args[1], args[2]);
                form.RnxOptionList[form.ObsList.FindIndex(f => f.FileName == "site0010.24o")].RnxVersion = RINEXVersion.VER_2_11;
                form.RnxOptionList[form.ObsList.FindIndex(f => f.FileName == "site0030.rtcm3")].RnxVersion = RINEXVersion.VER_3_02;
                ListMenu(form, "toolStripMenuItemConvertAllFiles");
            });
        }

        /// <summary>
        /// Check all from the file list: the slip of G06 and the multipath of G07 are in the result
        /// and in the HTML report, which Generate QC report opens (here, with no browser, names).
        /// </summary>
        [Fact]
        public void QualityCheckReportsSlipAndMultipath()
        {
            string dir = SettingsJobsTests.ProgramCopy(folders);
            string rinex = Input(dir, "site0010.24o", "site0010.24p");
            string output = Run(dir, "JobsTests.ChildQualityCheck", rinex);
            Dictionary<string, string[]> sats = Lines(output);

            Assert.Equal(9, sats.Count);
            Assert.Equal("1", sats["G06"][0]);
            Assert.All(sats.Where(s => s.Key != "G06"), s => Assert.Equal("0", s.Value[0]));
            Assert.InRange(double.Parse(sats["G07"][1], CultureInfo.InvariantCulture), 0.6, 0.8);
            Assert.All(sats.Where(s => s.Key != "G07"), s => Assert.InRange(double.Parse(s.Value[1], CultureInfo.InvariantCulture), 0.0, 0.1));

            string report = Directory.GetFiles(Path.Combine(dir, "Projects"), "site0010.qc.html", SearchOption.AllDirectories).Single();
            Assert.Contains("REPORT " + report, output.Replace('\\', '/'));
            string html = File.ReadAllText(report);
            string g07 = html.Substring(html.IndexOf(">G07<"), 400);
            Assert.Contains("0.70", g07);
            Assert.Contains("Not eligible", g07);
            Assert.Contains("IOD or MP slips", html);
            // no L5 in the file: its multipath bars are empty, not sized by 0/0
            Assert.DoesNotContain("width:-", html);
            // the total row's slip bar shows the file's slip (under its threshold), not G27's empty bar
            Assert.Contains("'bar_redbody' style='width:100%'", html.Substring(html.LastIndexOf("<td>Data integrity</td>"), 700));
        }

        public static int ChildQualityCheck(string[] args)
        {
            return SettingsJobsTests.Child(form =>
            {
                SettingsJobsTests.Drop(form, args[1]);
                ListMenu(form, "ToolStripMenuItemCheckAllFiles");
                foreach (SvData sv in form.ObsList[0].QcResult.svData.Where(s => s.numOfPossEM > 0))
                    Console.WriteLine(string.Join("|", Constant.GetSatPrn(sv.prn), sv.numOfSlipsAboveEM,
                        sv.mp1Rms.ToString("R", CultureInfo.InvariantCulture)));
                DataGridView grid = SettingsJobsTests.Field<DataGridView>(SettingsJobsTests.Field<ObsListForm>(form, "obsFileList"), "dataGridViewObsList");
                grid.Rows[0].Selected = true;
                AnswerMessageBox(text => Console.WriteLine("REPORT " + text));
                ListMenu(form, "toolStripMenuItemGenQCherckReportHtml");
            });
        }

        /// <summary>
        /// The four charts from the ribbon show the current file and are redrawn with the other
        /// file's data when its row is selected.
        /// </summary>
        [Fact]
        public void ChartsFollowTheSelectedFile()
        {
            string dir = SettingsJobsTests.ProgramCopy(folders);
            string rinex = Input(dir, "site0010.24o", "site0010.24p");
            string rtcm = Input(dir, "site0030.rtcm3");
            string[] shown = Run(dir, "JobsTests.ChildCharts", rinex, rtcm).Split('\n').Where(l => l.StartsWith("site")).ToArray();
            // file | G11 L1 arcs | sky plot satellites (SNR, multipath) | epochs of the count chart
            Assert.Equal(new[] { "site0010.24o|1|9|9|40", "site0030.rtcm3|2|9|9|40" }, shown.Select(l => l.Trim()).ToArray());
        }

        public static int ChildCharts(string[] args)
        {
            return SettingsJobsTests.Child(form =>
            {
                SettingsJobsTests.Drop(form, args[1], args[2]);
                ListMenu(form, "ToolStripMenuItemCheckAllFiles");
                DataGridView grid = SettingsJobsTests.Field<DataGridView>(SettingsJobsTests.Field<ObsListForm>(form, "obsFileList"), "dataGridViewObsList");
                for (int row = 0; row < 2; row++)
                {
                    grid.CurrentCell = grid.Rows[row].Cells[1];
                    string name = (string)grid.Rows[row].Cells[1].Value;
                    if (row == 0)
                    {
                        foreach (string button in new[] { "ribbonButtonObsSerials", "ribbonButtonSNR", "ribbonButtonMultipath", "ribbonButtonSatNumBar" })
                            SettingsJobsTests.Click(form, button);
                    }
                    else
                    {
                        form.SelectedObsfileListRowHandler(grid, new SelectedRowEventArgs(name));
                    }
                    ObsPhaseChart phase = SettingsJobsTests.Field<ObsPhaseChart>(form, "obsPhaseChart");
                    SatObsPhase g11 = phase.listSatObsPhase.Single(s => s.satSys == 1 && s.prn == 11);
                    Console.WriteLine(string.Join("|", name, g11.L1s.Count,
                        SettingsJobsTests.Field<List<SatAzel>>(SettingsJobsTests.Field<SkyPlotChart>(form, "skyPlotChartSNR"), "listSatAzels").Count,
                        SettingsJobsTests.Field<List<SatAzel>>(SettingsJobsTests.Field<SkyPlotChart>(form, "skyPlotChartMP"), "listSatAzels").Count,
                        SettingsJobsTests.Field<List<SatelliteVisibility>>(SettingsJobsTests.Field<SatNumChart>(form, "satNumChart"), "listSatNums").Count));
                }
            });
        }

        /// <summary>
        /// BriveLio -o DIR FILE... converts a RINEX file and an HCN file (version 85: RTCM 3 inside)
        /// to RINEX, each with its own header; with -q it checks the HCN file's quality at the
        /// file's interval and writes the report.
        /// </summary>
        [Fact]
        public void CommandLineConvertsAndChecks()
        {
            string dir = SettingsJobsTests.ProgramCopy(folders);
            string rinex = Input(dir, "site0010.24o", "site0010.24p");
            string hcn = Input(dir, "site0040.HCN");
            string outDir = Path.Combine(dir, "out");

            string convert = Exec(dir, Path.Combine(dir, "BriveLio.exe"), "-o", outDir, rinex, hcn);
            Assert.Contains("Converting successfully completed", convert);
            List<EpochObserv> epochs = Read(Path.Combine(outDir, "site0040.24o"));
            Assert.Equal(40, epochs.Count);
            Assert.Equal(9, epochs[0].Gps.GpsObsevN.Length);
            // the RINEX file's receiver version stays in its own output
            Assert.Contains("1234567             TRIMBLE NETR9       1.0 ", File.ReadAllText(Path.Combine(outDir, "site0010.24o")));
            Assert.Contains("1234567             TESTRCV                                 REC # / TYPE / VERS", File.ReadAllText(Path.Combine(outDir, "site0040.24o")));

            Exec(dir, Path.Combine(dir, "BriveLio.exe"), "-o", outDir, "-q", hcn);
            // data use ratio of G11, missing in 3 of its 40 epochs of 30 s
            Assert.Contains("92.5%", File.ReadAllText(Path.Combine(outDir, "site0040.qc.html")));

            // a bare file name in the working folder with an empty output path: the report goes beside the file
            File.Copy(hcn, Path.Combine(dir, "site0040.HCN"));
            Exec(dir, Path.Combine(dir, "BriveLio.exe"), "-o", "\\\\", "-q", "site0040.HCN");
            Assert.True(File.Exists(Path.Combine(dir, "site0040.qc.html")));
        }

        /// <summary>
        /// Delete from the file list removes the selected file from the list and the grid; the
        /// file folder goes to the desktop's folder opener or, without one, to a message.
        /// </summary>
        [Fact]
        public void DeleteFileAndOpenItsFolder()
        {
            string dir = SettingsJobsTests.ProgramCopy(folders);
            string rinex = Input(dir, "site0010.24o", "site0010.24p");
            string rtcm = Input(dir, "site0030.rtcm3");
            string output = Run(dir, "JobsTests.ChildDelete", rinex, rtcm);
            Assert.Contains("LEFT site0030.rtcm3 rows 1", output);
            Assert.Contains("FOLDER " + Path.Combine(dir, "obs"), output);
        }

        public static int ChildDelete(string[] args)
        {
            return SettingsJobsTests.Child(form =>
            {
                SettingsJobsTests.Drop(form, args[1], args[2]);
                DataGridView grid = SettingsJobsTests.Field<DataGridView>(SettingsJobsTests.Field<ObsListForm>(form, "obsFileList"), "dataGridViewObsList");
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "site0010.24o").Index;
                grid.ClearSelection();
                grid.Rows[row].Selected = true;
                grid.CurrentCell = grid.Rows[row].Cells[1];
                AnswerMessageBox(null);
                ListMenu(form, "toolStripMenuItemDelete");
                Console.WriteLine("LEFT " + string.Join(",", form.ObsList.Select(f => f.FileName)) + " rows " + grid.Rows.Count);

                grid.Rows[0].Selected = true;
                grid.CurrentCell = grid.Rows[0].Cells[1];
                AnswerMessageBox(text => Console.WriteLine("FOLDER " + text));
                ListMenu(form, "toolStripMenuItemOpenObsFileDirectory");
            });
        }

        /// <summary>
        /// The SNR samples of the import keep BeiDou C33 (app number 58 + 33) and Galileo E33
        /// (94 + 33, above the old 125 entries) apart: each lands in its own system's bands.
        /// </summary>
        [Fact]
        public void SnrSamplesOfHighBeiDouAndGalileoNumbers()
        {
            string output = Run(SettingsJobsTests.ProgramCopy(folders), "JobsTests.ChildSnrNumbers");
            Assert.Contains("C33 91 [41]", output);
            Assert.Contains("E33 127 [43]", output);
        }

        public static int ChildSnrNumbers(string[] args)
        {
            return SettingsJobsTests.Child(form =>
            {
                foreach (bool galileo in new[] { false, true })
                {
                    ObsfileInfo file = new ObsfileInfo();
                    file.Header.approxPosX = Truth[0];
                    file.Header.approxPosY = Truth[1];
                    file.Header.approxPosZ = Truth[2];
                    file.Header.dataInterval = 30;
                    file.Header.epochs = 1;
                    file.Header.BDSL1Existed = !galileo;
                    file.Header.GALL1Existed = galileo;
                    EpochObserv epoch = new EpochObserv();
                    epoch.EpochTime = new GPStime(2295, 90000.0);
                    if (galileo)
                    {
                        GalileoObsev e33 = new GalileoObsev();
                        e33.prn = 33;
                        e33.L[0] = 1.2e8;
                        e33.P[0] = 2.3e7;
                        e33.S[0] = 43;
                        epoch.Gal.GalileoObsevN = new[] { e33 };
                    }
                    else
                    {
                        epoch.Cmp.CmpObsevN = new[] { new CmpObsev { Prn = 33, L1 = 1.2e8, C1 = 2.3e7, S1 = 41 } };
                    }
                    List<SatAzel> sky = new List<SatAzel>();
                    form.getSatSNRList(file, new IxbeVex.QCSettingParamCLR(), new List<EpochObserv> { epoch }, ref sky);
                    int index = galileo ? 127 : 91;
                    Console.WriteLine((galileo ? "E33 " : "C33 ") + index + " [" + string.Join(",", file.QcResult.svData[index].snrL1) + "]");
                }
            });
        }

        #region child process helpers

        /// <summary>An item of the file list's context menu.</summary>
        private static void ListMenu(MainForm form, string item)
        {
            SettingsJobsTests.Field<ToolStripMenuItem>(SettingsJobsTests.Field<ObsListForm>(form, "obsFileList"), item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the next message box with its first button, handing its text to seen.
        /// </summary>
        private static void AnswerMessageBox(Action<string> seen)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box == null)
                    return;
                timer.Stop();
                timer.Dispose();
                if (seen != null)
                    seen(string.Join(" ", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(t => t != null && t.Contains("/"))));
                IButtonControl accept = box.AcceptButton ?? box.Controls.OfType<Button>().First();
                accept.PerformClick();
            };
            timer.Start();
        }

        #endregion

        #region test side helpers

        private static List<EpochObserv> Read(string file)
        {
            List<EpochObserv> epochs = new List<EpochObserv>();
            RinexHeader header = new RinexHeader();
            Assert.True(RinexDecoder.Load_OFile(file, epochs, ref header), file);
            return epochs;
        }

        /// <summary>Lines "key|v0|v1|..." of a child's output, by key.</summary>
        private static Dictionary<string, string[]> Lines(string output)
        {
            return output.Split('\n').Select(l => l.Trim().Split('|')).Where(p => p.Length > 2)
                .ToDictionary(p => p[0], p => p.Skip(1).ToArray());
        }

        /// <summary>Copies data/jobs files into the obs folder; returns the first one's path.</summary>
        private static string Input(string dir, params string[] names)
        {
            foreach (string name in names)
                File.Copy(Path.Combine(jobsData, name), Path.Combine(dir, "obs", name));
            return Path.Combine(dir, "obs", names[0]);
        }

        private static string Run(string dir, string job, params string[] args)
        {
            return Exec(dir, Path.Combine(dir, "BriveLio.Tests.exe"), new[] { job }.Concat(args).ToArray());
        }

        /// <summary>Runs a program of the folder under Mono; its exit code must be 0.</summary>
        private static string Exec(string dir, string exe, params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = dir;
            using (Process p = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                System.Threading.Tasks.Task<string> error = p.StandardError.ReadToEndAsync();
                if (!p.WaitForExit(180000))
                {
                    p.Kill();
                    Assert.Fail(exe + " " + args[0] + " did not end: " + output.Result + error.Result);
                }
                string all = output.Result + error.Result;
                Assert.True(p.ExitCode == 0, exe + " " + args[0] + ": " + all);
                return all;
            }
        }

        #endregion
    }
}
