/*
 * Holds the main window's file state and connects observation files, quality-check results, saved
 * result files, the database and the satellite charts. ObsList, ObsPropertyList, QCSettingsList
 * and RnxOptionList are parallel lists kept aligned by index. SelectedFileIndex holds positions
 * into them: the Get...Files methods fill it from the list views, and the serialize, save, delete
 * and chart methods read it, so a selection method must run first. The shared sqlqcresult buffer
 * is refilled from one file with SetQCheckResult right before each insert, serialize or report.
 * getSatSNRList loads ephemerides, flattens each epoch with GetProcessStruct, positions satellites
 * with GetSateInfoWithPseudoRange, and samples signal strength and sky-plot points from the
 * result.
 */
using System.Collections.Generic;
using GNSSBase;
using GNSSBase.BaseCls;
using GNSSBase.Position;
using GNSSBase.Sate;
using RinexProcess;
using IxbeVex;
using IO = System.IO;
using System.Windows.Forms;
using System;

namespace BriveLio
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Writes the HTML quality report for one file. The settings are converted from their CLR
        /// form and given the header's approximate position, and the shared buffer is filled from
        /// the file. The report folder is created if missing, and a report path is built when none
        /// is set. A failed write shows a warning box instead of throwing.
        /// </summary>
        public void GenerateQCheckReport(ObsfileInfo obsfileinfo, QCSettingParamCLR qcsetclr)
        {
            string qafilename = "";
            QcSettingParm qcSettingParm = new QcSettingParm();
            qcSettingParm.AppPos = new SpatialPosition();
            CLRConvert.QCSetParamFromCLR(qcsetclr, ref qcSettingParm);

            qcSettingParm.AppPos.x = obsfileinfo.Header.approxPosX;
            qcSettingParm.AppPos.y = obsfileinfo.Header.approxPosY;
            qcSettingParm.AppPos.z = obsfileinfo.Header.approxPosZ;

            // Must come before the report call, which reads sqlqcresult.qcheckResult and expects
            // it to hold this file's data.
            sqlqcresult.qcheckResult.SetQCheckResult(obsfileinfo);
            //生成报告
            if (!IO.Directory.Exists(obsfileinfo.ReportPath))
            {
                IO.Directory.CreateDirectory(obsfileinfo.ReportPath);
            }

            if (obsfileinfo.ReportFileHtml.Length == 0)
            {
                qafilename = IO.Path.GetFileNameWithoutExtension(obsfileinfo.FileName);
                // Plain string concatenation, so ReportPath must already end with a directory
                // separator for the file to land inside that folder.
                obsfileinfo.ReportFileHtml = obsfileinfo.ReportPath + qafilename + dothtml;
            }

            bool res = TotalTestReport.WriteHtmlQcReportFile(sqlqcresult.qcheckResult, obsfileinfo.QcResult, qcSettingParm, obsfileinfo.ReportFileHtml);
            if (!res)
            {
                MessageBox.Show(obsfileinfo.FileName + "  " + Properties.Resources.strGenerateQcreportError, Properties.Resources.strNotice, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds the combined report from saved files. It reads the quality result at
        /// qcresultpath, then its SQL result and settings, found by swapping dotqc for dotqcsql or
        /// dotqs in that path. It also reads the automatic-check result at acresultpath. Everything
        /// is written to qaresulthtml together with the project settings.
        /// </summary>
        public void GenerateQACheckReport(string qcresultpath, string acresultpath, string qaresulthtml)
        {
            try
            {
                string qcsettingpath = qcresultpath.Replace(dotqc, dotqs); ;
                QCResultData qcresult = new QCResultData();
                SqlSoftwareResult sqlsoftwareresult = new SqlSoftwareResult();

                QcSettingParm qcsettingparm = new QcSettingParm();
                SqlFirmwareResult sqlfirmwareresult = new SqlFirmwareResult();

                // Each deserializer fills the object passed by ref. The first exception from any
                // of the four reads, or from the write, jumps to the catch, so no report is
                // written and only the message is shown.
                QcSerialize.DeSerializeQcResult(qcresultpath, ref qcresult);
                QcSerialize.DeSerializeQcSqlResult(qcresultpath.Replace(dotqc, dotqcsql), ref sqlsoftwareresult);
                QcSerialize.DeSerializeQcSettings(qcsettingpath, ref qcsettingparm);
                AutoCheckDecode.DeSerialize(acresultpath, ref sqlfirmwareresult);
                TotalTestReport.WriteHtmlReportFile(sqlfirmwareresult, SettingsForm.ProjectSetting, sqlsoftwareresult, qcresult, qcsettingparm, qaresulthtml);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Get all Selected observation files' path
        /// </summary>
        /// <returns>List of full path of selected observation file</returns>
        public List<string> GetSelectedObsFiles()
        {
            // The selection is rebuilt from scratch on each call. Each returned path maps to the
            // first ObsList index whose FileName equals it exactly. A path with no match is still
            // returned but adds no index, so the returned list and SelectedFileIndex can differ in
            // length.
            SelectedFileIndex.Clear();
            List<string> FilePath_Lst = new List<string>();
            obsFileList.GetSelectedObsFileNameList(ref FilePath_Lst);
            for (int i = 0; i < FilePath_Lst.Count; i++)
            {
                string filepath = FilePath_Lst[i];
                for (int j = 0; j < ObsList.Count; j++)
                {
                    if (ObsList[j].FileName == filepath)
                    {
                        SelectedFileIndex.Add(j);
                        break;
                    }
                }
            }
            return FilePath_Lst;
        }



        /// <summary>
        /// Fills obsfilelist with the ObsList entries of the current list-view selection, in
        /// selection order, creating the list when null is passed.
        /// </summary>
        public void GenSelectedObsFiles(ref List<ObsfileInfo> obsfilelist)
        {
            if (obsfilelist == null)
            {
                obsfilelist = new List<ObsfileInfo>();
            }

            // Refreshes SelectedFileIndex first; the returned paths themselves are not needed
            // here.
            GetSelectedObsFiles();

            // Any earlier contents of a passed-in list are discarded.
            obsfilelist.Clear();
            for (int i = 0; i < SelectedFileIndex.Count; i++)
            {
                obsfilelist.Add(ObsList[SelectedFileIndex[i]]);
            }
        }

        /// <summary>
        /// Removes every file whose index is in SelectedFileIndex from all four parallel lists at
        /// once, keeping the rest in their original order. The navigation tree is then rebuilt from
        /// the new lists. SelectedFileIndex must refer to the current lists. It is not cleared
        /// here, so afterwards it still holds the removed positions.
        /// </summary>
        public void DeleteSelectedObsFiles()
        {
            List<ObsfileInfo> tempObsList = new List<ObsfileInfo>();
            List<ObsFileProperty> tempPropertyList = new List<ObsFileProperty>();
            List<QCSettingParamCLR> tempQCSetList = new List<QCSettingParamCLR>();
            List<RINEXOptionProptery> tempRnxList = new List<RINEXOptionProptery>();
            try
            {
                // If any parallel list is shorter than ObsList, an index access throws before the
                // assignments below. The original lists then stay unchanged and the error is only
                // shown in a message box. Contains is a linear search, so cost grows with file
                // count times selection size.
                for (int i = 0; i < ObsList.Count; i++)
                {
                    if (!SelectedFileIndex.Contains(i))
                    {
                        tempObsList.Add(ObsList[i]);
                        tempPropertyList.Add(ObsPropertyList[i]);
                        tempQCSetList.Add(QCSettingsList[i]);
                        tempRnxList.Add(RnxOptionList[i]);
                    }
                }
                ObsList = tempObsList;
                ObsPropertyList = tempPropertyList;
                QCSettingsList = tempQCSetList;
                RnxOptionList = tempRnxList;
                navleft.ClearObsFileNodes();
                navleft.AddingObsFiles(ObsList, ObsPropertyList, QCSettingsList, RnxOptionList);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Sets SelectedFileIndex to the single row the observation list marks as current, using
        /// the first exact FileName match and skipping null entries. When nothing matches, the
        /// selection is left empty.
        /// </summary>
        public void GetCurrentObsFile()
        {
            string currentObsName = "";
            obsFileList.GetCurrentObsFile(ref currentObsName);
            SelectedFileIndex.Clear();
            for (int i = 0; i < ObsList.Count; i++)
            {
                if (ObsList[i] != null && ObsList[i].FileName == currentObsName)
                {
                    SelectedFileIndex.Add(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Linear search by exact file name that skips null entries. It returns the index and sets
        /// obsfile to the match. When no entry matches, it returns -1 and leaves obsfile unchanged.
        /// </summary>
        public int SearchObsfileInfo(string fileName, ref ObsfileInfo obsfile)
        {
            for (int i = 0; i < ObsList.Count; i++)
            {
                if (ObsList[i] != null && fileName == ObsList[i].FileName)
                {
                    obsfile = ObsList[i];
                    return i;
                }
            }
            return -1;
        }


        /// <summary>
        /// select all for qcheck 
        /// </summary>
        public void GetAllObsFiles()
        {
            // Selects every file: indices 0 to ObsList.Count - 1, in order.
            SelectedFileIndex.Clear();
            for (int i = 0; i < ObsList.Count; i++)
            {
                SelectedFileIndex.Add(i);
            }
        }

        /// <summary>
        /// Same mapping as GetSelectedObsFiles, but for the automatic-check list. Each selected
        /// path gives the first index in autoCheckResultList whose fileName equals it, and
        /// unmatched paths add nothing.
        /// </summary>
        private void GetSelectedAutoFiles()
        {
            SelectedAutoFileIndex.Clear();
            List<string> FilePath_Lst = new List<string>();

            autoCheckFileList.GetSelectedAutoFileList(ref FilePath_Lst);
            for (int i = 0; i < FilePath_Lst.Count; i++)
            {
                string filepath = FilePath_Lst[i];
                for (int j = 0; j < autoCheckResultList.Count; j++)
                {
                    if (autoCheckResultList[j].fileName == filepath)
                    {
                        SelectedAutoFileIndex.Add(j);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Runs the quality check on the list-view selection, in a fixed order. SelectedFileIndex
        /// is refreshed first, because BeginQCThread and SaveQCResultToDatabase both work from it.
        /// The database save reads the QcResult values present when it runs. The latest row is
        /// refreshed last.
        /// </summary>
        public void QualityCheckingSelectedFiles()
        {
            GetSelectedObsFiles();
            BeginQCThread();
            if (!demo)
                SaveQCResultToDatabase();
            obsFileList.UpdateLatestRow();
        }

        /// <summary>
        /// Writes three temporary files for each selected file: its quality result, the SQL result
        /// built in the shared buffer, and its settings carrying the header position. Indices
        /// outside ObsList are skipped. One QcSettingParm object serves all files and is refilled
        /// by QCSetParamFromCLR and the position assignments on each pass.
        /// </summary>
        public void SerializeQcResultData()
        {
            QcSettingParm qcsetParm = new QcSettingParm();
            qcsetParm.AppPos = new SpatialPosition();
            for (int i = 0; i < this.SelectedFileIndex.Count; i++)
            {
                if (SelectedFileIndex[i] >= 0 && SelectedFileIndex[i] < this.ObsList.Count)
                {
                    ObsfileInfo obsinfi = this.ObsList[SelectedFileIndex[i]];
                    QCSettingParamCLR clrsety = this.QCSettingsList[SelectedFileIndex[i]];
                    CLRConvert.QCSetParamFromCLR(clrsety, ref qcsetParm);

                    qcsetParm.AppPos.x = obsinfi.Header.approxPosX;
                    qcsetParm.AppPos.y = obsinfi.Header.approxPosY;
                    qcsetParm.AppPos.z = obsinfi.Header.approxPosZ;

                    // Refill the shared buffer for this file before serializing it; otherwise the
                    // previous file's SQL result would be written under this file's path.
                    sqlqcresult.qcheckResult.SetQCheckResult(obsinfi);

                    QcSerialize.SerializeQcResult(obsinfi.QcResultTmpFile, obsinfi.QcResult);
                    // The SQL result path is the result path with dotqc replaced by dotqcsql.
                    QcSerialize.SerializeQcSqlResult(obsinfi.QcResultTmpFile.Replace(dotqc, dotqcsql), sqlqcresult.qcheckResult);
                    QcSerialize.SerializeQcSettings(obsinfi.QcSettingTmpFile, qcsetParm);
                }
            }
        }
        /// <summary>
        /// Single-file form of SerializeQcResultData for a given file and settings object; it does
        /// nothing when either is null. Unlike the loop version, it builds a fresh QcSettingParm,
        /// so nothing is shared with another file's pass.
        /// </summary>
        public void SerializeQcResultDataOneFile(ObsfileInfo obsfileinfo, QCSettingParamCLR qcsettingclr)
        {
            if (obsfileinfo == null || qcsettingclr == null)
            {
                return;
            }
            QcSettingParm qcsetParm = new QcSettingParm();
            qcsetParm.AppPos = new SpatialPosition();

            CLRConvert.QCSetParamFromCLR(qcsettingclr, ref qcsetParm);

            qcsetParm.AppPos.x = obsfileinfo.Header.approxPosX;
            qcsetParm.AppPos.y = obsfileinfo.Header.approxPosY;
            qcsetParm.AppPos.z = obsfileinfo.Header.approxPosZ;

            sqlqcresult.qcheckResult.SetQCheckResult(obsfileinfo);

            QcSerialize.SerializeQcResult(obsfileinfo.QcResultTmpFile, obsfileinfo.QcResult);
            QcSerialize.SerializeQcSqlResult(obsfileinfo.QcResultTmpFile.Replace(dotqc, dotqcsql), sqlqcresult.qcheckResult);
            QcSerialize.SerializeQcSettings(obsfileinfo.QcSettingTmpFile, qcsetParm);
        }


        /// <summary>
        /// Inserts one QC result row per selected file, in selection order, refilling the shared
        /// buffer from that file before each insert. Indices outside ObsList are skipped.
        /// </summary>
        public void SaveQCResultToDatabase()
        {
            int curselectfileindex = 0;
            for (int i = 0; i < this.SelectedFileIndex.Count; i++)
            {
                curselectfileindex = SelectedFileIndex[i];
                if (curselectfileindex >= 0 && curselectfileindex < this.ObsList.Count)
                {
                    ObsfileInfo obsinfi = this.ObsList[curselectfileindex];
                    // Results whose errCode is -7 are not inserted; all other codes are.
                    if (obsinfi.QcResult.errCode == -7)
                    {
                        continue;
                    }
                    else
                    {
                        sqlqcresult.qcheckResult.SetQCheckResult(obsinfi);
                        sqlqcresult.InsertRecordToTable(SqlTableType.QCRESULT_TABLE);
                    }
                }
            }
        }


        /// <summary>
        /// Inserts every automatic-check result, not only the selected ones, one row each.
        /// Afterwards the shared buffer's acheckResult holds the last entry.
        /// </summary>
        public void SaveACResultToDatabase()
        {
            for (int i = 0; i < autoCheckResultList.Count; i++)
            {
                sqlqcresult.acheckResult = autoCheckResultList[i];
                sqlqcresult.InsertRecordToTable(SqlTableType.AUTOCHECK_TABLE);
            }
        }



        /// <summary>
        /// Appends one visibility record per epoch to listSatNums, holding the epoch time and the
        /// GPS, GLONASS, BeiDou and Galileo observation counts. Nothing is cleared first, and a
        /// null argument makes it return without changes. Each count is stored as a byte.
        /// </summary>
        private void getSatnumlist(List<EpochObserv> epochs, ref List<SatelliteVisibility> listSatNums)
        {
            if (epochs == null || listSatNums == null)
                return;
            SatelliteVisibility satNumOfOneEpoch;
            for (int i = 0; i < epochs.Count; i++)
            {
                satNumOfOneEpoch = new SatelliteVisibility();
                satNumOfOneEpoch.epoch = epochs[i].EpochTime;
                satNumOfOneEpoch.nGPS = (byte)(epochs[i].Gps.GpsObsevN.Length);
                satNumOfOneEpoch.nGLO = (byte)(epochs[i].Glo.GlonassObsevN.Length);
                satNumOfOneEpoch.nBDS = (byte)(epochs[i].Cmp.CmpObsevN.Length);
                satNumOfOneEpoch.nGAL = (byte)(epochs[i].Gal.GalileoObsevN.Length);
                listSatNums.Add(satNumOfOneEpoch);
            }
        }


        /// <summary>
        /// Shows the satellite-count chart for the current observation file. When there is no
        /// chart, or it has been disposed, a new panel is created and docked; otherwise the
        /// existing one gets the new data and is repainted.
        /// </summary>
        private void btnSatNum_Click(object sender, EventArgs e)
        {
            List<SatelliteVisibility> satNums = null;
            int currentSelIndex = 0;
            GetCurrentObsFile();
            // With no current row, index 0 is used, so the first file is charted. With an empty
            // ObsList, the chart receives null.
            currentSelIndex = SelectedFileIndex.Count > 0 ? SelectedFileIndex[0] : 0;

            if (ObsList.Count > 0)
            {
                ObsfileInfo obsinfo = ObsList[currentSelIndex];
                satNums = obsinfo.ListSatNums;
            }
            if (null == satNumChart || satNumChart.IsDisposed)
            {
                var newSatNumChart = new SatNumChart();
                newSatNumChart.SetSatNums(satNums);
                newSatNumChart.Show(dockPanelMain);
                satNumChart = newSatNumChart;
            }
            else//table has been created..
            {
                satNumChart.SetSatNums(satNums);
                // A call whose sender is the form itself only refreshes the data and repaints,
                // without docking the panel again.
                if (sender != this)
                    satNumChart.Show(dockPanelMain);//重画..
                satNumChart.Invalidate();
            }
        }

        /// <summary>
        /// Fills in each observation's satellite position, clock, channel, elevation and azimuth
        /// from the loaded ephemerides and the receiver position AppPos. The first positive range
        /// among C1, P2, P5, P7, P8 and P6, in that order, is passed to the position routine. When
        /// none is positive, or positioning fails, satXYZ is set to null, satClk to 0 and channel
        /// to -99, and Ele and Azi keep their earlier values.
        /// </summary>
        public void GetSateInfoWithPseudoRange(SpatialPosition AppPos, ref EpochGnssObserv onectepoch)
        {
            for (int i = 0; i < onectepoch.GnssObservN.Length; i++)
            {
                GnssObserv gnsselement = onectepoch.GnssObservN[i];
                SpatialPosition satPosSpace = null;
                double satClk = 0;
                double ElevationAngleRad = 0;
                double AzimuthalAngleRad = 0;
                double Tro = 0;
                short satChannel = 0;
                int satBlock = 0;

                bool cansatpos = false;

                // Example: C1 = 0 and P2 = 22000000 means P2 is used and the later ranges are not
                // looked at.
                if (gnsselement.C1 > 0)
                {
                    cansatpos = GNSSSatellite.GetGnssSatePosition(gnsselement.Prn, onectepoch.epochTime, AppPos, gnsselement.C1, out satPosSpace, out satClk, out ElevationAngleRad, out satChannel, out satBlock, out Tro);
                }
                else if (gnsselement.P2 > 0)
                {
                    cansatpos = GNSSSatellite.GetGnssSatePosition(gnsselement.Prn, onectepoch.epochTime, AppPos, gnsselement.P2, out satPosSpace, out satClk, out ElevationAngleRad, out satChannel, out satBlock, out Tro);
                }
                else if (gnsselement.P5 > 0)
                {
                    cansatpos = GNSSSatellite.GetGnssSatePosition(gnsselement.Prn, onectepoch.epochTime, AppPos, gnsselement.P5, out satPosSpace, out satClk, out ElevationAngleRad, out satChannel, out satBlock, out Tro);
                }
                else if (gnsselement.P7 > 0)
                {
                    cansatpos = GNSSSatellite.GetGnssSatePosition(gnsselement.Prn, onectepoch.epochTime, AppPos, gnsselement.P7, out satPosSpace, out satClk, out ElevationAngleRad, out satChannel, out satBlock, out Tro);
                }
                else if (gnsselement.P8 > 0)
                {
                    cansatpos = GNSSSatellite.GetGnssSatePosition(gnsselement.Prn, onectepoch.epochTime, AppPos, gnsselement.P8, out satPosSpace, out satClk, out ElevationAngleRad, out satChannel, out satBlock, out Tro);
                }
                else if (gnsselement.P6 > 0)
                {
                    cansatpos = GNSSSatellite.GetGnssSatePosition(gnsselement.Prn, onectepoch.epochTime, AppPos, gnsselement.P6, out satPosSpace, out satClk, out ElevationAngleRad, out satChannel, out satBlock, out Tro);
                }


                if (cansatpos)
                {
                    gnsselement.satXYZ = satPosSpace;
                    gnsselement.satClk = satClk;
                    gnsselement.channel = satChannel;
                    // The satellite position is turned into local north, east and up offsets from
                    // AppPos. Elevation is atan(up / horizontal distance), in radians. Example: u
                    // = 1, n = 1, e = 0 gives atan(1) = 0.785 rad, which is 45 degrees.
                    PlanePosition anglesn = PositionTransform.Spatial2Zxdp(satPosSpace, AppPos);
                    double ang0 = Math.Atan(anglesn.u / Math.Sqrt(anglesn.n * anglesn.n + anglesn.e * anglesn.e));
                    // A NaN result, as from 0/0 when all three offsets are zero, leaves the
                    // previous Ele untouched.
                    if (!double.IsNaN(ang0)) { gnsselement.Ele = ang0; }

                    // Azimuth comes from the north and east offsets, in radians as computed by
                    // GetAziRad; a NaN result is likewise ignored.
                    double azi0 = Constant.GetAziRad(anglesn.n, anglesn.e);

                    if (!double.IsNaN(azi0)) { gnsselement.Azi = azi0; }
                }
                else
                {
                    gnsselement.satXYZ = null;
                    gnsselement.satClk = 0;
                    gnsselement.channel = -99;
                }
            }
        }

        /// <summary>
        /// Flattens one epoch's separate GPS, GLONASS, BeiDou and Galileo arrays into one
        /// GnssObserv array, in that system order, with a new object per entry. Satellite numbers
        /// are shifted into one range so systems do not collide: GPS keeps its number, GLONASS adds
        /// 33, BeiDou adds 58 and Galileo adds 94. getSatSNRList reverses this shift. The method
        /// always returns true.
        /// </summary>
        public bool GetProcessStruct(QCSettingParamCLR qcSetParmdata, EpochObserv epochObs, out EpochGnssObserv epochGnssObs)
        {
            epochGnssObs = new EpochGnssObserv();

            GPStime epoch = epochObs.EpochTime;
            Observ gps = epochObs.Gps;
            GloOneObserv glo = epochObs.Glo;
            CmpOneObserv beidou = epochObs.Cmp;
            GalileoOneObsev galileo = epochObs.Gal;
            epochGnssObs.epochTime = epoch.Clone();

            int gpsnum = gps.GpsObsevN.Length;

            int glonum = glo.GlonassObsevN.Length;

            int cmpnum = beidou.CmpObsevN.Length;

            int gstnum = galileo.GalileoObsevN.Length;

            // The array is sized to the total count. entry runs on across all four loops, so each
            // system's entries follow the previous system's.
            epochGnssObs.obsnum = gpsnum + glonum + cmpnum + gstnum;
            epochGnssObs.GnssObservN = new GnssObserv[epochGnssObs.obsnum];
            int entry = 0;
            for (int j = 0; j < gpsnum; j++)
            {
                epochGnssObs.GnssObservN[entry] = new GnssObserv();
                epochGnssObs.GnssObservN[entry].C1 = gps.GpsObsevN[j].C1;
                epochGnssObs.GnssObservN[entry].D1 = gps.GpsObsevN[j].D1;
                epochGnssObs.GnssObservN[entry].D2 = gps.GpsObsevN[j].D2;
                epochGnssObs.GnssObservN[entry].D5 = gps.GpsObsevN[j].D5;
                epochGnssObs.GnssObservN[entry].L1 = gps.GpsObsevN[j].L1;
                epochGnssObs.GnssObservN[entry].L2 = gps.GpsObsevN[j].L2;
                epochGnssObs.GnssObservN[entry].L5 = gps.GpsObsevN[j].L5;
                epochGnssObs.GnssObservN[entry].P1 = gps.GpsObsevN[j].P1;
                epochGnssObs.GnssObservN[entry].P2 = gps.GpsObsevN[j].P2;
                epochGnssObs.GnssObservN[entry].P5 = gps.GpsObsevN[j].P5;
                epochGnssObs.GnssObservN[entry].Prn = gps.GpsObsevN[j].Prn;
                epochGnssObs.GnssObservN[entry].S1 = gps.GpsObsevN[j].S1;
                epochGnssObs.GnssObservN[entry].S2 = gps.GpsObsevN[j].S2;
                epochGnssObs.GnssObservN[entry].S5 = gps.GpsObsevN[j].S5;
                entry++;
            }
            for (int j = 0; j < glonum; j++)
            {
                epochGnssObs.GnssObservN[entry] = new GnssObserv();
                epochGnssObs.GnssObservN[entry].C1 = glo.GlonassObsevN[j].C1;
                epochGnssObs.GnssObservN[entry].D1 = glo.GlonassObsevN[j].D1;
                epochGnssObs.GnssObservN[entry].D2 = glo.GlonassObsevN[j].D2;
                epochGnssObs.GnssObservN[entry].D5 = glo.GlonassObsevN[j].D5;
                epochGnssObs.GnssObservN[entry].L1 = glo.GlonassObsevN[j].L1;
                epochGnssObs.GnssObservN[entry].L2 = glo.GlonassObsevN[j].L2;
                epochGnssObs.GnssObservN[entry].L5 = glo.GlonassObsevN[j].L5;
                epochGnssObs.GnssObservN[entry].P1 = glo.GlonassObsevN[j].P1;
                epochGnssObs.GnssObservN[entry].P2 = glo.GlonassObsevN[j].P2;
                epochGnssObs.GnssObservN[entry].P5 = glo.GlonassObsevN[j].P5;
                // Example: GLONASS slot 5 becomes 38.
                epochGnssObs.GnssObservN[entry].Prn = (short)(glo.GlonassObsevN[j].Prn + 33);
                epochGnssObs.GnssObservN[entry].S1 = glo.GlonassObsevN[j].S1;
                epochGnssObs.GnssObservN[entry].S2 = glo.GlonassObsevN[j].S2;
                epochGnssObs.GnssObservN[entry].S5 = glo.GlonassObsevN[j].S5;
                entry++;
            }
            for (int j = 0; j < cmpnum; j++)
            {
                epochGnssObs.GnssObservN[entry] = new GnssObserv();
                epochGnssObs.GnssObservN[entry].C1 = beidou.CmpObsevN[j].C1;
                epochGnssObs.GnssObservN[entry].D1 = beidou.CmpObsevN[j].D1;
                epochGnssObs.GnssObservN[entry].D2 = beidou.CmpObsevN[j].D2;
                epochGnssObs.GnssObservN[entry].D5 = beidou.CmpObsevN[j].D5;
                epochGnssObs.GnssObservN[entry].L1 = beidou.CmpObsevN[j].L1;
                epochGnssObs.GnssObservN[entry].L2 = beidou.CmpObsevN[j].L2;
                epochGnssObs.GnssObservN[entry].L5 = beidou.CmpObsevN[j].L5;
                epochGnssObs.GnssObservN[entry].P1 = beidou.CmpObsevN[j].P1;
                epochGnssObs.GnssObservN[entry].P2 = beidou.CmpObsevN[j].P2;
                epochGnssObs.GnssObservN[entry].P5 = beidou.CmpObsevN[j].P5;
                // Example: BeiDou 10 becomes 68.
                epochGnssObs.GnssObservN[entry].Prn = (short)(beidou.CmpObsevN[j].Prn + 33 + 25);
                epochGnssObs.GnssObservN[entry].S1 = beidou.CmpObsevN[j].S1;
                epochGnssObs.GnssObservN[entry].S2 = beidou.CmpObsevN[j].S2;
                epochGnssObs.GnssObservN[entry].S5 = beidou.CmpObsevN[j].S5;
                entry++;
            }
            for (int j = 0; j < gstnum; j++)
            {
                epochGnssObs.GnssObservN[entry] = new GnssObserv();
                // Example: Galileo 5 becomes 99. Galileo data arrives as five-slot arrays P, L, D
                // and S, mapped in order to bands 1, 5, 7, 8 and 6.
                epochGnssObs.GnssObservN[entry].Prn = (short)(galileo.GalileoObsevN[j].prn + 33 + 25 + 36);

                // code[0] decides where the first range goes: into C1 when it is 1, into P1 for
                // any other value.
                if (galileo.GalileoObsevN[j].code[0] == 1)
                {
                    epochGnssObs.GnssObservN[entry].C1 = galileo.GalileoObsevN[j].P[0];
                }
                else
                {
                    epochGnssObs.GnssObservN[entry].P1 = galileo.GalileoObsevN[j].P[0];
                }
                epochGnssObs.GnssObservN[entry].P5 = galileo.GalileoObsevN[j].P[1];
                epochGnssObs.GnssObservN[entry].P7 = galileo.GalileoObsevN[j].P[2];
                epochGnssObs.GnssObservN[entry].P8 = galileo.GalileoObsevN[j].P[3];
                epochGnssObs.GnssObservN[entry].P6 = galileo.GalileoObsevN[j].P[4];

                epochGnssObs.GnssObservN[entry].L1 = galileo.GalileoObsevN[j].L[0];
                epochGnssObs.GnssObservN[entry].L5 = galileo.GalileoObsevN[j].L[1];
                epochGnssObs.GnssObservN[entry].L7 = galileo.GalileoObsevN[j].L[2];
                epochGnssObs.GnssObservN[entry].L8 = galileo.GalileoObsevN[j].L[3];
                epochGnssObs.GnssObservN[entry].L6 = galileo.GalileoObsevN[j].L[4];

                epochGnssObs.GnssObservN[entry].D1 = galileo.GalileoObsevN[j].D[0];
                epochGnssObs.GnssObservN[entry].D5 = galileo.GalileoObsevN[j].D[1];
                epochGnssObs.GnssObservN[entry].D7 = galileo.GalileoObsevN[j].D[2];
                epochGnssObs.GnssObservN[entry].D8 = galileo.GalileoObsevN[j].D[3];
                epochGnssObs.GnssObservN[entry].D6 = galileo.GalileoObsevN[j].D[4];

                epochGnssObs.GnssObservN[entry].S1 = galileo.GalileoObsevN[j].S[0];
                epochGnssObs.GnssObservN[entry].S5 = galileo.GalileoObsevN[j].S[1];
                epochGnssObs.GnssObservN[entry].S7 = galileo.GalileoObsevN[j].S[2];
                epochGnssObs.GnssObservN[entry].S8 = galileo.GalileoObsevN[j].S[3];
                epochGnssObs.GnssObservN[entry].S6 = galileo.GalileoObsevN[j].S[4];
                entry++;
            }
            return true;
        }

        /// <summary>
        /// Derives, for one file, the SNR samples stored in its QcResult.svData and the sky-plot
        /// points in listSatAzel. It first replaces the global ephemeris stores with this file's
        /// ephemerides and finds a receiver position from the data when the header has none. It
        /// then walks every epoch: each is flattened and positioned. Epochs spaced at least
        /// interval apart, plus the first and last, are sampled twice: once for SNR and once for
        /// sky points.
        /// </summary>
        public void getSatSNRList(ObsfileInfo obsfile, QCSettingParamCLR qcsetclr, List<EpochObserv> epochs, ref List<SatAzel> listSatAzel)
        {
            int satprn;
            int satSys;
            // Cap on stored SNR values per satellite and band; once a list holds 50 entries, later
            // samples are dropped. svData is not cleared here, so values from earlier calls count
            // toward the cap.
            int arrylen = 50;
            int j = 0;


            Azel snrazel;
            // Time of the last sky-plot sample; it stays null until the first epoch, which is
            // always sampled.
            GPStime desTime = null;//开始历元
            // Time of the last SNR sample.
            GPStime LastTime = null;//中止记录数据的时间
            snrazel = new Azel();

            QcSettingParm qcsetparam = new QcSettingParm();
            CLRConvert.QCSetParamFromCLR(qcsetclr, ref qcsetparam);

            if (obsfile == null || epochs == null)
            {
                return ;
            }

            // Target number of samples. When the file has more epochs than this, the spacing is
            // widened so that roughly 500 samples result.
            int everyinterval = 500;
            double interval = obsfile.Header.dataInterval;
            if (listSatAzel != null)
                listSatAzel.Clear();
            if (obsfile.Header.epochs > everyinterval)
            {
                // The 0.5 forces double arithmetic and adds half a step to the ratio. Example:
                // 2880 epochs at 30 gives (2880 + 250) / 500 = 6.26, times 30 = 187.8 between
                // samples. Files of 500 epochs or fewer use the data interval itself, so every
                // epoch qualifies.
                interval = (obsfile.Header.epochs + everyinterval * 0.5) / everyinterval * obsfile.Header.dataInterval;
            }

            SpatialPosition appPos = new SpatialPosition(obsfile.Header.approxPosX, obsfile.Header.approxPosY, obsfile.Header.approxPosZ);

            // The satellite classes keep ephemerides in shared static stores. Each store is
            // cleared and refilled with this file's broadcast data, so the positions computed
            // below use only this file's ephemerides and any earlier contents are lost.
            GNSSSatellite.ClearEphData();
            for (j = 0; j < obsfile.broadcastEphemeris.Count; j++)
            {
                GNSSSatellite.PutinBroadcastEphemeris(obsfile.broadcastEphemeris[j]);
            }
            GloSatellite.ClearEphData();
            for (j = 0; j < obsfile.GLOEphemerisLists.Count; j++)
            {
                GloSatellite.AppendEphemeris(obsfile.GLOEphemerisLists[j]);
            }
            CmpSatellite.ClearEphData();
            for (j = 0; j < obsfile.BDEphemeris.Count; j++)
            {
                CmpSatellite.PutinBroadcastEphemeris(obsfile.BDEphemeris[j]);
            }

            GalSatellite.ClearEphData();
            for (j = 0; j < obsfile.GALEphemeris.Count; j++)
            {
                GalSatellite.PutinBroadcastEphemeris(obsfile.GALEphemeris[j]);
            }

            // Try at most about 20 epochs spread across the file. Example: 2880 epochs gives a
            // step of 144.
            int ptnInterval = 1;

            if (epochs.Count > 20)
            {
                ptnInterval = epochs.Count / 20;
            }

            // An all-zero header position is treated as unknown. The first tried epoch with a
            // successful single-point solution supplies one, converted from latitude, longitude
            // and height to Cartesian. It is also written back into the file header, so later
            // reports and serialized settings use it. If no tried epoch succeeds, appPos stays at
            // zero.
            if (appPos.x == 0 && appPos.y == 0 && appPos.z == 0)
            {
                SinglePosResult Pos;
                for (int i = 0; i < epochs.Count; i += ptnInterval)
                {
                    if (SinglePos.GetSinglePos(epochs[i], qcsetparam.usedSys, 0, out Pos))
                    {
                        GeoPosition geoPos = new GeoPosition(Pos.b, Pos.l, Pos.h);
                        SpatialPosition pos = geoPos.ConvertToSpatialPosition();
                        obsfile.Header.approxPosX = pos.x;
                        obsfile.Header.approxPosY = pos.y;
                        obsfile.Header.approxPosZ = pos.z;

                        appPos.x = pos.x;
                        appPos.y = pos.y;
                        appPos.z = pos.z;
                        break;
                    }
                }
            }

            for (int i = 0; i < epochs.Count; i++)
            {
                EpochGnssObserv onectepoch;

                EpochObserv curEpr = epochs[i];
                // Every epoch is flattened and positioned, whether or not it is sampled below.
                GetProcessStruct(qcsetclr, curEpr, out onectepoch);

                GetSateInfoWithPseudoRange(appPos, ref onectepoch);
                snrazel.epoch = onectepoch.epochTime;
                //计算每颗星的间隔
                //从第一个记录时间开始记录历元间隔，当差值大于考察间隔时，间隔记录满十个。也要将时间更新到最新
                if (i == 0)
                {
                    LastTime = onectepoch.epochTime;
                }
                // SNR sampling takes the first and last epochs, plus any epoch at least interval
                // after the previous SNR sample. The i == 0 case sets LastTime just above, so the
                // subtraction always has a time to work with.
                if (onectepoch.epochTime - LastTime >= interval || i == 0 || i == (epochs.Count - 1))
                {
                    for (int k = 0; k < onectepoch.GnssObservN.Length; k++)
                    {
                        GnssObserv element = onectepoch.GnssObservN[k];
                        // Undo the number shift from GetProcessStruct: above 94 is Galileo (minus
                        // 94), above 58 BeiDou (minus 58), above 33 GLONASS (minus 33), above 0
                        // GPS; 0 or less is skipped. Example: 99 gives Galileo 5.
                        if (element.Prn > 94)
                        {
                            satprn = element.Prn - 33 - 25 - 36;
                            satSys = (int)ObsConstant.SatSys.GAL_SAT;
                        }
                        else if (element.Prn > 58)
                        {
                            satprn = element.Prn - 33 - 25;
                            satSys = (int)ObsConstant.SatSys.BD2_SAT;
                        }
                        else if (element.Prn > 33)
                        {
                            satprn = element.Prn - 33;
                            satSys = (int)ObsConstant.SatSys.GLO_SAT;
                        }
                        else if (element.Prn > 0)
                        {
                            satprn = element.Prn;
                            satSys = (int)ObsConstant.SatSys.GPS_SAT;
                        }
                        else
                        {
                            continue;
                        }
                        // A band is sampled only when the header marks it as present and its
                        // carrier phase is nonzero. svData is indexed by the shifted number, not
                        // satprn, so it must have room for the highest shifted number.
                        if (satSys == (int)ObsConstant.SatSys.GPS_SAT)
                        {
                            if (obsfile.Header.GPSL1Existed && element.L1 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL1.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL1.Add(element.S1);
                                }
                            }
                            if (obsfile.Header.GPSL2Existed && element.L2 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL2.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL2.Add(element.S2);
                                }
                            }
                            if (obsfile.Header.GPSL5Existed && element.L5 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL5.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL5.Add(element.S5);
                                }
                            }
                        }
                        else if (satSys == (int)ObsConstant.SatSys.GLO_SAT)
                        {
                            if (obsfile.Header.GLOL1Existed && element.L1 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL1.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL1.Add(element.S1);
                                }
                            }
                            if (obsfile.Header.GLOL2Existed && element.L2 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL2.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL2.Add(element.S2);
                                }
                            }
                            // For GLONASS and BeiDou, the third band's values sit in the L5 and S5
                            // fields and are stored in snrL5.
                            if (obsfile.Header.GLOL3Existed && element.L5 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL5.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL5.Add(element.S5);
                                }
                            }

                        }
                        else if (satSys == (int)ObsConstant.SatSys.BD2_SAT)
                        {
                            if (obsfile.Header.BDSL1Existed && element.L1 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL1.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL1.Add(element.S1);
                                }
                            }
                            if (obsfile.Header.BDSL2Existed && element.L2 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL2.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL2.Add(element.S2);
                                }
                            }
                            if (obsfile.Header.BDSL3Existed && element.L5 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL5.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL5.Add(element.S5);
                                }
                            }

                        }
                        else if (satSys == (int)ObsConstant.SatSys.GAL_SAT)
                        {
                            if (obsfile.Header.GALL1Existed && element.L1 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL1.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL1.Add(element.S1);
                                }
                            }
                            if (obsfile.Header.GALL5Existed && element.L5 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL5.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL5.Add(element.S5);
                                }
                            }
                            if (obsfile.Header.GALL7Existed && element.L7 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL7.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL7.Add(element.S7);
                                }
                            }
                            if (obsfile.Header.GALL8Existed && element.L8 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL8.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL8.Add(element.S8);
                                }
                            }
                            if (obsfile.Header.GALL6Existed && element.L6 != 0)
                            {
                                if (obsfile.QcResult.svData[element.Prn].snrL6.Count < arrylen)
                                {
                                    obsfile.QcResult.svData[element.Prn].snrL6.Add(element.S6);
                                }
                            }

                        }
                        // LastTime is reset inside the satellite loop, always to this epoch's
                        // time. An epoch with no observations leaves it unchanged, so the next
                        // epoch is measured against the older sample.
                        LastTime = onectepoch.epochTime;
                    }
                }
                //Azel中包括该时刻下的所有星的信噪比和高度角方位角收集
                //snrazel.elevation<=2度时为了简化存储数据量和提高显示效率，删掉不需要显示的记录。但为了结尾的显示，需保证结尾至少还有一个点。
                if (i == 0 || i == (epochs.Count - 1) || onectepoch.epochTime - desTime >= interval)//两种点保存 一种间隔点保存，一种最后记录存储 保证t短的文件有数据记录
                {
                    for (int k = 0; k < onectepoch.GnssObservN.Length; k++)
                    {
                        GnssObserv element = onectepoch.GnssObservN[k];
                        if (element.Prn > 94)
                        {
                            satprn = element.Prn - 33 - 25 - 36;
                            satSys = (int)ObsConstant.SatSys.GAL_SAT;
                        }
                        else if (element.Prn > 58)
                        {
                            satprn = element.Prn - 33 - 25;
                            satSys = (int)ObsConstant.SatSys.BD2_SAT;
                        }
                        else if (element.Prn > 33)
                        {
                            satprn = element.Prn - 33;
                            satSys = (int)ObsConstant.SatSys.GLO_SAT;
                        }
                        else if (element.Prn > 0)
                        {
                            satprn = element.Prn;
                            satSys = (int)ObsConstant.SatSys.GPS_SAT;
                        }
                        else
                        {
                            continue;
                        }

                        snrazel.azimuth = (float)element.Azi;
                        snrazel.elevation = (float)element.Ele;
                        // Each point takes the satellite's elevation and azimuth in radians, with
                        // its S1 signal strength as the plotted value.
                        snrazel.value = (float)element.S1;//储存绘制所需要的信息。                        
                        // Only points with elevation above zero are kept, and this applies to the
                        // first and last epochs too.
                        if (snrazel.elevation <= 0)
                            continue;
                        // Points are grouped per satellite by system and unshifted number through
                        // a linear search. A satellite not yet listed gets a new SatAzel holding
                        // its first point.
                        if (listSatAzel != null)
                        {
                            bool found = false;
                            for (int h = 0; h < listSatAzel.Count; h++)
                            {
                                SatAzel satAzel = listSatAzel[h];
                                if (satprn == satAzel.prn && satSys == satAzel.satSys)
                                {
                                    satAzel.azels.Add(snrazel);
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                SatAzel satAzelnew;
                                satAzelnew = new SatAzel();
                                satAzelnew.azels = new List<Azel>();
                                satAzelnew.prn = (short)satprn;
                                satAzelnew.satSys = (short)satSys;
                                satAzelnew.azels.Add(snrazel);
                                listSatAzel.Add(satAzelnew);
                            }
                        }
                    }
                    // The sky sampling time moves forward only when this epoch was actually
                    // sampled.
                    desTime = onectepoch.epochTime;
                }
            }
        }
    }
}
