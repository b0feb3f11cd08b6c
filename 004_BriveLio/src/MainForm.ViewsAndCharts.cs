/*
 * The main window's handlers that the designer wires and the other files call: the ribbon
 * buttons, drag and drop of files, the panels and charts, the antenna dialog, the database views,
 * and the series the charts draw (continuous phase arcs per satellite and band, and multipath
 * points read back from the checker's .mp file).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GNSSBase.BaseCls;
using IxbeVex;
using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
    public partial class MainForm
    {
        /// <summary>
        /// Saves the lists and settings when the window closes; Program.LoadSettings reads them
        /// at the next start.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Settings are written before base.OnFormClosed raises the FormClosed event, so they
            // are on disk before any FormClosed handler runs.
            SaveSettings();
            base.OnFormClosed(e);
        }

        #region Drag and drop

        void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only drags that carry a file list get the Copy effect; with None the cursor shows
            // no-drop and DragDrop is not raised for that drag.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Dropped self-test logs (*.LOG) are imported like the ImportAutoLog button does;
        /// every other dropped file is imported like the Import button does.
        /// </summary>
        void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            // The cast yields null when the drop carries no file list, and the method then does
            // nothing.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0)
                return;
            List<string> logs = new List<string>();
            List<string> obsfiles = new List<string>();
            foreach (string f in files)
            {
                // The extension is uppercased, so .log, .Log and .LOG all count as logs; a file
                // with no extension gives an empty string and is imported as an observation file.
                if (Path.GetExtension(f).ToUpper() == ".LOG")
                    logs.Add(f);
                else
                    obsfiles.Add(f);
            }
            try
            {
                if (obsfiles.Count > 0)
                {
                    // The import list is replaced, not appended, so only this drop's files are
                    // handed to the loader.
                    obsfilesImported.Clear();
                    obsfilesImported.AddRange(obsfiles);
                    BeginLoadingObsfileThread();
                    // The navigation tree and every grid row are then rewritten from the whole
                    // ObsList, not only from the newly dropped files.
                    navleft.AddingObsFiles(ObsList, ObsPropertyList, QCSettingsList, RnxOptionList);
                    for (int i = 0; i < ObsList.Count; i++)
                        obsFileList.UPdateDataGridFileInfo(ObsList[i].FileName, ObsList[i]);
                    obsFileList.UpdateLatestRow();
                }
                if (logs.Count > 0)
                {
                    // The database views are read again after the logs load so that they show the
                    // new results.
                    LoadAutoCheckLogFiles(logs.ToArray());
                    UpdateAllTables();
                }
            }
            catch (Exception ex)
            {
                // An exception from either import is only shown, and the antenna manager menu is
                // still updated below to match whatever did load.
                MessageBox.Show(ex.Message);
            }
            UpdateAntennaManagerMenu();
        }

        #endregion

        #region Database

        void btnHistory_Click(object sender, EventArgs e)
        {
            // Each of the three buttons keeps its own view in its own field; ShowResultTable
            // returns the view it used so that the field follows a recreated one.
            autoresultTable = ShowResultTable(autoresultTable, SqlTableType.QCRESULT_AUTOCHECK_TABLE);
        }

        void btnQCResultQuery_Click(object sender, EventArgs e)
        {
            qcresulttable = ShowResultTable(qcresulttable, SqlTableType.QCRESULT_TABLE);
        }

        void btnAutoCheckQuery_Click(object sender, EventArgs e)
        {
            qcautoresulttable = ShowResultTable(qcautoresulttable, SqlTableType.AUTOCHECK_TABLE);
        }

        private QCResultTable ShowResultTable(QCResultTable table, SqlTableType tableType)
        {
            // A view the user closed is disposed, so a new one is built; without this check, Show
            // would be called on a disposed form.
            if (table == null || table.IsDisposed)
                table = new QCResultTable(sqlqcresult, tableType);
            table.Show(dockPanelMain);
            // In demo mode the view is shown but never queried.
            if (!demo)
                table.Query();
            return table;
        }

        /// <summary>
        /// Reads the open database views again after results were saved.
        /// </summary>
        public void UpdateAllTables()
        {
            if (demo)
                return;
            // The views are gathered into a temporary array so the three fields are handled alike;
            // views never opened (null) or already closed are skipped.
            foreach (QCResultTable table in new QCResultTable[] { qcresulttable, qcautoresulttable, autoresultTable })
            {
                if (table != null && !table.IsDisposed)
                    table.Query();
            }
        }

        #endregion

        #region Device

        void btnScanSerailPorts_Click(object sender, EventArgs e)
        {
            // ShowReceiverListForm runs first so that receiverListForm exists and is shown before
            // the scan is requested on it.
            ShowReceiverListForm();
            receiverListForm.ScannedSerialPortsUpdate(false);
        }

        void btnBlueToothSectionSetting_Click(object sender, EventArgs e)
        {
            BTSectSettingForm dlg = new BTSectSettingForm(serialPortManager);
            dlg.ShowDialog(this);
        }

        void btnBluetoothSectionSetting_Click(object sender, EventArgs e)
        {
            // Both click handlers open the same dialog on the same serialPortManager.
            btnBlueToothSectionSetting_Click(sender, e);
        }

        void btnReceiverSetProcess_Click(object sender, EventArgs e)
        {
            ShowReceiverListForm();
            receiverListForm.BeginRecvSettingThread();
        }

        private void ShowReceiverListForm()
        {
            // The receiver list is rebuilt only when it was never made or was closed; otherwise
            // the existing one is shown again.
            if (receiverListForm == null || receiverListForm.IsDisposed)
                receiverListForm = new ReceiverListForm(this);
            receiverListForm.Show(dockPanelMain);
        }

        #endregion

        #region Panels

        void btnProperty_Click(object sender, EventArgs e)
        {
            // The property panel always docks on the right side of the main dock panel.
            property.Show(dockPanelMain, DockState.DockRight);
        }

        void btnObsFileList_Click(object sender, EventArgs e)
        {
            obsFileList.Show(dockPanelMain);
        }

        void btnAutoCheckFileList_Click(object sender, EventArgs e)
        {
            showAutoCheckFileListForm();
        }

        /// <summary>
        /// Shows the list of imported self-test logs, making it again when it was closed.
        /// </summary>
        public void showAutoCheckFileListForm()
        {
            if (autoCheckFileList == null || autoCheckFileList.IsDisposed)
            {
                // The tree-selection handler is attached only when a new list form is made, and
                // the current self-test results are passed in at that time.
                autoCheckFileList = new AutoCheckListForm(this);
                navleft.OnSelectedTreeNode += new SelectedTreeNode(autoCheckFileList.SelectedTreeNodeHandler);
                autoCheckFileList.SetAutoCheckFiles(autoCheckResultList);
            }
            autoCheckFileList.Show(dockPanelMain);
        }

        /// <summary>
        /// Rewrites every row of the observation file list from its file's information.
        /// </summary>
        public void UpdateAllDataGridFileInfo()
        {
            // The same refresh runs after a drop of observation files; a row is rewritten for each
            // file in ObsList.
            for (int i = 0; i < ObsList.Count; i++)
                obsFileList.UPdateDataGridFileInfo(ObsList[i].FileName, ObsList[i]);
            obsFileList.UpdateLatestRow();
        }

        #endregion

        #region Settings

        void btnRINEXOptionClick(object sender, EventArgs e)
        {
            // The three settings buttons open the same dialog and differ only in the settings page
            // they request.
            obsFileList.CallSettingsFormDialog(0, SettingsType.RINEX_CONVERT_SETTINGS);
        }

        void btnBasicSettingsClick(object sender, EventArgs e)
        {
            obsFileList.CallSettingsFormDialog(0, SettingsType.BASIC_SETTINGS);
        }

        void btnReceiverSetting_Click(object sender, EventArgs e)
        {
            obsFileList.CallSettingsFormDialog(0, SettingsType.RECEIVER_SETTINGS);
        }

        void btnAntennaSetting_Click(object sender, EventArgs e)
        {
            obsFileList.CallAntennaSettingsDialog();
            // The grid rows are refreshed after the antenna dialog closes so that the new antenna
            // values are shown.
            UpdateAllDataGridFileInfo();
        }

        /// <summary>
        /// Starts the separate antenna manager program beside this one (allowed while no file is
        /// loaded, see UpdateAntennaManagerMenu).
        /// </summary>
        void btnAntennaManager_Click(object sender, EventArgs e)
        {
            try
            {
                // The program is looked for in the startup folder; a failure to start it is shown
                // as a message instead of being thrown.
                Process.Start(Path.Combine(Application.StartupPath, "AntennaManager.exe"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Edits the antenna of the files: optype 0 the file at index, 1 the selected files, 2 all
        /// files. The grid shows the file at index (or the first file); OK copies its antenna
        /// values to the other files.
        /// </summary>
        public void CallAntennaSettingDialog(int optype, int index)
        {
            // With no files loaded, there is nothing to edit and the dialog is not opened.
            if (ObsPropertyList.Count == 0)
                return;
            // An out-of-range index falls back to the first file; for example, index -1 with three
            // files edits file 0.
            if (index < 0 || index >= ObsPropertyList.Count)
                index = 0;
            // The grid edits this property object in place, so its values change while the dialog
            // is still open.
            ObsFileProperty edited = ObsPropertyList[index];
            ObsfileInfo info = ObsList[index];
            // The snapshot is built from the file's ObsfileInfo rather than from the edited
            // object, and it is what a cancel restores.
            ObsFileProperty saved = new ObsFileProperty();
            ConvertProperty.ObsInfoToProperty(info, ref saved);

            // The using block disposes the dialog and its controls when it ends, whether or not OK
            // was pressed.
            using (Form dlg = new Form())
            {
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                grid.ToolbarVisible = false;
                grid.SelectedObject = edited;
                FlowLayoutPanel buttons = new FlowLayoutPanel();
                buttons.Dock = DockStyle.Bottom;
                buttons.FlowDirection = FlowDirection.RightToLeft;
                buttons.Height = 34;
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                // With right-to-left flow, Cancel is added first so it sits at the right edge, and
                // OK sits to its left.
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                dlg.Controls.Add(grid);
                dlg.Controls.Add(buttons);
                // Enter presses OK and Esc presses Cancel.
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                dlg.Text = Properties.Resources.strAntPhaseCenter;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new System.Drawing.Size(420, 480);

                // Any result but OK, including the close box, restores the five antenna fields
                // that CopyAntenna copies; the method returns before anything is written to
                // ObsfileInfo.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    CopyAntenna(saved, edited);
                    return;
                }
            }

            // The edited file is written back first; the loop below skips it.
            ConvertProperty.PropertyToObsInfo(edited, ref info);
            List<int> targets = new List<int>();
            // For optype 0, targets stays empty, so only the file at index changes.
            if (optype == 1)
            {
                // GetSelectedObsFiles is called before SelectedFileIndex is read, and its return
                // value is not used here.
                GetSelectedObsFiles();
                targets.AddRange(SelectedFileIndex);
            }
            else if (optype == 2)
            {
                for (int i = 0; i < ObsPropertyList.Count; i++)
                    targets.Add(i);
            }
            foreach (int i in targets)
            {
                // For example, optype 2 with three files and index 1 gives targets 0, 1 and 2;
                // file 1 is skipped as already written, and files 0 and 2 get copies.
                if (i == index || i >= ObsPropertyList.Count)
                    continue;
                ObsFileProperty target = ObsPropertyList[i];
                ObsfileInfo targetInfo = ObsList[i];
                CopyAntenna(edited, target);
                // Each target's property object is converted back into that file's ObsfileInfo, so
                // the change reaches the file data and not only the grid.
                ConvertProperty.PropertyToObsInfo(target, ref targetInfo);
            }
            // The property panel is told to refresh its antenna information after all files are
            // updated.
            property.UpdateObsPropertyAntennaInfo();
        }

        private static void CopyAntenna(ObsFileProperty from, ObsFileProperty to)
        {
            // Only the manufacturer, type, serial number, survey method and height are copied; the
            // other properties of the target are left as they were.
            to.ManufacturerAntenna = from.ManufacturerAntenna;
            to.TypeAntenna = from.TypeAntenna;
            to.SNAntenna = from.SNAntenna;
            to.SurveyMethodStr = from.SurveyMethodStr;
            to.HeightAntenna = from.HeightAntenna;
        }

        #endregion

        #region Functions

        void btnQCheck_Click(object sender, EventArgs e)
        {
            QualityCheckingSelectedFiles();
        }

        void btnRINEXConvertClick(object sender, EventArgs e)
        {
            ConvertSelectedFiles();
        }

        /// <summary>
        /// Combines the selected files: HCN files by appending their data, RINEX observation
        /// files epoch by epoch, other receiver files as the project's combine type.
        /// </summary>
        void btnCombineFiles_Click(object sender, EventArgs e)
        {
            List<string> files = GetSelectedObsFiles();
            // The first selected file's extension decides the combine method for all selected
            // files; with no selection it is empty and the raw-file branch is taken.
            string ext = files.Count > 0 ? Path.GetExtension(files[0]).ToUpper() : "";
            if (ext == ".HCN")
                BeginCombiningHCNFilesThread();
            else if (Regex.IsMatch(ext, @"^\.\d\dO$"))
                BeginCombiningRINEXFilesThread();
            else
                BeginCombiningRAWFilesThread();
        }

        /// <summary>
        /// The index of the file whose charts are shown: the current row, else the first file.
        /// </summary>
        private ObsfileInfo GetChartFile()
        {
            // With no files loaded, null is returned, and the chart handlers then pass null series
            // to their charts.
            if (ObsList.Count == 0)
                return null;
            GetCurrentObsFile();
            // GetCurrentObsFile is called before SelectedFileIndex is read; the first entry is
            // used, or file 0 when nothing is selected.
            return ObsList[SelectedFileIndex.Count > 0 ? SelectedFileIndex[0] : 0];
        }

        void btnObsPhase_Click(object sender, EventArgs e)
        {
            ObsfileInfo obsinfo = GetChartFile();
            List<SatObsPhase> phases = obsinfo == null ? null : obsinfo.ListSatObs;
            if (obsPhaseChart == null || obsPhaseChart.IsDisposed)
                obsPhaseChart = new ObsPhaseChart();
            // The session runs from the earliest arc start to the latest arc end across all six
            // bands of every satellite; the GPStime difference is compared with zero to order
            // them.
            GPStime first = null, last = null;
            if (phases != null)
            {
                foreach (SatObsPhase sat in phases)
                    foreach (List<ObsPhase> arcs in new List<ObsPhase>[] { sat.L1s, sat.L2s, sat.L5s, sat.L7s, sat.L8s, sat.L6s })
                        foreach (ObsPhase arc in arcs)
                        {
                            if (first == null || arc.epoch0 - first < 0)
                                first = arc.epoch0;
                            if (last == null || arc.epoch1 - last > 0)
                                last = arc.epoch1;
                        }
            }
            // When there are no arcs, first and last stay null and are passed on as null.
            obsPhaseChart.SetSession(first, last);
            obsPhaseChart.SetSatObsPhases(phases);
            // When the form itself calls this method to refresh the chart, the chart gets new data
            // but is not shown or re-docked.
            if (sender != this)
                obsPhaseChart.Show(dockPanelMain);
            obsPhaseChart.Invalidate();
        }

        void btnMpSky_Click(object sender, EventArgs e)
        {
            ObsfileInfo obsinfo = GetChartFile();
            // The multipath and SNR sky plots keep separate charts and separate fields.
            skyPlotChartMP = ShowSkyPlot(skyPlotChartMP, SkyPlotFor.SKY_FOR_MP, obsinfo == null ? null : obsinfo.ListSatMpAzel, sender);
        }

        void btnSnrSky_Click(object sender, EventArgs e)
        {
            ObsfileInfo obsinfo = GetChartFile();
            skyPlotChartSNR = ShowSkyPlot(skyPlotChartSNR, SkyPlotFor.SKY_FOR_SNR, obsinfo == null ? null : obsinfo.ListSatSNRAzel, sender);
        }

        private SkyPlotChart ShowSkyPlot(SkyPlotChart chart, SkyPlotFor plotFor, List<SatAzel> azels, object sender)
        {
            if (chart == null || chart.IsDisposed)
            {
                // The plot type is set only when a chart is created; a chart that is reused keeps
                // the type it was built with.
                chart = new SkyPlotChart();
                chart.Skyplotfor = plotFor;
            }
            // Old points are cleared first so that a previous file's satellites do not stay on the
            // plot.
            chart.ClearAzels();
            chart.SetAzels(azels);
            if (sender != this)
                chart.Show(dockPanelMain);
            chart.Invalidate();
            return chart;
        }

        #endregion

        #region Help

        void btnHelpAbout_Click(object sender, EventArgs e)
        {
            // The name and version come from the running assembly's metadata and are shown with
            // the window title as the caption.
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            MessageBox.Show(this, name.Name + " " + name.Version, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Opens the manual shipped beside the program.
        /// </summary>
        void btnHelpManual_Click(object sender, EventArgs e)
        {
            // The manual is looked for in the startup folder; the error message includes this path
            // so the user sees where it was sought.
            string manual = Path.Combine(Application.StartupPath, "BriveLio.html");
            try
            {
                Process.Start(manual);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + manual);
            }
        }

        #endregion

        #region Chart series

        /// <summary>
        /// Builds, per satellite and band, the spans of epochs over which the carrier phase was
        /// tracked without a break (an epoch without phase, or a lost-lock flag, ends a span), and
        /// returns the first and last epoch of the data.
        /// </summary>
        public void getSatObsPhaseList(ObsfileInfo obsfile, List<EpochObserv> epochs, ref List<SatObsPhase> listSatObsPhase,
            ref GPStime firstTime, ref GPStime lastTime)
        {
            // A missing list is created and an existing one is cleared, so the caller's list
            // object is refilled in place.
            if (listSatObsPhase == null)
                listSatObsPhase = new List<SatObsPhase>();
            listSatObsPhase.Clear();
            // With no epochs, the list stays empty and firstTime and lastTime keep the values the
            // caller passed in.
            if (epochs == null || epochs.Count == 0)
                return;
            // The first and last times are taken from the first and last epochs in list order, not
            // found by a scan; they are copies, not the epochs' own objects.
            firstTime = new GPStime(epochs[0].EpochTime);
            lastTime = new GPStime(epochs[epochs.Count - 1].EpochTime);

            // open span per satellite and band, and the epoch where each band was last seen
            Dictionary<string, SatObsPhase> sats = new Dictionary<string, SatObsPhase>();
            // The spans are keyed by satellite and band, for example "01005/1"; the satellite
            // records are keyed without the band.
            Dictionary<string, ObsPhase> open = new Dictionary<string, ObsPhase>();
            foreach (EpochObserv epoch in epochs)
            {
                GPStime t = epoch.EpochTime;
                // The seen set records which satellite/band keys had a phase in this epoch only.
                HashSet<string> seen = new HashSet<string>();
                if (epoch.Gps != null && epoch.Gps.GpsObsevN != null)
                    foreach (GpsObsev o in epoch.Gps.GpsObsevN)
                        AddPhases(sats, open, seen, t, 1, o.Prn, new double[] { o.L1, o.L2, o.L5 }, new double[] { o.LLI1, o.LLI2, o.LLI5 });
                if (epoch.Glo != null && epoch.Glo.GlonassObsevN != null)
                    foreach (GlonassObsev o in epoch.Glo.GlonassObsevN)
                        AddPhases(sats, open, seen, t, 4, o.Prn, new double[] { o.L1, o.L2, o.L5 }, null);
                if (epoch.Cmp != null && epoch.Cmp.CmpObsevN != null)
                    foreach (CmpObsev o in epoch.Cmp.CmpObsevN)
                        AddPhases(sats, open, seen, t, 32, o.Prn, new double[] { o.L1, o.L2, o.L5 }, null);
                if (epoch.Gal != null && epoch.Gal.GalileoObsevN != null)
                    foreach (GalileoObsev o in epoch.Gal.GalileoObsevN)
                    {
                        double[] lli = null;
                        if (o.LLI != null)
                        {
                            // Galileo's indicators are copied into a double array so that they fit
                            // AddPhases; with none, spans end only on a missing phase.
                            lli = new double[o.LLI.Length];
                            for (int k = 0; k < lli.Length; k++)
                                lli[k] = o.LLI[k];
                        }
                        AddPhases(sats, open, seen, t, 8, o.prn, o.L, lli);
                    }

                // spans of bands not seen in this epoch end at the previous epoch
                List<string> ended = new List<string>();
                // Ended keys are collected first and removed afterwards, because a dictionary
                // cannot be changed while its keys are being enumerated.
                foreach (string key in open.Keys)
                    if (!seen.Contains(key))
                        ended.Add(key);
                foreach (string key in ended)
                    open.Remove(key);
            }

            List<string> keys = new List<string>(sats.Keys);
            // The zero-padded keys sort ordinally by system and then by PRN, for example "01005"
            // GPS before "04007" GLONASS, "08012" Galileo and "32003" BDS.
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
                listSatObsPhase.Add(sats[key]);
        }

        private static void AddPhases(Dictionary<string, SatObsPhase> sats, Dictionary<string, ObsPhase> open, HashSet<string> seen,
            GPStime t, int satSys, int prn, double[] phases, double[] lli)
        {
            if (phases == null)
                return;
            // For example, system 4 and PRN 7 give "04007", so equal PRNs in different systems get
            // different keys.
            string satKey = satSys.ToString("00") + prn.ToString("000");
            // At most six bands are taken; further values in a longer Galileo array are ignored.
            for (int band = 0; band < phases.Length && band < 6; band++)
            {
                // A zero or NaN phase counts as not tracked; the band is not added to seen, so its
                // open span is closed at the end of this epoch.
                if (phases[band] == 0.0 || double.IsNaN(phases[band]))
                    continue;
                SatObsPhase sat;
                // A satellite gets its record on its first real phase, so satellites that never
                // have a phase do not appear in the result.
                if (!sats.TryGetValue(satKey, out sat))
                {
                    sat = new SatObsPhase();
                    sat.prn = (short)prn;
                    sat.satSys = (short)satSys;
                    sats[satKey] = sat;
                }
                string key = satKey + "/" + band;
                seen.Add(key);
                // Bit 0 of the indicator is the RINEX loss-of-lock flag; for example, 1 or 5
                // breaks the span, while 4 does not.
                bool lostLock = lli != null && band < lli.Length && ((int)lli[band] & 1) != 0;
                ObsPhase arc;
                // An open span with no lost lock just moves its end to this epoch; a lost lock
                // starts a new span even when one is open, and that new span replaces the open
                // one.
                if (!lostLock && open.TryGetValue(key, out arc))
                {
                    arc.epoch1 = new GPStime(t);
                    continue;
                }
                // A new span starts and ends at this epoch, so a phase seen in one epoch only
                // gives a span of zero length.
                arc = new ObsPhase();
                arc.epoch0 = new GPStime(t);
                arc.epoch1 = new GPStime(t);
                BandList(sat, satSys, band).Add(arc);
                open[key] = arc;
            }
        }

        /// <summary>
        /// The chart row of a band: GPS/GLONASS/BDS L1, L2, L5 (B1, B2, B3); Galileo E1, E5a,
        /// E5b, E5a+b, E6.
        /// </summary>
        private static List<ObsPhase> BandList(SatObsPhase sat, int satSys, int band)
        {
            // Galileo band indices 0 to 3 go to L1s, L5s, L7s and L8s; index 4 goes to L6s, and
            // index 5 also ends up there.
            if (satSys == 8)
            {
                switch (band)
                {
                    case 0: return sat.L1s;
                    case 1: return sat.L5s;
                    case 2: return sat.L7s;
                    case 3: return sat.L8s;
                    default: return sat.L6s;
                }
            }
            // For the other systems, index 0 goes to L1s, index 1 to L2s, and every higher index
            // to L5s.
            switch (band)
            {
                case 0: return sat.L1s;
                case 1: return sat.L2s;
                default: return sat.L5s;
            }
        }

        /// <summary>
        /// Reads back the multipath records the checker wrote to the file's .mp file and makes
        /// the sky-plot series: per satellite its azimuth and elevation (radians) with |MP1| in
        /// metres as the value.
        /// </summary>
        public void getSatMPListByCLR(ObsfileInfo obsfile, QualityCheckCLR qchecker, ref List<SatAzel> listSatMpAzel)
        {
            // The list is created when missing and always cleared, so it is empty when there is no
            // checker or no .mp file.
            if (listSatMpAzel == null)
                listSatMpAzel = new List<SatAzel>();
            listSatMpAzel.Clear();
            if (qchecker == null || string.IsNullOrEmpty(obsfile.ObsMPTmpFile) || !File.Exists(obsfile.ObsMPTmpFile))
                return;

            Dictionary<int, SatAzel> bySat = new Dictionary<int, SatAzel>();
            // The record and time objects are disposed when reading ends, including after an
            // exception.
            using (QCMpCLR mp = new QCMpCLR())
            using (gtime_t_clr gt = new gtime_t_clr())
            {
                // The path must be set before OpenMpFile, since the open call takes no path.
                qchecker.SetMpFullFilePath(obsfile.ObsMPTmpFile);
                qchecker.OpenMpFile(0);
                try
                {
                    // Each record is read into the same mp object; its values are copied into a
                    // new Azel, so reusing the object does not change points already added.
                    while (qchecker.ReadMpRecord(mp))
                    {
                        int sys = 0;
                        int prn = satprn_clr.sat2prn(ref sys, mp.sat);
                        // Records whose satellite number gives system 0, or whose elevation is
                        // zero or below the horizon, are skipped.
                        if (sys == 0 || mp.el <= 0)
                            continue;
                        SatAzel satAzel;
                        // The series are keyed by the checker's satellite number, and satellites
                        // enter the list in the order of their first usable record.
                        if (!bySat.TryGetValue(mp.sat, out satAzel))
                        {
                            satAzel = new SatAzel();
                            satAzel.prn = (short)prn;
                            satAzel.satSys = (short)sys;
                            satAzel.azels = new List<Azel>();
                            bySat[mp.sat] = satAzel;
                            listSatMpAzel.Add(satAzel);
                        }
                        gt.time = mp.ttime;
                        gt.sec = mp.tsec;
                        int week = 0;
                        // The record's time fields are loaded into gt and turned into a GPS week
                        // and seconds of week for the point's epoch.
                        double sow = gt.getgpstime(ref week);
                        Azel azel = new Azel();
                        azel.epoch = new GPStime(week, sow);
                        // Degrees are converted to radians; for example, 90° gives about 1.5708.
                        azel.azimuth = (float)(mp.az * Math.PI / 180.0);
                        azel.elevation = (float)(mp.el * Math.PI / 180.0);
                        // The absolute value is used, so a negative MP1 is plotted by its size.
                        azel.value = (float)Math.Abs(mp.mp1);
                        satAzel.azels.Add(azel);
                    }
                }
                finally
                {
                    // The .mp file is closed even when reading a record throws.
                    qchecker.CloseMpFile();
                }
            }
        }

        #endregion
    }
}
