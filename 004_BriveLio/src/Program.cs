/*
 * Start of BriveLio. Reads the interface language and the lists and settings the program saved
 * on its last exit (receivers, stations, quality-check settings, RINEX options) before the main
 * window is made, because the window's constructor copies the saved quality-check settings.
 * With arguments it runs the command line (convert or check the files given) instead of the
 * window.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using ReceiverManager = ManagerUtility.ReceiverManager;

namespace BriveLio
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            LoadSettings();
            if (args != null && args.Length > 0)
            {
                new CommandLine().ParseCmdline(args);
                return 0;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
            return 0;
        }

        /// <summary>
        /// Sets the saved interface language on this thread and loads the saved lists and
        /// settings; missing files leave the defaults.
        /// </summary>
        public static void LoadSettings()
        {
            ConvertDoc.ReadFromSettingFile();
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(ConvertDoc.GetUILanguageString());
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(ConvertDoc.GetThreadLanguageString());

            AntennaManager.LoadHpcFiles();
            AntennaManager.LoadHCNAntennaList("HCNAntennaList.csv");
            ReceiverManager.DeSerialize(MainForm.localAppDataPath + "ReceiverInfo.xml");
            StationManager.DeSerialize(MainForm.localAppDataPath + "StationInfo.xml");
            SettingsManager.DeSerializeQcSettings(MainForm.localAppDataPath + "QcSetting.xml");
            SettingsManager.DeSerializeRinexOptions(MainForm.localAppDataPath + "RinexOption.xml");
        }
    }
}
