/*
 * Runs the main form's long jobs behind a modal Processing dialog: quality checking, RINEX
 * conversion, observation file loading, and combining HCN, raw receiver or RINEX files. It also
 * opens the settings dialog. Each Begin...Thread method hooks the dialog's UpdateProgress and
 * CloseDlgEvent to the form's processStepEvent and closeProcessDlgEvent, shows the dialog, and
 * unhooks both once it closes. The shown worker methods cast their object argument to that dialog,
 * report steps through processStepEvent and poll ToQuit between files. When done they set CanQuit
 * and raise closeProcessDlgEvent. They act on SelectedFileIndex, whose entries index ObsList and
 * the parallel RnxOptionList and QCSettingsList.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using GNSSBase;
using GNSSBase.BaseCls;
using RinexProcess;
using IxbeVex;

using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public partial class MainForm : Form
	{
		#region implementation of methods, properties
		
		/// <summary>
		/// Opens the modal settings dialog with either the shared defaults for all files or one
		/// file's own RINEX and quality-check settings. The trailing bool passed to both setters is
		/// true for all files and false for one file.
		/// </summary>
		public void CallSettingFormDialog(SettingsType setType, ApplySettingsTo applyTo, int settingsFor, int currentFile)
		{				
            // 打开设置窗口
            SettingsForm tempForm = new SettingsForm(navleft, this, setType, applyTo, settingsFor);
			tempForm.Owner = this;
				
			// settingsFor 2 with currentFile -1 selects the all-files case, which loads the static
			// SettingsForm defaults instead of a list entry.
			if (settingsFor == 2 && currentFile == -1 ) {
                //若设置窗口面向所有文件
                tempForm.SetRINEXOption(SettingsForm.RnxOptionProperty, true);
                tempForm.SetQualitySettingsParams(SettingsForm.QcSettingClr, true);
            } else if (currentFile >= 0 && currentFile < RnxOptionList.Count && currentFile < QCSettingsList.Count) {
                //若是配置当前文件
                RINEXOptionProptery tRnxOption = RnxOptionList[currentFile];
                QCSettingParamCLR tSettings = QCSettingsList[currentFile];
				
                tempForm.SetRINEXOption(tRnxOption, false);
                tempForm.SetQualitySettingsParams(tSettings, false);
			} else {
                // Any other combination, such as settingsFor 1 with currentFile -1, returns
                // without showing the dialog.
                return;
            }
			
			// navleft gets the form before ShowDialog, which blocks until the dialog closes.
			navleft.SetSettingForm(tempForm);
            tempForm.ShowDialog();
		}
		
		// 质量检查设置按钮单击事件响应函数
		private void btnQualityCheckSettings_Click(object sender, EventArgs e)
		{
            // 打开设置窗口
            obsFileList.CallSettingsFormDialog(0, SettingsType.QUALITY_CHECK_SETTINGS);
		}

		#region for QualityCheck
		/// <summary>
		/// Shows the progress dialog with QualityCheckProcessing as its job, keeping the form's two
		/// events wired to that dialog only while it is open.
		/// </summary>
		public void BeginQCThread()
		{
			Processing dlgProcessing = new Processing(QualityCheckProcessing); //开始检查	//.Net 4
            ProcessingStepEvent processingStepEventHandler = new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            CloseProcessDlgEvent closeProcessDlgEventHandler = new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);

            // The handlers must be attached before the job runs, since the workers raise
            // processStepEvent with no null check and raising an event with no handler throws
            // NullReferenceException.
            processStepEvent += processingStepEventHandler;
            closeProcessDlgEvent +=  closeProcessDlgEventHandler;

			dlgProcessing.Processfor = ProcessFor.QUALITY_CHECKING;
            dlgProcessing.ShowDialog();

            // ShowDialog returns only after the dialog closes, so these removals stop a later
            // job's dialog from receiving this dialog's progress or close calls.
            processStepEvent -= processingStepEventHandler;
			closeProcessDlgEvent -= closeProcessDlgEventHandler;
		}
		#endregion
		
		#region for RINEX Convert
		/// <summary>
		/// Same pattern as BeginQCThread, with RINEXConvertProcessing as the job.
		/// </summary>
		public void BeginRINEXConvertThread()
		{
			Processing dlgProcessing = new Processing(RINEXConvertProcessing); //开始转换	//.Net 4

            processStepEvent += new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent += new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);

			dlgProcessing.Processfor = ProcessFor.RINEX_CONVERTING;
            dlgProcessing.ShowDialog();

            // Removing a newly built delegate works because delegates compare equal when they wrap
            // the same method on the same target, here the same dialog instance.
            processStepEvent -= new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent -= new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);
		}
		#endregion

		#region for loading obsfile in obs Processing
		///<summary>
		/// 线程函数 载入观测文件
		/// </summary>
		public void BeginLoadingObsfileThread()
		{
			// ObsfileLoadingProcessing is the job here; the events and dialog are handled as in
			// the other Begin methods, under the files-importing mode.
			Processing dlgProcessing = new Processing(ObsfileLoadingProcessing); //.Net 4

            processStepEvent += new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent += new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);

			dlgProcessing.Processfor = ProcessFor.FILES_IMPORTING;
            dlgProcessing.ShowDialog();

            processStepEvent -= new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent -= new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);
		}
		#endregion
		
		#region for HCN Files combining
		public void BeginCombiningHCNFilesThread()
		{
			// HCN merging job, shown under the files-combining mode.
			Processing dlgProcessing = new Processing(HCNFilesCombineProcessing);
		
            processStepEvent +=  new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent += new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);

			dlgProcessing.Processfor = ProcessFor.FILES_COMBINING;
            dlgProcessing.ShowDialog();

            processStepEvent -= new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent -= new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);
		}
		
		/// <summary>
		/// Merges the selected HCN files, ordered by ObsfileInfo.SortCompareObsFile, into one file
		/// beside the first of them. The first file is copied whole, and each later one is appended
		/// without its leading bytes up to the first zero byte.
		/// </summary>
		public void HCNFilesCombineProcessing(object obj) //合并文件
        {
			string prgstr = "";
			string prgstr1 = "";

            // 更新进度条
			ProgDescFormat proStr = new ProgDescFormat();

			// obj is cast to the dialog running this job; a null one ends the job before any
			// progress is reported.
			Processing sender = (Processing)obj;
			if (sender == null)	return;

			prgstr = string.Format(proStr.PrgstrFilesWaiting);
    		prgstr1 = proStr.PrgstrFilesWaiting;

    		processStepEvent(this, new StepEventArgs(prgstr, 0, 0, prgstr1, 0, 0, 3));

            List<ObsfileInfo> tOFiList = new List<ObsfileInfo>();
            List<EpochObserv> tEpochData = new List<EpochObserv>();

            // GetSelectedObsFiles refreshes SelectedFileIndex and GenSelectedObsFiles builds the
            // list from it, so the count check below reads the current selection.
            GetSelectedObsFiles();    // 得到被选中的观测文件名
            GenSelectedObsFiles(ref tOFiList);   // 生成用于合并的观测文件类对象列表

            // Merging needs at least two files. Every exit from here on sets CanQuit and raises
            // closeProcessDlgEvent, so the dialog is told it may close.
            if (SelectedFileIndex.Count < 2) {
                MessageBox.Show(BriveLio.Properties.Resources.strNumObsFilesNotEnough, "", MessageBoxButtons.OK);

                if (sender != null) {
                    sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            }

            // Sorting comes before the path is built, so the first file after sorting is both the
            // one copied whole and the source of the output name.
            tOFiList.Sort(ObsfileInfo.SortCompareObsFile);

            for (int i = 0; i < tOFiList.Count; i++) {
                // The extension test ignores case, so "a.hcn" passes and "a.hcn.bak" does not; one
                // wrong file stops the whole job.
                if (Path.GetExtension(tOFiList[i].FileName).ToUpper() != ".HCN") {
                    MessageBox.Show(BriveLio.Properties.Resources.strFileTypeNotCorrect, "", MessageBoxButtons.OK);

                    if (sender != null) {
                        sender.CanQuit = true;
                        closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                    }
                    return;
                }
            }

            // CheckObsFileToCombine gives the last refusal before any file is written.
            if (!CheckObsFileToCombine(tOFiList)) {
                if (sender != null) {
                    sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            }

            FileStream fsRead = null;
            FileStream fsWrite = null;
            BinaryReader br = null;
            BinaryWriter bw = null;

            // buffSize reuses the WM_USER constant as the size of each read chunk.
            int buffSize = WM_USER;
            int length = 0;
            int position = 0;

            byte[] bArray = new byte[buffSize];
            int readSize = 0;

            // The output name is the marker name, the three-digit day of year of the first
            // observation, "(combined)" and the first file's extension.
            string fext = Path.GetExtension(tOFiList[0].FileName);
            string fpath = Path.GetDirectoryName(tOFiList[0].FileFullPath) + "\\";    // 合并文件存放路径
            fpath += tOFiList[0].Header.markerName;

            DateTime sTime = new DateTime(tOFiList[0].Header.timeOfFirstObs.Year, 1, 1, 0, 0, 0);
            // Day of year counts from 1 January. An observation at 12:00 on 1 February is 31.5
            // days in, so (int)(31.5 + 1) gives 32 and the name gets "032".
            int dayOfYear = (int)((tOFiList[0].Header.timeOfFirstObs - sTime).TotalSeconds / 86400 + 1);
            fpath += string.Format("{0:D3}", dayOfYear);
            fpath += "(combined)";
            fpath += fext;

            try {
                prgstr = string.Format(proStr.Prgstr1format, 1, 1, Path.GetFileName(fpath));
                prgstr1 = string.Format(proStr.PrgstrFilesCombining, 1, tOFiList.Count, tOFiList[0].FileName);

                processStepEvent(this, new StepEventArgs(prgstr, 1, 1, prgstr1, 1, tOFiList.Count, 3));

                // File.Copy here does not overwrite, so an existing output is deleted first and a
                // short pause follows before the copy.
                if (File.Exists(fpath)) {
                    File.Delete(fpath); //若目标文件已存在，则先删除，然后再复制
                    Thread.Sleep(500);
                }
                File.Copy(tOFiList[0].FileFullPath, fpath);

                // Append mode puts the writer after the copied first file, so later files follow
                // it in sort order.
                fsWrite = new FileStream(fpath, FileMode.Append, FileAccess.Write);
                bw = new BinaryWriter(fsWrite);

                // Starts at 1 because file 0 is already the copy. ToQuit is checked before each
                // file, and a cancel leaves the output holding only the files merged so far.
                for (int i = 1; i < tOFiList.Count; i++) {
                    if ((sender != null) && sender.ToQuit == true) {
                        sender.CanQuit = true;
                        closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                        break;
                    }

                    prgstr1 = string.Format(proStr.PrgstrFilesCombining, i+1, tOFiList.Count, tOFiList[0].FileName);
                    processStepEvent(this, new StepEventArgs("", 0, 0, prgstr1, i+1, tOFiList.Count, 2));

                    fsRead = new FileStream(tOFiList[i].FileFullPath, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fsRead);

                    fsRead.Seek(0, SeekOrigin.Begin);

					// Reads and drops bytes up to and including the first zero byte, so the
					// appended data starts right after it. A file with no zero byte makes ReadByte
					// throw EndOfStreamException, which the catch below reports.
					position = br.ReadByte();	length++;
                    while (position != 0) {
                        position = br.ReadByte();
						length++;
                    }//跳过部分冗余位置

                    // Copies the rest in buffSize chunks until Read returns 0 at end of file. It
                    // then closes this file's reader before the next file is opened.
                    while (true) {
                        readSize = br.Read(bArray, 0, buffSize);
                        
                        if (readSize == 0) {
                            if (fsRead != null) {
                                fsRead.Close();
                                fsRead.Dispose();
                                fsRead = null;
                            }

                            if (br != null)
                                br.Close();
                            
                            break;
                        }

                        bw.Write(bArray, 0, readSize);
                        bw.Flush();
                    }
                }//合并文件

                // Reports every file as combined, then pauses briefly.
                prgstr1 = string.Format(proStr.PrgstrFilesCombined);
				processStepEvent(this, new StepEventArgs("", 0, 0, prgstr1, tOFiList.Count, tOFiList.Count, 2));

               Thread.Sleep(200);

            } catch (Exception ex) {
                // Any IO failure, such as a locked source or a missing directory, is shown to the
                // user; the finally block still closes the streams and the dialog.
                MessageBox.Show(ex.Message);
            } finally {
                if (fsRead != null)
                    fsRead.Close();
                
                if (fsWrite != null)
                    fsWrite.Close();
                
                if (br != null)
                    br.Close();
                
                if (bw != null)
                    bw.Close();
    			// Runs after success, failure and cancel alike, so the close event fires for every
    			// job that reaches the try.
    			if (sender != null) {
	    			sender.CanQuit = true;
    	    		closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
    			}
            }
		}
		#endregion
		
		#region for RAW Files Combining
		/// <summary>
		/// Raw file merging job, shown under the files-combining mode.
		/// </summary>
		public void BeginCombiningRAWFilesThread()
		{
			Processing dlgProcessing = new Processing(RAWFilesCombineProcessing);

            processStepEvent += new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent += new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);

			dlgProcessing.Processfor = ProcessFor.FILES_COMBINING;
            dlgProcessing.ShowDialog();
			
            processStepEvent -= new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent -= new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);
		}
		
		/// <summary>
		/// Works like HCNFilesCombineProcessing, but the extension comes from the project's combine
		/// target and every later file is appended whole, with no leading bytes skipped.
		/// </summary>
		public void RAWFilesCombineProcessing(object obj) //合并文件
        {
			string prgstr = "";
			string prgstr1 = "";

			string fext = "";

			// The extension comes from the project's target type; an unlisted type closes the
			// dialog and returns.
			if ( SettingsForm.ProjectSetting.CombineToType == FileType.BD9FILE )
				fext = ".BD9";
			else if ( SettingsForm.ProjectSetting.CombineToType == FileType.NOVFILE )
				fext = ".NOV";
			else if ( SettingsForm.ProjectSetting.CombineToType == FileType.HEMIFILE )
				fext = ".RAW";
			else if( SettingsForm.ProjectSetting.CombineToType == FileType.HRCFILE )
				fext = ".HRC";
			else if( SettingsForm.ProjectSetting.CombineToType == FileType.RTCM3FILE)
				fext = ".RTCM3";
            else
            {
                // obj can still be null here because the null check on sender comes later, so the
                // cast is guarded.
                if (obj != null)
                {
                    ((Processing)obj).CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            }

            // 更新进度条
			ProgDescFormat proStr = new ProgDescFormat();

			Processing sender = (Processing)obj;
			if (sender == null)	return;

			prgstr = string.Format(proStr.PrgstrFilesWaiting);
    		prgstr1 = proStr.PrgstrFilesWaiting;

    		processStepEvent(this, new StepEventArgs(prgstr, 0, 0, prgstr1, 0, 0, 3));

            List<ObsfileInfo> tOFiList = new List<ObsfileInfo>();
            List<EpochObserv> tEpochData = new List<EpochObserv>();

            GetSelectedObsFiles();    // 得到被选中的观测文件名
            GenSelectedObsFiles(ref tOFiList);   // 生成用于合并的观测文件类对象列表

            if (SelectedFileIndex.Count < 2) {
                MessageBox.Show(BriveLio.Properties.Resources.strNumObsFilesNotEnough, "", MessageBoxButtons.OK);
                if (sender != null) {
                    sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            }

            tOFiList.Sort(ObsfileInfo.SortCompareObsFile);

            for (int i = 0; i < tOFiList.Count; i++) {
                // Each file must carry the target's extension, compared without case; with a NOV
                // target, "x.nov" passes and "x.BD9" ends the job.
                if (Path.GetExtension(tOFiList[i].FileName).ToUpper() != fext.ToUpper()) {
                    MessageBox.Show(BriveLio.Properties.Resources.strFileTypeNotCorrect, "", MessageBoxButtons.OK);

                    if (sender != null) {
                        sender.CanQuit = true;
                        closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                    }
                    return;
                }
            }

            if (!CheckObsFileToCombine(tOFiList)) {
                if (sender != null) {
                    sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            }

            FileStream fsRead = null;
            FileStream fsWrite = null;
            BinaryReader br = null;
            BinaryWriter bw = null;

            int buffSize = WM_USER;
            byte[] bArray = new byte[buffSize];
            int readSize = 0;

            // Named as in the HCN merge: marker name, day of year, "(combined)" and fext.
            string fpath = Path.GetDirectoryName(tOFiList[0].FileFullPath) + "\\";    // 合并文件存放路径
            fpath += tOFiList[0].Header.markerName;

            DateTime sTime = new DateTime(tOFiList[0].Header.timeOfFirstObs.Year, 1, 1, 0, 0, 0);
            int dayOfYear = (int)((tOFiList[0].Header.timeOfFirstObs - sTime).TotalSeconds / 86400 + 1);
            fpath += string.Format("{0:D3}", dayOfYear);
            fpath += "(combined)";
            fpath += fext;

            try {
                prgstr = string.Format(proStr.Prgstr1format, 1, 1, Path.GetFileName(fpath));
                prgstr1 = string.Format(proStr.PrgstrFilesCombining, 1, tOFiList.Count, tOFiList[0].FileName);

                processStepEvent(this, new StepEventArgs(prgstr, 1, 1, prgstr1, 1, tOFiList.Count, 3));

                if (File.Exists(fpath)) {
                    File.Delete(fpath); //若目标文件已存在，则先删除，然后再复制
                    Thread.Sleep(500);
                }
                File.Copy(tOFiList[0].FileFullPath, fpath);

                fsWrite = new FileStream(fpath, FileMode.Append, FileAccess.Write);
                bw = new BinaryWriter(fsWrite);

                // Each later file is read from offset 0 to its end in buffSize chunks, so the
                // output is the plain concatenation of the sorted files.
                for (int i = 1; i < tOFiList.Count; i++) {
                    if ((sender != null) && sender.ToQuit == true) {
                        sender.CanQuit = true;
                        closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                        break;
                    }

                    prgstr1 = string.Format(proStr.PrgstrFilesCombining, i+1, tOFiList.Count, tOFiList[0].FileName);
                    processStepEvent(this, new StepEventArgs("", 0, 0, prgstr1, i+1, tOFiList.Count, 2));

                    fsRead = new FileStream(tOFiList[i].FileFullPath, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fsRead);

                    fsRead.Seek(0, SeekOrigin.Begin);

                    while (true) {
                        readSize = br.Read(bArray, 0, buffSize);

                        if (readSize == 0) {
                            if (fsRead != null) {
                                fsRead.Close();
                                fsRead.Dispose();
                                fsRead = null;
                            }

                            if (br != null)
                                br.Close();
                            
                            break;
                        }

                        bw.Write(bArray, 0, readSize);
                        bw.Flush();
                    }
                }//合并文件

                prgstr1 = string.Format(proStr.PrgstrFilesCombined);
				processStepEvent(this, new StepEventArgs("", 0, 0, prgstr1, tOFiList.Count, tOFiList.Count, 2));

               Thread.Sleep(200);

            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            } finally {
                if (fsRead != null)
                    fsRead.Close();
                
                if (fsWrite != null)
                    fsWrite.Close();
                
                if (br != null)
                    br.Close();

                if (bw != null)
                    bw.Close();

    			// Reached after success, failure or cancel, so the dialog is always told to close.
    			if (sender != null) {
	    			sender.CanQuit = true;
    	    		closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
    			}
            }
		}
		#endregion
		
		#region for RINEX Files Combining
		/// <summary>
		/// RINEX merging job, shown under the files-combining mode.
		/// </summary>
		public void BeginCombiningRINEXFilesThread()
		{
			Processing dlgProcessing = new Processing(RINEXFileCombiningProcessing);

            processStepEvent += new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent += new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);

			dlgProcessing.Processfor = ProcessFor.FILES_COMBINING;
            dlgProcessing.ShowDialog();
			
            processStepEvent -= new ProcessingStepEvent(dlgProcessing.UpdateProgress);
            closeProcessDlgEvent -= new CloseProcessDlgEvent(dlgProcessing.CloseDlgEvent);
		}

        /// <summary>
        /// Merges the selected files through CombineObsFiles into one in-memory ObsfileInfo, then
        /// converts it with RINEXConvertProcessing, which also reports progress and closes the
        /// dialog.
        /// </summary>
        private void RINEXFileCombiningProcessing(object obj)
        {
			string prgstr = "";
			string prgstr1 = "";

            // 更新进度条
			ProgDescFormat proStr = new ProgDescFormat();

			Processing sender = (Processing)obj;
			if (sender == null)	return;

            ObsfileInfo tFinalOfi = new ObsfileInfo();
            RINEXOptionProptery tFinalRnxOption = new RINEXOptionProptery();

            List<ObsfileInfo> tOFiList = new List<ObsfileInfo>();
            List<EpochObserv> tEpochData = new List<EpochObserv>();

            // The merged file takes the project antenna ID.
            tFinalOfi.AntID = SettingsForm.ProjectSetting.AntID;

            prgstr = string.Format(proStr.PrgstrFilesWaiting);
            prgstr1 = proStr.PrgstrCombiningInformations;

    		processStepEvent(this, new StepEventArgs(prgstr, 0, 0, prgstr1, 0, 0, 3));

            GetSelectedObsFiles();    // 得到被选中的观测文件名
            GenSelectedObsFiles(ref tOFiList);   // 生成用于合并的观测文件类对象列表
            
            // With fewer than two selected files the job closes the dialog without any message,
            // unlike the HCN and raw merges.
            if (SelectedFileIndex.Count < 2) {
                if (sender != null) {
                    sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            } 
			
            // CombineObsFiles fills the merged file info, its epochs and its RINEX options; a
            // false result ends the job.
            if (!CombineObsFiles(tOFiList, ref tFinalOfi, ref tEpochData, ref tFinalRnxOption)) {
                if (sender != null) {
                    sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
                }
                return;
            } //合并所选择的观测文件（若不能合并则退出）

            // Attaching the epochs lets RINEXConvertProcessing use them instead of calling
            // ReadBinFile.
            tFinalOfi.epochdatas = tEpochData;
            // The merged file is appended to ObsList and RnxOptionList together, so both hold it
            // at index Count-1. It becomes the only selected index, so RINEXConvertProcessing
            // converts just this file.
            SelectedFileIndex.Clear();
            ObsList.Add(tFinalOfi);
            RnxOptionList.Add(tFinalRnxOption);
            SelectedFileIndex.Add(ObsList.Count-1);

            // Passes the same dialog object, so its ToQuit, CanQuit and close handling cover the
            // conversion.
            RINEXConvertProcessing(obj);    // 将合并得到的新的观测文件转换为 RINEX 格式

            // Removes the temporary entries from both lists and rebuilds the selection, so both
            // lists return to their earlier lengths.
            ObsList.RemoveAt(ObsList.Count-1);
            RnxOptionList.RemoveAt(RnxOptionList.Count-1);
            GetSelectedObsFiles();
        }//合并 RINEX 观测文件

		#endregion
		
		#region for Quality Check process
        /// <summary>
        /// Runs the quality check on each selected file in order, saves its results and refreshes
        /// its row in the file list.
        /// </summary>
        public void QualityCheckProcessing(object obj) //开始运行质量检查进度条
        {
			int i = 0, j = 0;
			string prgstr = "";
			string prgstr1 = "";

            // 更新进度条
			ProgDescFormat proStr = new ProgDescFormat();

			Processing sender = (Processing)obj;
			if (sender == null)	return;

			// ToQuit is checked before each file, so a cancel takes effect between files, not
			// within one.
			for (i=0; i<SelectedFileIndex.Count; i++) {
				if ((sender != null) && sender.ToQuit == true) {
					sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
					break;
				}

                j = SelectedFileIndex[i];

                // An index outside ObsList is skipped silently but still counts in i and in the
                // final total.
                if (SelectedFileIndex[i] < 0 || SelectedFileIndex[i] >= ObsList.Count)
                    continue;

				prgstr = string.Format(proStr.Prgstr1format, i+1, SelectedFileIndex.Count, ObsList[j].FileName);
				prgstr1 = proStr.PrgstrDecoding;

                processStepEvent(this, new StepEventArgs(prgstr, i, SelectedFileIndex.Count, prgstr1, 0, 0, 3));

                List<EpochObserv> epochList = new List<EpochObserv>();
                // The epochs are decoded from the binary file for each check, without using any
                // cached epochdatas.
                ObsList[j].ReadBinFile(out epochList);

                try {
                    // QCSettingsList[j] must line up with ObsList[j]. A failure in the check or in
                    // saving its results is shown, and the loop moves on to the next file.
                    QualityCheckOnefileCLR(ObsList[j], QCSettingsList[j], epochList.ToArray());
                    SerializeQcResultDataOneFile(ObsList[j], QCSettingsList[j]);
				} catch(Exception e) {
					MessageBox.Show(e.Message);
				}

                //检查完成时更新列表对应结果
                obsFileList.UPdateDataGridFileInfo(ObsList[j].FileName, ObsList[j]);
			}//质量检查

			// i is the count reached: all selected files after a full run, or the position where a
			// cancel stopped. Cancelling before the third of five files reports 2 of 5.
			prgstr = string.Format(proStr.PrgstrQCheckedAllFiles, i, SelectedFileIndex.Count);
			processStepEvent(this, new StepEventArgs(prgstr, i, SelectedFileIndex.Count, prgstr1, 0, 0, 1));

			if (sender != null) {
				sender.CanQuit = true;
                closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
			}
		}
		#endregion
		
		#region for RINEX convert process
		/// <summary>
		/// Converts each selected file to RINEX in a Rinex folder beside it, and also into chunks
		/// spanning at most SplitInterval when its options ask. Unlike the other jobs it accepts a
		/// null obj and then skips the cancel and close steps.
		/// </summary>
		public void RINEXConvertProcessing(object obj) //开始转换RINEX
        {
			int i = 0, j = 0;
			string prgstr = "";
			string prgstr1 = "";

            string filePath = "";
            string file = "";
            string ext = "";
            string strFilePath = "";

            int iEpochCount = 0;
            int pNum = 0;
            int index = 0;

            ObsfileInfo tOFi = new ObsfileInfo();

            // 更新进度条
			ProgDescFormat proStr = new ProgDescFormat();
            ObsFileProperty oFProp = new ObsFileProperty();     //临时保留用观测文件类数据

            // There is no early return on null here, since each use of sender below is guarded.
            Processing sender = (Processing)obj;

            tOFi.AntID = SettingsForm.ProjectSetting.AntID;

			for (i=0; i<SelectedFileIndex.Count; i++) {
				if ((sender != null) && sender.ToQuit == true) {
					sender.CanQuit = true;
                    closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
					break;
				}
                j = SelectedFileIndex[i];
                if (SelectedFileIndex[i] < 0 || SelectedFileIndex[i] >= ObsList.Count)
                    continue;

				prgstr = string.Format(proStr.Prgstr1format, i+1, SelectedFileIndex.Count, ObsList[j].FileName);
				prgstr1 = proStr.PrgstrDecoding;

                processStepEvent(this, new StepEventArgs(prgstr, i, SelectedFileIndex.Count, prgstr1, 0, 0, 3));

				try {
                    ObsfileInfo tObsInfo = ObsList[j];

                    //Save original option properties
                    ConvertProperty.ObsInfoToProperty(tObsInfo, ref oFProp);

                    // Only files with their own obsfileProperty get overrides.
                    if (tObsInfo.obsfileProperty != null)
                        ConvertProperty.PropertyToObsInfo(tObsInfo.obsfileProperty, ref tObsInfo);

                    // for decode all the epoch data to a buffer
                    List<EpochObserv> epochList = ObsList[j].epochdatas;
                    // Uses cached epochs when present, as after a RINEX merge; otherwise it
                    // decodes them from the binary file.
                    if (epochList == null || epochList.Count == 0)
                        ObsList[j].ReadBinFile(out epochList);

                    //define the RINEX file path
                    filePath = Path.GetDirectoryName(ObsList[j].FileFullPath); //original obs file path
                    filePath += "\\Rinex";
                    
                    // reduce the antenna height
                    ObsList[j].ReduceAntHeight();

                    // Splitting needs ToSplit, a positive SplitInterval and at least one epoch.
                    if (RnxOptionList[j].ToSplit && RnxOptionList[j].SplitInterval > 0 && epochList.Count > 0) {
                        iEpochCount = 0;
                        pNum = 0;
                        index = 0;
                        // Save original file name
                        tOFi = ObsList[j];
                        file = Path.GetFileNameWithoutExtension(tOFi.FileName);
                        ext = Path.GetExtension(tOFi.FileName);
                        strFilePath = filePath + "\\" + file;

                        prgstr1 = proStr.PrgstrObsSpliting; //数据分片
                        processStepEvent(this, new StepEventArgs(prgstr, i, SelectedFileIndex.Count, prgstr1, 0, 0, 2));

                        // Each pass counts the epochs from iEpochCount that lie within
                        // SplitInterval of the chunk's first epoch; an epoch exactly at the limit
                        // is included.
                        while(true) {
                            pNum = 0;
                            for (int k=iEpochCount; k<epochList.Count; k++) {
                                if (epochList[k].EpochTime - epochList[iEpochCount].EpochTime > RnxOptionList[j].SplitInterval)
                                    break;

                                pNum++;
                            }
                            // pNum 0 means every epoch is used. pNum equal to the whole list means
                            // one chunk would hold everything, so no chunk files are written.
                            // Epochs every 30 over 0..300 with interval 120 give chunks 0..120,
                            // 150..270 and 300, written as _0, _1 and _2, and then pNum 0 ends the
                            // loop.
                            if (pNum == 0 || pNum == epochList.Count) {
                                break;
                            }

                            //update the output file name
                            tOFi.FileName = file + "_" + index.ToString() + ext;
                            ConvertOnefileRinex(tOFi, epochList.GetRange(iEpochCount, pNum).ToArray(), RnxOptionList[j], strFilePath);
                            iEpochCount += pNum;

                            index++;
                        }
                        // Puts the original name back, so the full conversion below writes the
                        // usual file name.
                        tOFi.FileName = file + ext;
                    }//按照分片间隔将观测数据分别转换为RINEX文件
                    prgstr1 = proStr.PrgstrRINEXConverting;
                    processStepEvent(this, new StepEventArgs(prgstr, i, SelectedFileIndex.Count, prgstr1, 0, 0, 2));
                    // The full file is converted whether or not chunks were written.
                    ConvertOnefileRinex(ObsList[j], epochList.ToArray(), RnxOptionList[j], filePath);   // RINEX文件转换

                    // restore the Header and epochdatas
                    ConvertProperty.PropertyToObsInfo(oFProp, ref tObsInfo);
				} catch(Exception e) {
					MessageBox.Show(e.Message);
				}
			}//依次将所有数据转换为rinex文件

			// Counts the same way as the quality-check summary.
			prgstr = string.Format(proStr.PrgstrRINEXConvertedAllFiles, i, SelectedFileIndex.Count);
			processStepEvent(this, new StepEventArgs(prgstr, i, SelectedFileIndex.Count, prgstr1, 0, 0, 1));

			// Tells the dialog it may close once every selected file has been handled or a cancel
			// has stopped the loop.
			if (sender != null) {
				sender.CanQuit = true;
                closeProcessDlgEvent.BeginInvoke(this, new EventArgs(), null, null);
			}
		}//转换为RINEX结束
		#endregion
		#endregion
	}
}
