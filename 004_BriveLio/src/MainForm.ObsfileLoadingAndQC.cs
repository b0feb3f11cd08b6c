/*
 * Imports GNSS observation files and runs quality checks on them. ObsfileLoadingProcessing walks
 * the queued paths in obsfilesImported. For each one it asks what to do about files already loaded
 * and expands Compact RINEX files with crx2rnx. It then reads files recognised as binary, refines
 * the approximate position from single-point solutions and derives phase, SNR and satellite-count
 * lists. It serializes those lists beside the report and records the file in four index-aligned
 * lists. QualityCheckOnefileCLR and QualityCheckOnefileCLR1 later feed a loaded file's epochs and
 * broadcast ephemerides to the native checker, store its result and multipath list on the
 * ObsfileInfo, and build the HTML report. Both paths clear and refill the static Satellite,
 * GloSatellite and CmpSatellite ephemeris stores, so those stores hold only the last file's
 * ephemerides.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Microsoft.Win32;
using GNSSBase.BaseCls ;
using RinexProcess;
using GNSSBase.Sate;
using IxbeVex;
using GNSSBase.Position;
using BriveLio.Properties;






namespace BriveLio
{
   public partial class MainForm : Form
   {
     
      /// <summary>
      /// The Object argument is cast to Processing, and null is allowed. With null, quit requests
      /// are never checked and most progress steps and the closing notification are skipped. Work
      /// is driven entirely by the shared obsfilesImported list, whose entries may be rewritten in
      /// place.
      /// </summary>
      public void ObsfileLoadingProcessing(Object obj)
      {
         bool bfileExisted = false;
         String sReportTmpFileName = "";
         String strNow = "", strInfo = "";
         DateTime datetime = new DateTime();
         ProgDescFormat progDesc = new ProgDescFormat();
         // This cast runs before the try block, so an argument of any other type throws to the
         // caller instead of reaching the message box below.
         Processing processing = (Processing)obj;
         GPStime tmpFSTime = new GPStime();
         GPStime tmpLSTime = new GPStime();
         // Reused for every file. It is cleared before each binary read and replaced by
         // ReadBinFile's out value.
         List<EpochObserv> ObsAllData = new List<EpochObserv>();
         List<SatObsPhase> ListSatObsPhase = null;
         List<SatAzel> ListSatSNRAzel = null;
         List<SatelliteVisibility> ListSatNums = null;
         // Shared across files. It is refilled from the current settings for each file and
         // serialized into that file's .qs-style settings file.
         QcSettingParm parm = new QcSettingParm();

         // These two answers persist across files. dialogResult holds whether to reload an
         // already-loaded file, and dialogMsgButtonResult holds whether that answer applies to the
         // remaining files. Starting with Yes and No means the first duplicate always asks.
         DialogResult dialogResult = DialogResult.Yes;
         DialogResult dialogMsgButtonResult = DialogResult.No;

         parm.AppPos = new SpatialPosition() ;

         try
         {
            // There is no increment in the header. Every path that finishes a file, including each
            // skip, must advance i itself or the loop would repeat the same file.
            for (int i = 0; i < obsfilesImported.Count; )
            {
               if (processing != null)
               {
                  // A quit request is honoured only between files. A file already being decoded
                  // runs to completion first.
                  if (processing.ToQuit)
                  {
                     processing.CanQuit = true;
                     
                     closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);

                     break;
                  }
               }

               bfileExisted = false;

               // Matching is by bare file name, so a file with the same name in another folder
               // counts as already loaded.
               for (int j = 0; j < ObsList.Count; j++)
               {
                  if (ObsList[j].FileName == Path.GetFileName(obsfilesImported[i]))
                  {
                     bfileExisted = true;
                     break;
                  }
               }

               if (bfileExisted)
               {
                  // The user said No and chose to apply it to the rest, so later duplicates are
                  // skipped without asking.
                  if (dialogResult == DialogResult.No && dialogMsgButtonResult == DialogResult.Yes)
                  {
                     i++;
                     continue;
                  }

                  // With "same way" answered Yes after a Yes reload, this block is skipped and
                  // later duplicates reload silently.
                  if (dialogMsgButtonResult == DialogResult.No)
                  {
                     dialogResult = MessageBox.Show(Resources.strFileExistedMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                     // The follow-up question is not asked for the last file, since no files
                     // remain to apply it to.
                     if (i < obsfilesImported.Count - 1)
                        dialogMsgButtonResult = MessageBox.Show(Resources.strSameWayMsg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                  }

                  if (dialogResult == DialogResult.No)
                  {
                     i++;
                     continue;
                  }
               }

               // Matches Compact RINEX extensions such as ".23D" after upper-casing, for example
               // "site0010.23d". A plain ".23O" file does not match and is read directly.
               Regex rgx = new Regex(@"^.\d{2}D");

               if (rgx.IsMatch(Path.GetExtension(obsfilesImported[i]).ToUpper()))
               {
                 

                  strNow = String.Format(progDesc.PrgstrImportObsfileFormat, i + 1, Path.GetFileName(obsfilesImported[i]), obsfilesImported.Count);
                  strInfo = progDesc.PrgstrTransingCRX;
                  processStepEvent(this, new StepEventArgs(strNow, i, obsfilesImported.Count, strInfo, (int) Steps.OBSFILE_DECOMPRESS, (int) Stage.Three, 3));
                  
                  // The process is started by bare name with shell execute off, so crx2rnx.exe
                  // must be found by the normal Windows executable search.
                  ProcessStartInfo startInfo = new ProcessStartInfo();

                  startInfo.FileName = "crx2rnx.exe";
                  startInfo.Arguments = "\"" + obsfilesImported[i] + "\"" + " -f";
                 
                  startInfo.UseShellExecute = false;
                  startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                  startInfo.CreateNoWindow = true;
                  Process process = Process.Start(startInfo);

                  // Blocks this worker until the conversion ends. The exit code is not examined,
                  // and the expected output name is assumed below.
                  process.WaitForExit();

                  int nIndexOfPoint = obsfilesImported[i].LastIndexOf('.');

                  // Keeps everything up to the dot plus two year digits and appends "O". For
                  // example, "C:\d\site0010.23d" becomes "C:\d\site0010.23O", and the rest of the
                  // loop reads that path.
                  obsfilesImported[i] = obsfilesImported[i].Substring(0,nIndexOfPoint + 3) + "O";
               }

               strNow = String.Format(progDesc.PrgstrImportObsfileFormat, i + 1, Path.GetFileName(obsfilesImported[i]), obsfilesImported.Count);
               strInfo = progDesc.PrgstrDecoding;
               if (processing != null)
               {
                  processStepEvent(this, new StepEventArgs(strNow, i, obsfilesImported.Count, strInfo, (int) Steps.OBSFILE_DECOMPRESS, (int) Stage.Three, 3));
               }

               String sObsFileName = obsfilesImported[i];
               
               ObsFileProperty obsfileProperty = new ObsFileProperty();

               ObsfileInfo obsFileInfor = new ObsfileInfo();

               StationInfo stationInfor = new StationInfo () ;

               // The antenna ID comes from the project settings rather than the file.
               obsFileInfor.AntID = SettingsForm.ProjectSetting.AntID;

               ListSatObsPhase = new List<SatObsPhase>();
               ListSatSNRAzel = new List<SatAzel>();
               List<SatAzel> listSatMpAzel = new List<SatAzel>();
               ListSatNums = new List<SatelliteVisibility>();

               // New settings objects are created per file and stored in QCSettingsList and
               // RnxOptionList at the end, so each loaded file keeps its own entry.
               QCSettingParamCLR qcsetclr = new QCSettingParamCLR();
               RINEXOptionProptery rnxProperty = new RINEXOptionProptery();
               QCResultCLR qcResult = new QCResultCLR();

               obsFileInfor.FileFullPath = sObsFileName;
               obsFileInfor.ReportPath = SettingsForm.ProjectSetting.ProjectPath;
               obsFileInfor.SystemTimeNow = new GNSSBase.BaseCls.GPStime(AdvancedSettingForm.GetTime());

               qcsetclr.Set(SettingsForm.QcSettingClr);
               rnxProperty.Set(SettingsForm.RnxOptionProperty);

               // This fills parm from the current settings before the header is read. The
               // header-based interval below may then override it.
               CLRConvert.QCSetParamFromCLR(qcsetclr, ref parm);

               // The returned flag marks a file recognised as binary. Non-binary files with one of
               // the listed receiver extensions take the same branch.
               bool bbinary = obsFileInfor.ScanFileHeader();

               String strExtendName = Path.GetExtension(obsFileInfor.FileName);

               // Files that are neither binary nor one of these extensions skip all loading below.
               // Only the decoding progress message is shown for them before i advances.
               if (bbinary || (!bbinary && (strExtendName.ToUpper() == ".RAW" || strExtendName.ToUpper() == ".NOV" ||strExtendName.ToUpper() == ".BD9" ||
                                            strExtendName.ToUpper() == ".HRC" || strExtendName.ToUpper() == ".RTCM3")))
               {
                  //解读二进制数据文件生成ObsData和NavData[不需要解编码]
                  ObsAllData.Clear();
                  obsFileInfor.ReadBinFile(out ObsAllData);

                  // The frequency count handed to the checker is capped at two. For example, a
                  // header reporting 3 gives 2.
                  qcsetclr.nFreq = obsFileInfor.Header.nFreq > 2 ? 2 : obsFileInfor.Header.nFreq;

                  // Header first and last observation times are overwritten with the first and
                  // last decoded epochs. This is skipped when nothing was decoded.
                  if (ObsAllData.Count > 0)
                  {
                     obsFileInfor.Header.timeOfFirstObs = ObsAllData[0].EpochTime.ConvertToDatetime();
                     obsFileInfor.Header.timeOfLastObs = ObsAllData[ObsAllData.Count - 1].EpochTime.ConvertToDatetime();
                  }

                  // A header interval of zero or less leaves the interval from the settings in
                  // place.
                  if (obsFileInfor.Header.dataInterval > 0.0)
                  {
                     //使用观测文件头的值
                     qcsetclr.interval = obsFileInfor.Header.dataInterval;
                     CLRConvert.QCSetParamFromCLR(qcsetclr, ref parm);
                  }
                  //初始化质检程序,添加广播星历
                  Satellite.ClearEphData();
                  // Loads this file's GPS broadcast ephemerides into the static store after
                  // clearing any left from a previous file.
                  for (int k = 0; k < obsFileInfor.broadcastEphemeris.Count; k++)
                  {
                     Satellite.PutinBroadcastEphemeris(obsFileInfor.broadcastEphemeris[k]);
                  }

                  GloSatellite.ClearEphData();
                  for (int k = 0; k < obsFileInfor.GLOEphemerisLists.Count; k++)
                  {
                     GloSatellite.AppendEphemeris(obsFileInfor.GLOEphemerisLists[k]);
                  }

                  //cmp
                  CmpSatellite.ClearEphData();
                  for (int k = 0; k < obsFileInfor.BDEphemeris.Count; k++)
                  {
                     CmpSatellite.PutinBroadcastEphemeris(obsFileInfor.BDEphemeris[k]);
                  }

                  // This is the header's approximate position, which the averaged single-point
                  // solution is compared against.
                  SpatialPosition spatialPosition_Header = new SpatialPosition(obsFileInfor.Header.approxPosX, obsFileInfor.Header.approxPosY, obsFileInfor.Header.approxPosZ);
                  double toClockX = 0.0;
                  double toClockY = 0.0;
                  double toClockZ = 0.0;
                  double dSumX = 0.0 ;
                  double dSumY = 0.0;
                  double dSumZ = 0.0;

                  int solvedCount = 0;

                  EpochObserv[] alObsData = ObsAllData.ToArray();

                  // Sets how many single-point solutions to average. With 1000 epochs stride is 5
                  // and loopCount is 200; with 150 epochs stride is 1 and loopCount is 150. The
                  // epochs are walked one by one, so the first loopCount successful solutions are
                  // used. With no epochs loopCount is 0 and the loop never runs.
                  int stride = alObsData.Length > 200 ? alObsData.Length / 200 : 1;
                 
                  int loopCount = alObsData.Length/stride;

                  // Epochs are tried in order, and failed solutions do not count toward loopCount.
                  for (int k = 0; k < alObsData.Length; k ++ )
                  {
                     SinglePosResult comSPResu;
                     if (SinglePos.GetSinglePos(alObsData[k], parm.usedSys, 0, out comSPResu))
                     {
                        // Each solution comes back as latitude, longitude and height. It is
                        // converted to Cartesian coordinates so the three axes can be averaged
                        // directly.
                        SpatialPosition spatialPoint = new GeoPosition(comSPResu.b, comSPResu.l, comSPResu.h).ConvertToSpatialPosition();

                        dSumX += spatialPoint.x;
                        dSumY += spatialPoint.y;
                        dSumZ += spatialPoint.z;

                        solvedCount++;

                        if (solvedCount >= loopCount)
                        {
                           break;
                        }
                     }
                  }

                  // With no successful solution the offsets stay zero, so the header position is
                  // kept unchanged.
                  if (solvedCount > 0)
                  {
                     dSumX = dSumX / solvedCount;
                     dSumY = dSumY / solvedCount;
                     dSumZ = dSumZ / solvedCount;
                     toClockX = dSumX - spatialPosition_Header.x;
                     toClockY = dSumY - spatialPosition_Header.y;
                     toClockZ = dSumZ - spatialPosition_Header.z;
                  }

                  // The header position is replaced only when the average differs by more than 5.0
                  // in coordinate units. For example, offsets (3,4,0) give exactly 5.0 and keep
                  // the header, while (3,4,1) gives about 5.10 and replace it.
                  if (Math.Sqrt(toClockX * toClockX + toClockY * toClockY + toClockZ * toClockZ) > 5.0)
                  {
                     obsFileInfor.Header.approxPosX = dSumX;
                     obsFileInfor.Header.approxPosY = dSumY;
                     obsFileInfor.Header.approxPosZ = dSumZ;
                  }


                     // .HCN files take their date from hcnDate. Other files use the first
                     // observation time.
                     if (Path.GetExtension(obsFileInfor.FileName).ToUpper() == ".HCN")
                     {
                        datetime = obsFileInfor.hcnDate;
                     }
                     else
                     {
                        datetime = obsFileInfor.Header.timeOfFirstObs;
                     }

                     // An unset DateTime has year 1 and fails this test, so the report goes
                     // directly under the project path. For example, "D:\proj\" with data from
                     // 2021 becomes "D:\proj\2021\".
                     if (datetime.Year > 1980)
                     {
                        obsFileInfor.ReportPath = obsFileInfor.ReportPath + string.Format("{0}\\", datetime.Year);
                     }

                     if (!Directory.Exists(obsFileInfor.ReportPath))
                     {
                        Directory.CreateDirectory(obsFileInfor.ReportPath);
                     }
                  

                  // Every derived file shares the observation file's base name and differs only in
                  // suffix. A second file with the same base name in the same year folder
                  // therefore writes over the same files.
                  sReportTmpFileName = Path.GetFileNameWithoutExtension(obsFileInfor.FileName);

                  obsFileInfor.ReportFileHtml = obsFileInfor.ReportPath + sReportTmpFileName + dotqc + dothtml;
                  obsFileInfor.QcResultTmpFile =    obsFileInfor.ReportPath + sReportTmpFileName + dotqc;
                  obsFileInfor.QcSettingTmpFile =   obsFileInfor.ReportPath + sReportTmpFileName + dotqs;
                  obsFileInfor.ObsEpochsTmpFile =   obsFileInfor.ReportPath + sReportTmpFileName + dotepok;
                  obsFileInfor.ObsPhaseTmpFile =    obsFileInfor.ReportPath + sReportTmpFileName + dotphs;
                  obsFileInfor.ObsSNRSkyTmpFile =   obsFileInfor.ReportPath + sReportTmpFileName + dotsnrsky;
                  obsFileInfor.ObsMPSkyTmpFile =    obsFileInfor.ReportPath + sReportTmpFileName + dotmpsky;
                  obsFileInfor.ObsSatNumTmpFile =   obsFileInfor.ReportPath + sReportTmpFileName + dotsatnum;
                  obsFileInfor.ObsMPTmpFile =       obsFileInfor.ReportPath + sReportTmpFileName + dotmp;


                  strInfo = string.Format(progDesc.PrgstrObsPhaseGenerating, new object[0]);
                  if (processing != null)
                     processStepEvent(this, new StepEventArgs("", 0, 0, strInfo, (int) Steps.MAKE_ANALYSIS_REPORT, (int) Stage.Three, 2));

                  ListSatObsPhase.Clear();
                  // The phase list is rebuilt from the decoded epochs. tmpFSTime and tmpLSTime are
                  // also filled here and carried over between files.
                  getSatObsPhaseList(obsFileInfor, ObsAllData, ref ListSatObsPhase, ref tmpFSTime, ref tmpLSTime);
                  //ListSatObsPhase->每颗卫星的载波相位
                  obsFileInfor.ListSatObs = ListSatObsPhase;

                  strInfo = string.Format(progDesc.PrgstrSNRGenerating, new object[0]);
                  if (processing != null)
                     processStepEvent(this, new StepEventArgs("", 0, 0, strInfo, (int) Steps.MAKE_ANALYSIS_REPORT, (int) Stage.Three, 2));
                  
                  ListSatSNRAzel.Clear();
                  getSatSNRList(obsFileInfor, qcsetclr, ObsAllData, ref ListSatSNRAzel);
                  obsFileInfor.ListSatSNRAzel = ListSatSNRAzel;

                  // Any multipath list from an earlier load is emptied. Only a later quality check
                  // fills it again.
                  if (obsFileInfor.ListSatMpAzel != null)
                  {
                     obsFileInfor.ListSatMpAzel.Clear();
                  }

                  strInfo = string.Format(progDesc.PrgstrSatNumGenerating,new object[0]) ;
                  if (processing != null)
                  {
                     processStepEvent(this, new StepEventArgs("", 0, 0, strInfo, (int) Steps.MAKE_ANALYSIS_REPORT, (int) Stage.Three, 2));
                  }

                  ListSatNums.Clear();
                  getSatnumlist(ObsAllData, ref ListSatNums);
                  obsFileInfor.ListSatNums = ListSatNums;

                  strInfo = string.Format(progDesc.PrgstrSerializing,new object[0]);
                  if (processing != null)
                     processStepEvent(this, new StepEventArgs("", 0, 0, strInfo, (int) Steps.SERIALIZE_DATA, (int) Stage.Three, 2));

                  // Derived lists and the settings are written to their own files so the report
                  // and views can reload them without decoding the observations again.
                  GenericSerialize<List<SatObsPhase>>.SerializeData(obsFileInfor.ObsPhaseTmpFile, ListSatObsPhase);
                  GenericSerialize<List<SatAzel>>.SerializeData(obsFileInfor.ObsSNRSkyTmpFile, ListSatSNRAzel);
                  GenericSerialize<List<SatelliteVisibility>>.SerializeData(obsFileInfor.ObsSatNumTmpFile, ListSatNums);
                  GenericSerialize<QcSettingParm>.SerializeData(obsFileInfor.QcSettingTmpFile,parm);

                  //将观测文件信息转换为文件属性进行序列化保存
                  ConvertProperty.ObsInfoToProperty(obsFileInfor, ref obsfileProperty );
                  // The info and its property object reference each other, so either can reach the
                  // other later.
                  obsFileInfor.obsfileProperty = obsfileProperty;
                  obsfileProperty.Obsfileinfo = obsFileInfor;

                  obsfileProperty.InitializeReceiverManufacturerList();

                  ConvertProperty.PropertyToStationInfo(obsfileProperty, ref stationInfor);

                  // The station details derived from this file are added to the station list
                  // through StationManager.
                  StationManager.SaveStationInfoToList(stationInfor, true);
                  
                  bfileExisted = false;
                  // The four lists stay index-aligned. A reload replaces all four entries at the
                  // matching index, and a new file appends to all four together.
                  for (int j = 0; j < ObsList.Count; j++)
                  {
                     if (ObsList[j].FileName == obsFileInfor.FileName)
                     {
                        ObsList[j] = obsFileInfor;
                        ObsPropertyList[j] = obsfileProperty;
                        QCSettingsList[j] = qcsetclr;
                        RnxOptionList[j]  = rnxProperty;
                        bfileExisted = true;
                        break;
                     }
                  }

                  if (!bfileExisted)
                  {
                     ObsList.Add(obsFileInfor);
                     ObsPropertyList.Add(obsfileProperty);
                     QCSettingsList.Add(qcsetclr);
                     RnxOptionList.Add(rnxProperty);

                  }


                  strInfo = string.Format(progDesc.PrgstrObsFileLoaded, Path.GetFileName(obsfilesImported[i]));
                  if (processing != null)
                     processStepEvent(this, new StepEventArgs("", 0, 0, strInfo, (int) Steps.METADATA_SERIALIZATION, (int) Stage.Three, 2));
                  // Pauses 100 ms after announcing the loaded file, before the next file starts.
                  Thread.Sleep(100);
               }

               
               i++;
            }


            strNow = String.Format(progDesc.PrgstrObsFilesAllLoaded);
            // This final notification is raised even when processing is null, unlike the per-file
            // progress steps.
            processStepEvent(this, new StepEventArgs(strNow, obsfilesImported.Count, obsfilesImported.Count, strInfo, (int)Steps.PERFORM, (int)Stage.Zero, 1));


            if (processing != null)
            {
               // Marks the worker as finished and closes the progress dialog asynchronously
               // through BeginInvoke.
               processing.CanQuit = true;
               closeProcessDlgEvent.BeginInvoke(this, new EventArgs(),null,null);
            }
         }
         catch (Exception ex)
         {
            // Any exception ends the whole batch. Files after the failing one are not loaded, but
            // lists already updated keep their entries.
            MessageBox.Show(ex.Message);
         }
         finally
         {
            if (processing != null)
            {
               // Runs after both success and failure. On a normal run with a Processing object,
               // the close event is therefore raised again here after the one above.
               processing.CanQuit = true;
               //父窗口指监视进度的对话框
               closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);

            }
         }
                  
      }

      /// <summary>
      /// Runs the whole check in passes that rebuild the checker, navigation data and result from
      /// the file's header position and ephemerides each time. Each pass overwrites
      /// obsfile.QcResult and ListSatMpAzel and regenerates the report.
      /// </summary>
      private  void QualityCheckOnefileCLR1(ObsfileInfo obsfile, QCSettingParamCLR qcsetclr, EpochObserv[] data)
      {
         int i = 0, j;

         //重复质检
         for (int r = 0; r < 1000; r++)
         {
            // Each pass reads the position from the header, so a position found by an earlier pass
            // is reused.
            SpatialPosition spatialPosition = new SpatialPosition(obsfile.Header.approxPosX, obsfile.Header.approxPosY, obsfile.Header.approxPosZ);
            //质检程序
            QualityCheckCLR qchecker = new QualityCheckCLR();
            gtime_t_clr gt = new gtime_t_clr();
            obs_t_clr obs = new obs_t_clr();
            obsd_t_clr tmpobsd = new obsd_t_clr();
            nav_t_clr nav = new nav_t_clr();
            eph_t_clr tmpeph = new eph_t_clr();
            geph_t_clr tmpgeph = new geph_t_clr();
            QCResultCLR qcresult = new QCResultCLR();
            List<SatAzel> ListSatMpAzel = null;


            qchecker.SetPos(spatialPosition.x, spatialPosition.y, spatialPosition.z);
            qchecker.SetQCParam(qcsetclr);

            qchecker.SetMpFullFilePath(obsfile.ObsMPTmpFile);
            // Multipath output goes to the ObsMPTmpFile path assigned during loading, so the file
            // must have gone through ObsfileLoadingProcessing first.
            qchecker.OpenMpFile(1);

            //重要  同时质检程序进行参数信息的初始化
            QcSettingParm parm = new QcSettingParm();

            parm.AppPos = new SpatialPosition();

            CLRConvert.QCSetParamFromCLR(qcsetclr, ref parm);

            parm.AppPos.x = spatialPosition.x;
            parm.AppPos.y = spatialPosition.y;
            parm.AppPos.z = spatialPosition.z;

            // A zero header position starts a search over about 20 evenly spaced epochs. The first
            // solution found is written back to the header, so later passes skip this search.
            if (spatialPosition.x == 0 && spatialPosition.y == 0 && spatialPosition.z == 0)
            {
               //第一次单点定位粗加工质检参数中的近似坐标,第二次定位才使用质检参数中的近似坐标
               int stride = data.Length > 20 ? data.Length / 20 : 1;
               i = 0;
               while (i < data.Length) //近20个历元进行单点定位
               {
                  SinglePosResult comSPResu;
                  if (SinglePos.GetSinglePos(data[i], parm.usedSys, 0, out comSPResu))
                  {
                     SpatialPosition tmppos = new GeoPosition(comSPResu.b, comSPResu.l, comSPResu.h).ConvertToSpatialPosition();

                     //观测文件头部的近似坐标
                     obsfile.Header.approxPosX = tmppos.x;
                     obsfile.Header.approxPosY = tmppos.y;
                     obsfile.Header.approxPosZ = tmppos.z;

                     spatialPosition.x = tmppos.x;
                     spatialPosition.y = tmppos.y;
                     spatialPosition.z = tmppos.z;
                     break;
                  }

                  i = i + stride;
               }
            }

            // The searched or header position is given to both parm and the checker before epochs
            // are processed.
            parm.AppPos = spatialPosition.Clone();

            qchecker.SetPos(spatialPosition.x, spatialPosition.y, spatialPosition.z);

            //初始化质检程序,添加广播星历
            Satellite.ClearEphData();
            for (i = 0; i < obsfile.broadcastEphemeris.Count; i++)
            {
               Satellite.PutinBroadcastEphemeris(obsfile.broadcastEphemeris[i]);
               tmpeph.initeph_t();
               CLRConvert.QCEph2CLR(obsfile.broadcastEphemeris[i], ref tmpeph);
               nav.addEph(tmpeph);
            }

            GloSatellite.ClearEphData();
            for (i = 0; i < obsfile.GLOEphemerisLists.Count; i++)
            {
               // Here any GLONASS record with a nonzero leapseconds field is used for both the
               // managed store and the checker's navigation data.
               if (obsfile.GLOEphemerisLists[i].leapseconds != 0)
               {
                  GloSatellite.AppendEphemeris(obsfile.GLOEphemerisLists[i]);
                  tmpgeph.initgeph_t();
                  CLRConvert.QCGLOEph2CLR(obsfile.GLOEphemerisLists[i], ref tmpgeph);
                  nav.addGLOEph(tmpgeph);
               }
            }

            //cmp
            CmpSatellite.ClearEphData();
            for (i = 0; i < obsfile.BDEphemeris.Count; i++)
            {
               CmpSatellite.PutinBroadcastEphemeris(obsfile.BDEphemeris[i]);
               tmpeph.initeph_t();
               CLRConvert.QCBDSEph2CLR(obsfile.BDEphemeris[i], ref tmpeph);
               nav.addEph(tmpeph);
            }


            //将钟差/电离层等所有数据添加到Nav文件中
            qchecker.SetNavData(nav);

            // Each epoch is packed into one obs record by a running index j: GPS first, then
            // GLONASS, then BeiDou.
            for (i = 0; i < data.Length; i++)
            {
               j = 0;

               obs.initobs();

               // GPS and GLONASS observations are stamped with the epoch time.
               gt.setgtime((int) data[i].EpochTime.Week, data[i].EpochTime.Second);

               for (int k = 0; k < data[i].Gps.GpsObsevN.Length; k++)
               {
                  tmpobsd.initobsd();
                  tmpobsd.ttime = gt.time;
                  tmpobsd.tsec = gt.sec;

                  CLRConvert.QCObsd2CLR(data[i].Gps.GpsObsevN[k], ref tmpobsd);

                  obs.setobsd(j++, tmpobsd);
               }

               for (int k = 0; k < data[i].Glo.GlonassObsevN.Length; k++)
               {
                  tmpobsd.initobsd();
                  tmpobsd.ttime = gt.time;
                  tmpobsd.tsec = gt.sec;

                  CLRConvert.QCGloObsd2CLR(data[i].Glo.GlonassObsevN[k], ref tmpobsd);
                  obs.setobsd(j++, tmpobsd);
               }

               // Here BeiDou observations are always stamped with the time carried on the BeiDou
               // block.
               gt.setgtime((int) data[i].Cmp.Gpstime.Week, data[i].Cmp.Gpstime.Second);
               for (int k = 0; k < data[i].Cmp.CmpObsevN.Length; k++)
               {
                  tmpobsd.initobsd();
                  tmpobsd.ttime = gt.time;
                  tmpobsd.tsec = gt.sec;

                  CLRConvert.QCBdsObsd2CLR(data[i].Cmp.CmpObsevN[k], ref tmpobsd);
                  obs.setobsd(j++, tmpobsd);
               }

               qchecker.QCProcessEpoch(obs);


            }
            // The result covers every epoch fed to the checker and is converted into
            // obsfile.QcResult, which the report reads.
            qchecker.GetQCResult(ref qcresult);
            CLRConvert.QCResultFromCLR(qcresult, ref obsfile.QcResult);


            QCResultData qcResultData = obsfile.QcResult;

            qchecker.CloseMpFile();

            // The multipath file is closed before the per-satellite multipath list is built from
            // the checker.
            getSatMPListByCLR(obsfile, qchecker, ref ListSatMpAzel);

            if (obsfile.ListSatMpAzel != null)
            {
               obsfile.ListSatMpAzel.Clear();
            }

            obsfile.ListSatMpAzel = ListSatMpAzel;

      
            GenerateQCheckReport(obsfile, qcsetclr);

            // Builds a fixed-width summary row. Duration is the time span divided by 3600, shown
            // with two decimals, so a 5400 s span shows as 1.50. The slip ratio is rounded by
            // adding 0.5 and truncating, so 12.6 gives 13.
            string sQCResultLPrint = qcResultData.ErrorMsg + "\r\n";
            sQCResultLPrint += "       开始时间      结束时间     时长 间隔  总数 实测数 利用率 多路径    周跳比\r\n";
            sQCResultLPrint += "      first epoch    last epoch    hrs   dt  #expt  #have   %   mp1   mp2 o/slps\r\n";
            sQCResultLPrint += "SUM".PadLeft(3) + qcResultData.StartQCEpochTime.datetime.ToString(" yy MM dd HH:mm").PadLeft(WM_PAINT) + qcResultData.CurrentQCEpochTime.datetime.ToString(" yy MM dd HH:mm").PadLeft(WM_PAINT)
                            + (Math.Abs(qcResultData.CurrentQCEpochTime - qcResultData.StartQCEpochTime) / 3600).ToString("#0.00").PadLeft(5)
                            + parm.dataInterval.ToString("###.##").PadLeft(5)
                            + qcResultData.numOfPossObsAboveEM.ToString().PadLeft(7)
                            + qcResultData.numOfCompleteObsAboveEM.ToString().PadLeft(7)
                            + qcResultData.dataUseRatio.ToString("00").PadLeft(4)
                            + Math.Round(qcResultData.meanRmsMp1, 2, MidpointRounding.AwayFromZero).ToString().PadLeft(6)
                            + Math.Round(qcResultData.meanRmsMp2, 2, MidpointRounding.AwayFromZero).ToString().PadLeft(6)
                            + ((int) (qcResultData.oSlipsRatio + 0.5)).ToString().PadLeft(7);

            // Native-backed helpers are released at the end of every pass, since each pass creates
            // new ones.
            gt.Dispose();
            obs.Dispose();
            tmpobsd.Dispose();
            nav.Dispose();

            qchecker.FreeQCNavMem();
            qchecker.Dispose();
            qcresult.Dispose();

         }

      }

      /// <summary>
      /// Checks one loaded file in a single pass. It loads ephemerides into both the static stores
      /// and the native navigation data, and finds a position if the header has none. It then feeds
      /// every epoch to the checker, stores the result and multipath list on obsfile, and writes
      /// the HTML report. On return the static ephemeris stores are always empty.
      /// </summary>
      public  void QualityCheckOnefileCLR(ObsfileInfo obsfile, QCSettingParamCLR qcsetclr, EpochObserv[] data) //输入，文件名，观测值数据，计算参数
      {
         int i = 0, j;
         string info = "";
         ProgDescFormat progDesc = new ProgDescFormat();
         List<SatAzel> ListSatMpAzel = null;
         obs_t_clr obs = new obs_t_clr();
         obsd_t_clr tmpobsd = new obsd_t_clr();
         gtime_t_clr gt = new gtime_t_clr();
         eph_t_clr tmpeph = new eph_t_clr();
         geph_t_clr tmpgeph = new geph_t_clr();
         nav_t_clr nav = new nav_t_clr();
         // The checker starts from the header position. A zero vector means no usable position is
         // known yet.
         SpatialPosition spatialPosition = new SpatialPosition(obsfile.Header.approxPosX, obsfile.Header.approxPosY, obsfile.Header.approxPosZ);

         //质检程序
         QualityCheckCLR qchecker = new QualityCheckCLR();
         QcSettingParm parm = new QcSettingParm();
         parm.AppPos = new SpatialPosition();
         QCResultCLR qcresult = new QCResultCLR();

         qchecker.SetPos(spatialPosition.x, spatialPosition.y, spatialPosition.z);
         qchecker.SetQCParam(qcsetclr);
         qchecker.SetMpFullFilePath(obsfile.ObsMPTmpFile);
         // Multipath output goes to the ObsMPTmpFile path assigned during loading, so the file
         // must have gone through ObsfileLoadingProcessing first.
         qchecker.OpenMpFile(1);

         CLRConvert.QCSetParamFromCLR(qcsetclr, ref parm);

         parm.AppPos.x = spatialPosition.x;
         parm.AppPos.y = spatialPosition.y;
         parm.AppPos.z = spatialPosition.z;

         //初始化质检程序,添加广播星历
         Satellite.ClearEphData();
         // Each GPS ephemeris goes both to the managed Satellite store and, converted, to the
         // native navigation data. The same temporary is reset and reused for every record.
         for (i = 0; i < obsfile.broadcastEphemeris.Count; i++)
         {
            Satellite.PutinBroadcastEphemeris(obsfile.broadcastEphemeris[i]);
            tmpeph.initeph_t();
            CLRConvert.QCEph2CLR(obsfile.broadcastEphemeris[i], ref tmpeph);
            nav.addEph(tmpeph);
         }

         GloSatellite.ClearEphData();
         for (i = 0; i < obsfile.GLOEphemerisLists.Count; i++)
         {
            // Only GLONASS records with a leapseconds field above 5 are used, both by the managed
            // store and by the checker's navigation data: QCGLOEph2CLR converts no other record.
            if (obsfile.GLOEphemerisLists[i].leapseconds > 5)
            {
               GloSatellite.AppendEphemeris(obsfile.GLOEphemerisLists[i]);
               tmpgeph.initgeph_t();
               CLRConvert.QCGLOEph2CLR(obsfile.GLOEphemerisLists[i], ref tmpgeph);
               nav.addGLOEph(tmpgeph);
            }
         }

         //cmp
         CmpSatellite.ClearEphData();
         // BeiDou ephemerides are added to the same nav collection as GPS, through the
         // BeiDou-specific conversion.
         for (i = 0; i < obsfile.BDEphemeris.Count; i++)
         {
            CmpSatellite.PutinBroadcastEphemeris(obsfile.BDEphemeris[i]);
            tmpeph.initeph_t();
            CLRConvert.QCBDSEph2CLR(obsfile.BDEphemeris[i], ref tmpeph);
            nav.addEph(tmpeph);
         }

         //将钟差/电离层等所有数据添加到Nav文件中
         qchecker.SetNavData(nav);

         // The stores are filled before this search runs. With 100 epochs the stride is 5, so
         // epochs 0, 5, ..., 95 are tried. With 12 epochs the stride is 1. The first success is
         // written into the header and ends the search.
         if (spatialPosition.x == 0 && spatialPosition.y == 0 && spatialPosition.z == 0)
         {
            //第一次单点定位粗加工质检参数中的近似坐标,第二次定位才使用质检参数中的近似坐标
            int stride = data.Length > 20 ? data.Length / 20 : 1;
            i = 0;
            while (i < data.Length) //近20个历元进行单点定位
            {
               SinglePosResult comSPResu;
               if (SinglePos.GetSinglePos(data[i], parm.usedSys, 0, out comSPResu))
               {
                  SpatialPosition tmppos = new GeoPosition(comSPResu.b, comSPResu.l, comSPResu.h).ConvertToSpatialPosition();

                  //观测文件头部的近似坐标
                  obsfile.Header.approxPosX = tmppos.x;
                  obsfile.Header.approxPosY = tmppos.y;
                  obsfile.Header.approxPosZ = tmppos.z;

                  spatialPosition.x = tmppos.x;
                  spatialPosition.y = tmppos.y;
                  spatialPosition.z = tmppos.z;
                  break;
               }

               i = i + stride;
            }
         }

         //单点定位仍然失败的话不能进行质检，故退出返回;
         if (spatialPosition.x == 0 && spatialPosition.y == 0 && spatialPosition.z == 0)
         {
            qchecker.CloseMpFile();
            obs.Dispose();
            tmpobsd.Dispose();
            gt.Dispose();
            tmpeph.Dispose();
            tmpgeph.Dispose();
            nav.Dispose();
            qchecker.FreeQCNavMem();
            qchecker.Dispose();
            qcresult.Dispose();

            // The static stores are emptied here as well, so the early return leaves them in the
            // same state as a full run.
            Satellite.ClearEphData();
            GloSatellite.ClearEphData();
            CmpSatellite.ClearEphData();
            GC.Collect();

            return;
         }

         //重要  同时质检程序进行参数信息的初始化    
         parm.AppPos = spatialPosition.Clone();

         // The checker was first positioned from the header. This call moves it to the searched
         // position when one was found.
         qchecker.SetPos(spatialPosition.x, spatialPosition.y, spatialPosition.z);

         for (i = 0; i < data.Length; i++)
         {
            j = 0;

            obs.initobs();

            // A quit request stops feeding epochs but does not skip the rest. The result,
            // multipath list and report are still produced from the epochs already processed.
            if (Processing.Quit)
            {
               break;
            }

            // Progress is reported on epochs 0, 5, 10 and so on to limit event traffic. Its text
            // includes the zero-based index in parentheses.
            if (i % 5 == 0)
            {
               info = string.Format(progDesc.PrgstrQChecing + "(" + i.ToString() + ")", i + 1, data.Length);
               if (processStepEvent != null)
                  processStepEvent(this, new StepEventArgs("", 0, 0, info, i, data.Length, (int) Steps.RUNNING));
            }

            // GPS and GLONASS observations are stamped with the epoch time.
            gt.setgtime((int) data[i].EpochTime.Week, data[i].EpochTime.Second);


            for (int k = 0; k < data[i].Gps.GpsObsevN.Length; k++)
            {
               tmpobsd.initobsd();
               tmpobsd.ttime = gt.time;
               tmpobsd.tsec = gt.sec;

               CLRConvert.QCObsd2CLR(data[i].Gps.GpsObsevN[k], ref tmpobsd);

               obs.setobsd(j++, tmpobsd);
            }

            for (int k = 0; k < data[i].Glo.GlonassObsevN.Length; k++)
            {
               tmpobsd.initobsd();
               tmpobsd.ttime = gt.time;
               tmpobsd.tsec = gt.sec;

               CLRConvert.QCGloObsd2CLR(data[i].Glo.GlonassObsevN[k], ref tmpobsd);
               obs.setobsd(j++, tmpobsd);

            }

            //CMP常规星历数据中，其GPS周大于2014年BDT/GPST的跳变周，需要转成GPST周
            if (data[i].Cmp.Gpstime.Week > 1356)
            {
               // When the week is 1356 or lower, gt keeps the epoch time set above, so BeiDou
               // observations share the GPS stamp.
               gt.setgtime((int) data[i].Cmp.Gpstime.Week, data[i].Cmp.Gpstime.Second);
            }
            //BDS
            for (int k = 0; k < data[i].Cmp.CmpObsevN.Length; k++)
            {
               tmpobsd.initobsd();
               tmpobsd.ttime = gt.time;
               tmpobsd.tsec = gt.sec;

               CLRConvert.QCBdsObsd2CLR(data[i].Cmp.CmpObsevN[k], ref tmpobsd);
               obs.setobsd(j++, tmpobsd);
            }

            // Each packed epoch is handed to the checker in order, and the checker accumulates
            // statistics across calls.
            qchecker.QCProcessEpoch(obs);

         }
         // The result covers every epoch fed to the checker and is converted into
         // obsfile.QcResult, which the report reads.
         qchecker.GetQCResult(ref qcresult);
         CLRConvert.QCResultFromCLR(qcresult, ref obsfile.QcResult);

         QCResultData qcResultData = obsfile.QcResult;

         qchecker.CloseMpFile();

         // The multipath file is closed first, then the per-satellite multipath list is built from
         // the checker and replaces any earlier list on obsfile.
         getSatMPListByCLR(obsfile, qchecker, ref ListSatMpAzel);

         if (obsfile.ListSatMpAzel != null)
         {
            obsfile.ListSatMpAzel.Clear();
         }

         obsfile.ListSatMpAzel = ListSatMpAzel;

         //生成质检HTML报告
         GenerateQCheckReport(obsfile, qcsetclr);

         // Builds a fixed-width summary row. Duration is the time span divided by 3600, shown with
         // two decimals, so a 5400 s span shows as 1.50. The slip ratio is rounded by adding 0.5
         // and truncating, so 12.6 gives 13.
         string sQCResultLPrint = qcResultData.ErrorMsg + "\r\n";
         sQCResultLPrint += "       开始时间      结束时间     时长 间隔  总数 实测数 利用率 多路径    周跳比\r\n";
         sQCResultLPrint += "      first epoch    last epoch    hrs   dt  #expt  #have   %   mp1   mp2 o/slps\r\n";
         sQCResultLPrint += "SUM".PadLeft(3) + qcResultData.StartQCEpochTime.datetime.ToString(" yy MM dd HH:mm").PadLeft(WM_PAINT) + qcResultData.CurrentQCEpochTime.datetime.ToString(" yy MM dd HH:mm").PadLeft(WM_PAINT)
                         + (Math.Abs(qcResultData.CurrentQCEpochTime - qcResultData.StartQCEpochTime) / 3600).ToString("#0.00").PadLeft(5)
                         + parm.dataInterval.ToString("###.##").PadLeft(5)
                         + qcResultData.numOfPossObsAboveEM.ToString().PadLeft(7)
                         + qcResultData.numOfCompleteObsAboveEM.ToString().PadLeft(7)
                         + qcResultData.dataUseRatio.ToString("00").PadLeft(4)
                         + Math.Round(qcResultData.meanRmsMp1, 2, MidpointRounding.AwayFromZero).ToString().PadLeft(6)
                         + Math.Round(qcResultData.meanRmsMp2, 2, MidpointRounding.AwayFromZero).ToString().PadLeft(6)
                         + ((int) (qcResultData.oSlipsRatio + 0.5)).ToString().PadLeft(7);

         // Native-backed objects are released explicitly rather than left to the garbage
         // collector.
         obs.Dispose();
         tmpobsd.Dispose();
         gt.Dispose();
         tmpeph.Dispose();
         tmpgeph.Dispose();
         nav.Dispose();

         qchecker.FreeQCNavMem();
         qchecker.Dispose();
         qcresult.Dispose();

         // Clearing the static stores keeps this file's ephemerides from leaking into the next
         // load or check.
         Satellite.ClearEphData();
         GloSatellite.ClearEphData();
         CmpSatellite.ClearEphData();

         // i equals data.Length after a full run, or the index where a quit request stopped the
         // loop.
         info = string.Format(progDesc.PrgstrQChecked , i , data.Length);
         if (processStepEvent != null)
            processStepEvent(this, new StepEventArgs("", 0, 0, info, i, data.Length, (int) Steps.RUNNING));
   }
       }
}
