using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace BriveLio.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// The main window made as Program makes it (in a child process whose program folder holds
        /// the files the window reads): shown, its ribbon, navigation tree, file list and property
        /// panel are there.
        /// </summary>
        [Fact]
        public void MainWindowShowsRibbonAndPanels()
        {
            // CodeBase: the test folder itself, not the runner's shadow copy
            string exe = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" mainform");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.WorkingDirectory = Path.GetDirectoryName(exe);
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(120000), "the window check did not end");
                Assert.True(p.ExitCode == 0, output);
                Assert.Contains("MAINFORM OK", output);
            }
        }

        /// <summary>
        /// Child process: builds and shows the main window and checks its parts.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // other tests' child processes: args[0] = "Class.Method" names a public static
            // int Method(string[] args) of this assembly
            if (args.Length > 0 && args[0].Contains("."))
                return (int)typeof(MainFormTests).Assembly.GetType("BriveLio.Tests." + args[0].Split('.')[0])
                    .GetMethod(args[0].Split('.')[1]).Invoke(null, new object[] { args });
            int exit = SettingsJobsTests.Child(form =>
            {
                Ribbon ribbon = SettingsJobsTests.Field<Ribbon>(form, "ribbonMain");
                Assert.Equal(new[] { "Home", "View", "Settings", "Functions", "Help" }, ribbon.Tabs.Select(x => x.Text).ToArray());
                Assert.True(ribbon.Visible);
                RibbonButton import = SettingsJobsTests.Field<RibbonButton>(form, "ribbonButtonImport");
                Assert.Equal("Import", import.Button.Text);
                Assert.Single(import.DropDownItems);

                DockPanel dock = SettingsJobsTests.Field<DockPanel>(form, "dockPanelMain");
                NavLeft nav = SettingsJobsTests.Field<NavLeft>(form, "navleft");
                ObsListForm list = SettingsJobsTests.Field<ObsListForm>(form, "obsFileList");
                Property prop = SettingsJobsTests.Field<Property>(form, "property");
                Assert.Equal(DockState.DockLeft, nav.DockState);
                Assert.Equal(DockState.Document, list.DockState);
                Assert.Equal(DockState.DockRightAutoHide, prop.DockState);
                Assert.True(nav.Visible && list.Visible);

                TreeView tree = SettingsJobsTests.Field<TreeView>(nav, "treeViewLeftNav");
                Assert.Equal(2, tree.Nodes[0].Nodes.Count);

                DataGridView grid = SettingsJobsTests.Field<QCDataGridView>(list, "dataGridViewObsList");
                Assert.Equal("File", grid.Columns[1].HeaderText);
            });
            if (exit != 0)
                return exit;
            Console.WriteLine("MAINFORM OK");
            return 0;
        }
    }
}
