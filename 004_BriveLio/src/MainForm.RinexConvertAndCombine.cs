/*
 * Turns decoded receiver epochs and ephemerides into RINEX 2 or RINEX 3 observation and navigation
 * text files, merges several observation files into one, and opens reports and folders for the
 * files selected in the form. ConvertOnefileRinex fills the header from the options and the data,
 * then calls StartBuildRinex to open the shared writer fields fs, fs_gpsnav, fs_glonav, fs_bdnav,
 * fs_galnav and fs_allnav. It then writes through Rinex2Builder or Rinex3Builder and finishes with
 * EndBuildRinex, which closes those writers and sets them to null. CombineObsFiles sorts the
 * files, has CheckObsFileToCombine ask the user about mismatches, merges the per-file options into
 * one set, and concatenates epochs and ephemerides into a destination file. The viewer methods
 * fill SelectedFileIndex or SelectedAutoFileIndex first, then launch the shell on each report or
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using IxbeVex;
using System.Data.SqlClient;
using System.Diagnostics;

using WeifenLuo.WinFormsUI.Docking;
using RinexProcess;
using System.Text;
using GNSSBase;
using GNSSBase.BaseCls;
using System.Windows.Forms.VisualStyles;
using System.Threading;
using System.Xml.Serialization;

namespace BriveLio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// 进行观测文件的转换
        /// </summary>
        /// <param name="obsfile">原始跟踪文件</param>
        public void ConvertOnefileRinex(ObsfileInfo obsfile, EpochObserv[] data, RINEXOptionProptery rnxOpt, string OutPath)
        {
            // Starts at 100 s and is lowered to the smallest positive gap between consecutive
            // epochs, so data whose gaps are all 100 s or more leaves it at 100.
            double sampling_act = 100.0;
            // The interval the user asked for; 0 turns off the grid test below, so every epoch is
            // written.
            double sampling_inital = rnxOpt.Sample;
            double dif = 0.0D;
            double eps = 1E-10D;
            string prgstr = "";

            ProgDescFormat ProgDesc = new ProgDescFormat();

            // One flag per system, in the order GPS, GLONASS, BDS, Galileo; the next four lines
            // overwrite all the initial values, and StartBuildRinex and the navigation writing
            // read the same order.
            int[] rINEXSys = { 1, 1, 1, 0 };

            rINEXSys[0] = rnxOpt.SysGPS ? 1 : 0;
            rINEXSys[1] = rnxOpt.SysGLO ? 1 : 0;
            rINEXSys[2] = rnxOpt.SysBDS ? 1 : 0;
            rINEXSys[3] = rnxOpt.SysGAL ? 1 : 0;

            for (int i = 0; i < data.Length; i++)
            {
                int nsat = data[i].Gps.GpsObsevN.Length;
                int nsatg = data[i].Glo.GlonassObsevN.Length;
                int nsatc = data[i].Cmp.CmpObsevN.Length;
                if (i > 0)
                {
                    // Only positive gaps count, so repeated or backward timestamps never lower the
                    // estimate; epochs at 0, 1 and 2 s give rdt = 1 and sampling_act becomes 1.
                    double rdt = data[i].EpochTime - data[i - 1].EpochTime;
                    if (rdt > 0 && rdt < sampling_act) sampling_act = rdt;
                }
            }

            obsfile.Header.RUsedSys_Act = rINEXSys;
            // The header interval is the larger of the requested and the measured value: a request
            // of 5 s on 1 s data gives 5, and a request of 0 on 1 s data gives 1.
            obsfile.Header.dataInterval = Math.Max(sampling_inital, sampling_act);
            obsfile.Header.rinexVersion = rnxOpt.RINEXVer;
            obsfile.Header.IsWriteSNR = rnxOpt.Obs_S;
            obsfile.Header.IsWriteDOP = rnxOpt.Obs_D;
            obsfile.Header.IsPseudoRange = rnxOpt.Obs_C;
            obsfile.Header.IsCarrierPhase = rnxOpt.Obs_L;
            obsfile.Header.IsL1 = rnxOpt.Freq_L1_Used;
            obsfile.Header.IsL2 = rnxOpt.Freq_L2_Used;
            obsfile.Header.IsL5 = rnxOpt.Freq_L5_Used;

            for (int i = 0; i < data.Length; i++)
            {
                // IEEERemainder returns the remainder nearest zero, so an epoch on the sampling
                // grid gives about 0. With an interval of 15, EpochTime.Second 30 gives 0 and 31
                // gives 1. The first epoch that passes becomes the header's first observation. If
                // none passes, timeOfFirstObs keeps whatever value it had before.
                dif = (sampling_inital == 0) ? 0 : Math.IEEERemainder(data[i].EpochTime.Second, sampling_inital);

                if (Math.Abs(dif) < eps)
                {
                    obsfile.Header.timeOfFirstObs = data[i].EpochTime.datetime;
                    break;
                }
            }
            // With no epochs the last-observation time is left unchanged.
            if (data.Length > 0)
            {
                obsfile.Header.timeOfLastObs = data[data.Length - 1].EpochTime.datetime;
            }

            //以下更新观测值类型
            obsfile.Header.MarkObsType(data);

            string fnames = obsfile.FileName;

            // Must come after the header fields are set, because StartBuildRinex builds file names
            // from timeOfFirstObs and opens navigation writers from RUsedSys_Act.
            StartBuildRinex(fnames, obsfile.Header, rnxOpt, OutPath);

            // Both builders are restarted before any epoch is written, whichever RINEX version is
            // chosen below.
            RinexProcess.Rinex2Builder.RestartKinematic();
            RinexProcess.Rinex3Builder.RestartKinematic();

            // The version is picked by its first character. A version starting with neither 2 nor
            // 3 writes nothing, because StartBuildRinex opened no writers for it (it still deleted
            // existing outputs).
            if (obsfile.Header.rinexVersion.StartsWith("2"))
            {
                //RINEX V2.11转换   
                Rinex2Builder.WriteHead(obsfile.Header, fs);

                // Each epoch that passes the same grid test used for timeOfFirstObs gets a
                // kinematic record first and then its observations, so decimated output starts on
                // the same epoch the header names.
                for (int i = 0; i < data.Length; ++i)
                {
                    // A quit request ends the epoch loop, but the method still runs on to the
                    // navigation output and EndBuildRinex, so the files are closed either way.
                    if (Processing.Quit) break;

                    dif = sampling_inital == 0 ? 0 : Math.IEEERemainder(data[i].EpochTime.Second, sampling_inital);

                    if (Math.Abs(dif) < eps)
                    {
                        Rinex2Builder.WriteKinematic(fs, obsfile.Header.listinfo, data[i].EpochTime, obsfile.Header.observationType);
                        Rinex2Builder.WriteOneEpochObserv(data[i], fs, obsfile.Header);

                        // The text shows a 1-based count (i + 1 of data.Length), while the event
                        // arguments carry the 0-based i.
                        prgstr = string.Format(ProgDesc.PrgstrRINEXConverting, i + 1, data.Length);
                        if (processStepEvent != null)
                        {
                            // processStepEvent is optional; without a listener the conversion runs with no
                            // progress reports.
                            processStepEvent.Invoke(this,
                                new StepEventArgs("", 0, 0, prgstr, i, data.Length, 2));
                        }

                        // In the RINEX 2 path the writer is flushed after every written epoch, so
                        // partial output reaches disk during a long conversion.
                        fs.Flush();
                    }
                }

                fs.Flush();
            }
            else if (obsfile.Header.rinexVersion.StartsWith("3"))
            {
                //RINEX V3.02转换
                Rinex3Builder.WriteHeader(fs, obsfile.Header);

                for (int i = 0; i < data.Length; ++i)
                {
                    if (Processing.Quit) break;

                    dif = (sampling_inital == 0) ? 0 : Math.IEEERemainder(data[i].EpochTime.Second, sampling_inital);

                    if (Math.Abs(dif) < eps)
                    {
                        Rinex3Builder.WriteKinematic(fs, obsfile.Header.listinfo, data[i].EpochTime, obsfile.Header.observationType);
                        Rinex3Builder.WriteOneEpochData(data[i], fs, obsfile.Header);

                        prgstr = string.Format(ProgDesc.PrgstrRINEXConverting, i + 1, data.Length);
                        if (processStepEvent != null)
                        {
                            processStepEvent.Invoke(this, new StepEventArgs("", 0, 0, prgstr, i, data.Length, 2));
                        }
                    }
                }

            }

            // Reports completion as data.Length of data.Length, even when a quit request stopped
            // the loop early.
            prgstr = string.Format(ProgDesc.PrgstrRINEXConverted, data.Length, data.Length);
            if (processStepEvent != null)
            {
                processStepEvent.Invoke(this, new StepEventArgs("", 0, 0, prgstr, data.Length, data.Length, 2));
            }


            // RINEX 2 writes one navigation file per system, each with its own header. A system is
            // written only when its flag is set and its ephemeris list is not null.
            if (obsfile.Header.rinexVersion.StartsWith("2"))
            {
                // RUsedSys_Act holds rINEXSys, and StartBuildRinex opened fs_gpsnav under the same
                // flag, so the writer exists whenever this branch runs.
                if (obsfile.Header.RUsedSys_Act[0] == 1 && obsfile.broadcastEphemeris != null)
                {
                    //写GPS星历 
                    if (obsfile.IONs.Count > 0)
                    {
                        // The newest ionosphere entry (the last one in IONs) goes into the GPS
                        // navigation header; with an empty list, nheader is used instead.
                        Rinex2Builder.SaveRinexNfileHeader(fs_gpsnav, obsfile.IONs[obsfile.IONs.Count - 1], obsfile.Header);
                    }
                    else
                    {
                        Rinex2Builder.SaveRinexNfileHeader(fs_gpsnav, obsfile.nheader, obsfile.Header);
                    }
                    for (int i = 0; i < obsfile.broadcastEphemeris.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex2Builder.WriteOneNavData(obsfile.broadcastEphemeris[i], fs_gpsnav);
                    }

                }

                // The GLONASS header is always built from nheader, never from the IONs entries.
                if (obsfile.Header.RUsedSys_Act[1] == 1 && obsfile.GLOEphemerisLists != null)
                {
                    //写GLONASS星历
                    Rinex2Builder.SaveRinexGfileHeader(fs_glonav, obsfile.nheader, obsfile.Header);
                    for (int i = 0; i < obsfile.GLOEphemerisLists.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex2Builder.WriteOneGLONav(obsfile.GLOEphemerisLists[i], fs_glonav);
                    }
                }

                // BDS picks its header source the same way as GPS, but from IONs_BDS.
                if (obsfile.Header.RUsedSys_Act[2] == 1 && obsfile.BDEphemeris != null)
                {
                    //写BDS星历
                    if (obsfile.IONs_BDS.Count > 0)
                    {
                        Rinex2Builder.SaveRinexCfileHeader(fs_bdnav, obsfile.IONs_BDS[obsfile.IONs_BDS.Count - 1], obsfile.Header);
                    }
                    else
                    {
                        Rinex2Builder.SaveRinexCfileHeader(fs_bdnav, obsfile.nheader, obsfile.Header);
                    }
                    for (int i = 0; i < obsfile.BDEphemeris.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex2Builder.WriteOneCMPNavData(obsfile.BDEphemeris[i], fs_bdnav);
                    }
                }

                // The Galileo header, like the GLONASS one, comes only from nheader.
                if (obsfile.Header.RUsedSys_Act[3] == 1 && obsfile.GALEphemeris != null)
                {
                    //写GAL星历
                    Rinex2Builder.SaveRinexLfileHeader(fs_galnav, obsfile.nheader, obsfile.Header);
                    for (int i = 0; i < obsfile.GALEphemeris.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex2Builder.WriteOneGALNavData(obsfile.GALEphemeris[i], fs_galnav);
                    }
                }

            }
            else if (obsfile.Header.rinexVersion.StartsWith("3"))
            {
                // RINEX 3 writes the mixed navigation file and the four per-system files together.
                // All five headers take the same source: the last IONs entry when there is one,
                // otherwise nheader. The trailing 1 to 4 goes with the GPS, GLONASS, BDS and
                // Galileo writers in turn.
                if (obsfile.IONs.Count > 0)
                {
                    Rinex3Builder.WriteNfileHead(fs_allnav, obsfile.IONs[obsfile.IONs.Count - 1], obsfile.Header);
                    Rinex3Builder.WriteNfileHeadEx(fs_gpsnav, obsfile.IONs[obsfile.IONs.Count - 1], obsfile.Header, 1);
                    Rinex3Builder.WriteNfileHeadEx(fs_glonav, obsfile.IONs[obsfile.IONs.Count - 1], obsfile.Header, 2);
                    Rinex3Builder.WriteNfileHeadEx(fs_bdnav, obsfile.IONs[obsfile.IONs.Count - 1], obsfile.Header, 3);
                    Rinex3Builder.WriteNfileHeadEx(fs_galnav, obsfile.IONs[obsfile.IONs.Count - 1], obsfile.Header, 4);
                }
                else
                {
                    Rinex3Builder.WriteNfileHead(fs_allnav, obsfile.nheader, obsfile.Header);
                    Rinex3Builder.WriteNfileHeadEx(fs_gpsnav, obsfile.nheader, obsfile.Header, 1);
                    Rinex3Builder.WriteNfileHeadEx(fs_glonav, obsfile.nheader, obsfile.Header, 2);
                    Rinex3Builder.WriteNfileHeadEx(fs_bdnav, obsfile.nheader, obsfile.Header, 3);
                    Rinex3Builder.WriteNfileHeadEx(fs_galnav, obsfile.nheader, obsfile.Header, 4);
                }


                // Each record is written to the mixed file and to its own system's file, so both
                // hold the same ephemerides.
                if (rINEXSys[0] == 1 && obsfile.broadcastEphemeris != null)
                {
                    //写GPS星历 
                    for (int i = 0; i < obsfile.broadcastEphemeris.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex3Builder.WriteOneNavData(obsfile.broadcastEphemeris[i], fs_allnav);
                        Rinex3Builder.WriteOneNavData(obsfile.broadcastEphemeris[i], fs_gpsnav);
                    }

                }

                if (rINEXSys[1] == 1 && obsfile.GLOEphemerisLists != null)
                {
                    //写GLONASS星历
                    for (int i = 0; i < obsfile.GLOEphemerisLists.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex3Builder.WriteOneGLONav(obsfile.GLOEphemerisLists[i], fs_allnav);
                        Rinex3Builder.WriteOneGLONav(obsfile.GLOEphemerisLists[i], fs_glonav);
                    }
                }

                if (rINEXSys[2] == 1 && obsfile.BDEphemeris != null)
                {
                    //写BDS星历
                    for (int i = 0; i < obsfile.BDEphemeris.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex3Builder.WriteOneCMPNavData(obsfile.BDEphemeris[i], fs_allnav);
                        Rinex3Builder.WriteOneCMPNavData(obsfile.BDEphemeris[i], fs_bdnav);
                    }
                }

                if (rINEXSys[3] == 1 && obsfile.GALEphemeris != null)
                {
                    //写GAL星历
                    for (int i = 0; i < obsfile.GALEphemeris.Count; i++)
                    {
                        if (Processing.Quit) break;
                        Rinex3Builder.WriteOneGALNavData(obsfile.GALEphemeris[i], fs_allnav);
                        Rinex3Builder.WriteOneGALNavData(obsfile.GALEphemeris[i], fs_galnav);
                    }
                }
            }

            // Closes and nulls every writer, so the next StartBuildRinex starts with none open.
            EndBuildRinex();
        }

        /// <summary>
        /// Returns false for a null list or fewer than two files. Every file is checked against the
        /// first for extension and marker name, and each adjacent pair for the time gap. A kind of
        /// mismatch asks the user once: No returns false at once, Yes silences later questions of
        /// that kind. Expects the list already sorted by time.
        /// </summary>
        private bool CheckObsFileToCombine(List<ObsfileInfo> obslist)
        {
            if (obslist == null || obslist.Count < 2) return false;

            string markerName = obslist[0].Header.markerName;

            string FileExtention = Path.GetExtension(obslist[0].FileName);

            string strMsg = "";

            bool bShowMsg_FileExtention = false;
            bool bShowMsg_MarkerName = false;
            bool bShowMsg_SessionTime = false;

            double SessionTime = 0;
            for (int i = 0; i < obslist.Count; i++)
            {
                // Once all three kinds have been accepted no prompt can appear, so the remaining
                // files are not checked.
                if (bShowMsg_FileExtention && bShowMsg_MarkerName && bShowMsg_SessionTime)
                {
                    break;
                }
                // The comparison ignores case, so ".21O" and ".21o" count as the same type.
                if (FileExtention.ToUpper() != Path.GetExtension(obslist[i].FileName).ToUpper() && !bShowMsg_FileExtention)
                {
                    DialogResult dlgrslt_FileType = MessageBox.Show(Properties.Resources.strFileTypeNotCorrect + "," + Properties.Resources.strToContinue, "", MessageBoxButtons.YesNo);
                    if (DialogResult.Yes == dlgrslt_FileType)
                    {
                        bShowMsg_FileExtention = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (obslist[i].Header.markerName != markerName && !bShowMsg_MarkerName)
                {
                    DialogResult dlgrslt_MarkerName = MessageBox.Show(Properties.Resources.strMarkerNameNotSame + "," + Properties.Resources.strToContinue, "", MessageBoxButtons.YesNo);
                    if (DialogResult.Yes == dlgrslt_MarkerName)
                    {
                        bShowMsg_MarkerName = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (i < obslist.Count - 1)
                {
                    // The gap from the end of one file to the start of the next. A file ending
                    // 10:00:00 followed by one starting 10:30:00 gives 1800 s and passes; a 7200 s
                    // gap, a negative gap (overlap) or a start earlier than the previous file's
                    // start prompts the user.
                    SessionTime = (obslist[i + 1].Header.timeOfFirstObs - obslist[i].Header.timeOfLastObs).TotalSeconds;

                    strMsg = string.Format(Properties.Resources.strSessionOrderError, SessionTime);

                    if ((SessionTime < 0 || SessionTime > 3600 || obslist[i].Header.timeOfFirstObs > obslist[i + 1].Header.timeOfFirstObs) && !bShowMsg_SessionTime)
                    {
                        DialogResult dlgrslt_SessionTime = MessageBox.Show(strMsg + "," + Properties.Resources.strToContinue, "", MessageBoxButtons.YesNo);
                        if (DialogResult.Yes == dlgrslt_SessionTime)
                        {
                            bShowMsg_SessionTime = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Version and sample interval come from the first options in the list, and splitting is
        /// always turned off. Each system, frequency and observable flag becomes the OR over all
        /// the files, so a GPS-only file combined with a GPS+BDS file gives GPS and BDS. A null or
        /// empty list, or a null target, leaves rnxOption untouched.
        /// </summary>
        private void CombineRnxOptions(List<RINEXOptionProptery> rnxOptionList, ref RINEXOptionProptery rnxOption)
        {
            if (rnxOptionList == null || rnxOptionList.Count < 1 || rnxOption == null) return;

            rnxOption.RnxVersion = rnxOptionList[0].RnxVersion;
            rnxOption.Sample = rnxOptionList[0].Sample;
            rnxOption.ToSplit = false;

            // Flags are cleared before the OR loop so values already in rnxOption cannot leak into
            // the result.
            rnxOption.SysGPS = false;
            rnxOption.SysGLO = false;
            rnxOption.SysBDS = false;
            rnxOption.SysGAL = false;

            rnxOption.Freq_L1_Used = false;
            rnxOption.Freq_L2_Used = false;
            rnxOption.Freq_L5_Used = false;

            rnxOption.Obs_C = false;
            rnxOption.Obs_L = false;
            rnxOption.Obs_D = false;
            rnxOption.Obs_S = false;

            for (int i = 0; i < rnxOptionList.Count; i++)
            {
                RINEXOptionProptery rnx = rnxOptionList[i];

                if (rnx.SysGPS) { rnxOption.SysGPS = true; }
                if (rnx.SysGLO) { rnxOption.SysGLO = true; }
                if (rnx.SysBDS) { rnxOption.SysBDS = true; }
                if (rnx.SysGAL) { rnxOption.SysGAL = true; }

                if (rnx.Freq_L1_Used) { rnxOption.Freq_L1_Used = true; }
                if (rnx.Freq_L2_Used) { rnxOption.Freq_L2_Used = true; }
                if (rnx.Freq_L5_Used) { rnxOption.Freq_L5_Used = true; }

                if (rnx.Obs_C) { rnxOption.Obs_C = true; }
                if (rnx.Obs_L) { rnxOption.Obs_L = true; }
                if (rnx.Obs_D) { rnxOption.Obs_D = true; }
                if (rnx.Obs_S) { rnxOption.Obs_S = true; }
            }
        }

        /// <summary>
        /// Finds the options for each file in obslist by matching FileName against the form's
        /// ObsList and taking RnxOptionList at that index, so the result follows obslist order. A
        /// file with no match adds nothing, which leaves the result shorter than obslist. With
        /// duplicate names, the first match wins. ObsList and RnxOptionList must line up index by
        /// index.
        /// </summary>
        private void GenSortedRnxOptionList(List<ObsfileInfo> obslist, ref List<RINEXOptionProptery> rnxOptionList)
        {
            if (obslist == null || obslist.Count < 1) return;

            if (rnxOptionList == null)
                rnxOptionList = new List<RINEXOptionProptery>();
            // Cleared so that calling it again does not append to earlier results.
            rnxOptionList.Clear();
            for (int i = 0; i < obslist.Count; i++)
            {
                for (int j = 0; j < ObsList.Count; j++)
                {
                    if (obslist[i].FileName == ObsList[j].FileName)
                    {
                        rnxOptionList.Add(RnxOptionList[j]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Creates any null ref argument and returns false for fewer than two files or when the
        /// user declines a mismatch. On success dstObsfile holds the merged header and ephemerides,
        /// epochdatas the epochs of all files in time order, and rnxOption the merged options.
        /// </summary>
        private bool CombineObsFiles(List<ObsfileInfo> obslist, ref ObsfileInfo dstObsfile, ref List<EpochObserv> epochdatas,
            ref RINEXOptionProptery rnxOption)
        {
            if (obslist == null || obslist.Count < 2)
                return false;

            if (dstObsfile == null)
                dstObsfile = new ObsfileInfo();

            if (epochdatas == null)
                epochdatas = new List<EpochObserv>();

            if (rnxOption == null)
                rnxOption = new RINEXOptionProptery();

            List<RINEXOptionProptery> sortedRnxOptionList = new List<RINEXOptionProptery>();

            // Sorts the caller's list in place. This must come first: the adjacent-gap check and
            // the choice of header both rely on time order.
            obslist.Sort(new Comparison<ObsfileInfo>(ObsfileInfo.SortCompareObsFile));//文件按观测时间先后顺序排序

            if (!CheckObsFileToCombine(obslist)) return false;

            GenSortedRnxOptionList(obslist, ref sortedRnxOptionList);

            CombineRnxOptions(sortedRnxOptionList, ref rnxOption);//合并所有文件转换设置

            //以下生成合并后的dstObsFile

            string origOsbFileName = "";
            string fileExtention = "";
            string markerName = "";

            dstObsfile.AntID = SettingsForm.ProjectSetting.AntID;

            // The earliest file supplies the header, navigation header, antenna and path of the
            // merged file.
            dstObsfile.Header = GeneralClone.Clone<RinexHeader>(obslist[0].Header);//以排序之后的第一个文件头作为Rinex文件头
            // The epoch info list is emptied here and rebuilt below from every input file in
            // order.
            dstObsfile.Header.listinfo.Clear();//清空历元信息list,后面会根据合并文件覆盖生成新列表
            dstObsfile.nheader = GeneralClone.Clone<NFileHeader>(obslist[0].nheader);
            dstObsfile.antenna = GeneralClone.Clone<Antenna>(obslist[0].antenna);
            dstObsfile.FileFullPath = obslist[0].FileFullPath;//合并后的Dst文件放在原始坐标文件（U盘内）下面！
            dstObsfile.FileName = obslist[0].FileName;
            origOsbFileName = dstObsfile.FileName;

            // Year minus its hundreds gives a two-digit year: 2021 gives 2021 - 2000 = 21, so
            // ".21o"; 2005 gives ".05o".
            fileExtention = string.Format(".{0:D2}o", (dstObsfile.Header.timeOfFirstObs.Year - (dstObsfile.Header.timeOfFirstObs.Year / 100) * 100));
            string origFilename = Path.GetFileNameWithoutExtension(origOsbFileName);
            markerName = dstObsfile.Header.markerName;

            DateTime startDate = new DateTime(dstObsfile.Header.timeOfFirstObs.Year, 1, 1, 0, 0, 0);
            // Whole days since 1 January, plus 1: a first observation on 1 February gives 31 whole
            // days, so day 32.
            int doy = (int)((dstObsfile.Header.timeOfFirstObs - startDate).TotalSeconds / 86400) + 1;
            markerName += string.Format("{0:D3}", doy);
            markerName += "(combined)";
            markerName += fileExtention;
            // The merged name is marker + three-digit day + "(combined)" + extension; marker
            // "ABCD" on day 32 of 2021 gives "ABCD032(combined).21o".
            dstObsfile.FileName = markerName;

            for (int ix = 0; ix < obslist.Count; ix++)
            {
                List<EpochObserv> data = null;
                // Each file's binary data is read in sorted order, so appending keeps the epochs
                // in time order.
                obslist[ix].ReadBinFile(out data);
                epochdatas.AddRange(data);

                //dstObsfile.Header.listinfo不属于Header,因此,这里要单独增加
                dstObsfile.Header.listinfo.AddRange(obslist[ix].Header.listinfo);

                // GPS, GLONASS and BDS ephemerides are added one at a time through dstObsfile's
                // own insert methods rather than copied as whole lists.
                foreach (NavData navdata in obslist[ix].broadcastEphemeris)
                {
                    dstObsfile.PutNavData(navdata);
                }
                foreach (GLONav gloEph in obslist[ix].GLOEphemerisLists)
                {
                    dstObsfile.AppendGLOEphemeris(gloEph);
                }
                foreach (CMPNav bdsEph in obslist[ix].BDEphemeris)
                {
                    dstObsfile.PutinBDEphemeris(bdsEph);
                }
            }
            return true;
        }

        /// <summary>
        /// 开始Rinex转换
        /// </summary>
        /// <param name="sourceFilename">原始二进制数据文件名</param>
        /// <param name="header">RinexHeader</param>
        /// <param name="rnxOpt">RINEXOptionProptery</param>
        /// <param name="OutPath">输出路径</param>
        public void StartBuildRinex(string sourceFilename, RinexHeader header, RINEXOptionProptery rnxOpt, string OutPath)
        {
            // Creates the output folder when it is missing, so callers may pass a new path.
            if (!Directory.Exists(OutPath))
            {
                Directory.CreateDirectory(OutPath);
            }

            string filename = Path.GetFileNameWithoutExtension(sourceFilename);
            string ext = "00";

            // Years above 100 give their last two digits ("2021" gives "21"); a year of 100 or
            // less, such as an unset DateTime, keeps "00".
            if (header.timeOfFirstObs.Year > 100)
            {

                ext = header.timeOfFirstObs.Year.ToString("d4").Substring(2, 2);
            }


            // Every output shares the source name without its extension, followed by the two-digit
            // year and a type letter: o for observations, n for GPS, g for GLONASS, c for BDS, l
            // for Galileo and p for mixed navigation. "site.bin" in 2021 becomes "site.21o".
            string dstname = OutPath + "\\" + filename + "." + ext + "o";
            string navdstname = OutPath + "\\" + filename + "." + ext + "n";
            string gnavdstname = OutPath + "\\" + filename + "." + ext + "g";
            string bnavdstname = OutPath + "\\" + filename + "." + ext + "c";
            string lnavdstname = OutPath + "\\" + filename + "." + ext + "l";
            string allnavdstname = OutPath + "\\" + filename + "." + ext + "p";//多系统的电文文件

            Console.WriteLine(dstname);

            // All six possible outputs are deleted, including those of systems not selected, so no
            // earlier result with the same name is left beside the new one.
            if (File.Exists(dstname)) { File.Delete(dstname); }
            if (File.Exists(navdstname)) { File.Delete(navdstname); }
            if (File.Exists(gnavdstname)) { File.Delete(gnavdstname); }
            if (File.Exists(bnavdstname)) { File.Delete(bnavdstname); }
            if (File.Exists(lnavdstname)) { File.Delete(lnavdstname); }
            if (File.Exists(allnavdstname)) { File.Delete(allnavdstname); }

            // Writers left open by a previous run are closed before the fields are given new
            // writers.
            if (fs != null) { fs.Close(); }
            if (fs_gpsnav != null) { fs_gpsnav.Close(); }
            if (fs_glonav != null) { fs_glonav.Close(); }
            if (fs_bdnav != null) { fs_bdnav.Close(); }
            if (fs_galnav != null) { fs_galnav.Close(); }
            if (fs_allnav != null) { fs_allnav.Close(); }

            // Opens the observation file and a navigation file only for each system whose flag is
            // set; false means an existing file is overwritten, not appended to.
            if (rnxOpt.RINEXVer.StartsWith("2") || rnxOpt.RINEXVer.StartsWith("3"))
            {
                fs = new StreamWriter(dstname, false, Encoding.ASCII);
                if (header.RUsedSys_Act[0] == 1)
                    fs_gpsnav = new StreamWriter(navdstname, false, Encoding.ASCII);
                if (header.RUsedSys_Act[1] == 1)
                    fs_glonav = new StreamWriter(gnavdstname, false, Encoding.ASCII);
                if (header.RUsedSys_Act[2] == 1)
                    fs_bdnav = new StreamWriter(bnavdstname, false, Encoding.ASCII);
                if (header.RUsedSys_Act[3] == 1)
                    fs_galnav = new StreamWriter(lnavdstname, false, Encoding.ASCII);
            }

            // RINEX 3 closes and reopens the observation writer just created and adds the mixed
            // navigation writer.
            if (rnxOpt.RINEXVer.StartsWith("3"))
            {
                if (fs != null) { fs.Close(); }
                fs = new StreamWriter(dstname, false, Encoding.ASCII);
                fs_allnav = new StreamWriter(allnavdstname, false, Encoding.ASCII);
            }
        }

        /// <summary>
        /// 结束转换Rinex
        /// </summary>
        public void EndBuildRinex()
        {
            // Each writer is closed only when set and then nulled, so calling this twice, or with
            // nothing open, does nothing more.
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }

            if (fs_gpsnav != null)
            {
                fs_gpsnav.Close();
                fs_gpsnav = null;
            }

            if (fs_glonav != null)
            {
                fs_glonav.Close();
                fs_glonav = null;
            }

            if (fs_bdnav != null)
            {
                fs_bdnav.Close();
                fs_bdnav = null;
            }

            if (fs_galnav != null)
            {
                fs_galnav.Close();
                fs_galnav = null;
            }

            if (fs_allnav != null)
            {
                fs_allnav.Close();
                fs_allnav = null;
            }
        }

        /// <summary>
        /// 所有文件质检
        /// </summary>
        public void QualityCheckingAllFiles()
        {
            // Selects every loaded file by index before running quality checking on all of them.
            SelectedFileIndex.Clear();
            for (int i = 0; i < ObsList.Count; i++)
            {
                SelectedFileIndex.Add(i);
            }

            // With no files loaded, it returns before any thread starts or any result is saved.
            if (SelectedFileIndex.Count == 0)
            {
                return;
            }
            BeginQCThread();

            // Unless demo is set, results go to the database after BeginQCThread returns; the
            // latest grid row is refreshed in both cases.
            if (!demo)
            {
                //从质检结果中提取相关信息到数据库中保存
                SaveQCResultToDatabase();
            }

            obsFileList.UpdateLatestRow();
        }

        /// <summary>
        /// 所有文件转换
        /// </summary>
        public void ConvertAllFiles()
        {
            // Marks every loaded file for conversion; an empty list returns without starting the
            // conversion thread.
            SelectedFileIndex.Clear();
            for (int i = 0; i < ObsList.Count; i++)
            {
                SelectedFileIndex.Add(i);
            }

            if (SelectedFileIndex.Count == 0)
            {
                return;
            }
            BeginRINEXConvertThread();
        }

        /// <summary>
        /// 所选文件转换
        /// </summary>
        public void ConvertSelectedFiles()
        {
            // The conversion runs on whatever GetSelectedObsFiles puts in SelectedFileIndex;
            // unlike ConvertAllFiles there is no empty check here.
            GetSelectedObsFiles();
            BeginRINEXConvertThread();
        }

        /// <summary>
        /// 查看质检报告(在线质检)
        /// </summary>
        public void OpenQCheckReportHtml(bool generate)
        {
            GetSelectedObsFiles();

            for (int ix = 0; ix < SelectedFileIndex.Count; ix++)
            {
                ObsfileInfo obsfile = ObsList[SelectedFileIndex[ix]];
                // Files whose QcResult.errCode is -7 are skipped without any message.
                if (obsfile.QcResult.errCode == -7)
                {
                    continue;
                }
                // QCSettingsList is indexed the same way as ObsList.
                IxbeVex.QCSettingParamCLR qcsettings = QCSettingsList[SelectedFileIndex[ix]];


                if (generate)
                {
                    // The report is regenerated only when generate is true; otherwise the HTML
                    // already on disk is opened.
                    GenerateQCheckReport(obsfile, qcsettings);
                }

                try
                {
                    // Starting a file path opens it with its associated program. The 500 ms pause
                    // spaces out launches when several reports are selected; on failure the path
                    // is shown instead.
                    System.Diagnostics.Process.Start(obsfile.ReportFileHtml);
                    Thread.Sleep(500);
                }
                catch (Exception)
                {
                    // no program to open it (a desktop without a browser): tell where it is
                    MessageBox.Show(obsfile.ReportFileHtml);
                }
            }
        }

        /// <summary>
        /// Explorer.exe exists only on Windows: elsewhere the folder goes to the desktop's folder
        /// opener, or, without one, its path is shown in a message.
        /// </summary>
        private void OpenFolderElsewhere(string folder)
        {
            try
            {
                // On failure the folder path is shown in a message, so the user can still find it.
                System.Diagnostics.Process.Start(folder);
            }
            catch (Exception)
            {
                MessageBox.Show(folder);
            }
        }

        /// <summary>
        /// 查看观测文件目录(在线质检)
        /// </summary>
        public void OpenQCheckProjDirectory()
        {
            GetSelectedObsFiles();

            for (int ix = 0; ix < SelectedFileIndex.Count; ix++)
            {
                ObsfileInfo obsfile = ObsList[SelectedFileIndex[ix]];
                // Files whose report folder does not exist are skipped without any message.
                if (Directory.Exists(Path.GetDirectoryName(obsfile.ReportFileHtml)))
                {
                    try
                    {
                        // An existing report is opened in Explorer with the file selected. A
                        // missing report opens its folder instead. If launching fails, the folder
                        // goes to OpenFolderElsewhere.
                        if (File.Exists(obsfile.ReportFileHtml))
                        {
                            string argument = string.Format("/Select, {0}", obsfile.ReportFileHtml);
                            ProcessStartInfo Info = new ProcessStartInfo("Explorer.exe", argument);
                            Process.Start(Info);
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Path.GetDirectoryName(obsfile.ReportFileHtml));
                        }
                    }
                    catch (Exception)
                    {
                        OpenFolderElsewhere(Path.GetDirectoryName(obsfile.ReportFileHtml));
                    }
                }
            }
        }

        /// <summary>
        /// 查看观测文件目录(在线质检)
        /// </summary>
        public void OpenObsFileDirectory()
        {
            GetSelectedObsFiles();

            for (int ix = 0; ix < SelectedFileIndex.Count; ix++)
            {
                ObsfileInfo obsfile = ObsList[SelectedFileIndex[ix]];
                // Same steps as for the report folder, but on the observation file's own path.
                if (Directory.Exists(Path.GetDirectoryName(obsfile.FileFullPath)))
                {
                    try
                    {
                        if (File.Exists(obsfile.FileFullPath))
                        {
                            string argument = string.Format("/Select, {0}", obsfile.FileFullPath);
                            ProcessStartInfo Info = new ProcessStartInfo("Explorer.exe", argument);
                            Process.Start(Info);
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Path.GetDirectoryName(obsfile.FileFullPath));
                        }
                    }
                    catch (Exception)
                    {
                        OpenFolderElsewhere(Path.GetDirectoryName(obsfile.FileFullPath));
                    }
                }
            }
        }

        /// <summary>
        /// 查看质检报告(自动质检)
        /// </summary>
        public void OpenACheckReportHtml()
        {
            GetSelectedAutoFiles();

            for (int ix = 0; ix < SelectedAutoFileIndex.Count; ix++)
            {
                // autoCheckResultList is indexed by the positions held in SelectedAutoFileIndex.
                SqlFirmwareResult acResult = autoCheckResultList[SelectedAutoFileIndex[ix]];
                // The HTML report is written again from the result and project settings each time,
                // before it is opened.
                TotalTestReport.WriteHtmlACReportFile(acResult, SettingsForm.ProjectSetting);
                try
                {
                    System.Diagnostics.Process.Start(acResult.reportFileHtml);
                    // The first launch waits 500 ms and later ones 100 ms. Launch failures are
                    // swallowed with no message, unlike the on-line report viewer.
                    if (ix == 0)
                    {
                        Thread.Sleep(500);
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    ex.GetType();
                }
            }
        }
        /// <summary>
        /// 查看质检报告(QA)
        /// </summary>
        public void OpenQACheckReportHtml(int fileType)
        {
            string qaHtml = "";

            // Type 1 pairs each selected automatic result with the loaded file whose FileName
            // equals hcnfile. Type 0 only refreshes the file selection, and any other value does
            // nothing.
            if (fileType == 1)
            {
                GetSelectedAutoFiles();

                for (int ia = 0; ia < SelectedAutoFileIndex.Count; ia++)
                {
                    SqlFirmwareResult acResult = autoCheckResultList[SelectedAutoFileIndex[ia]];

                    for (int io = 0; io < ObsList.Count; io++)
                    {
                        ObsfileInfo obsfile = ObsList[io];

                        if (obsfile.FileName == acResult.hcnfile)
                        {
                            // When the on-line check ended with errCode -7 and left no report, the
                            // error is shown and this result is given up.
                            if (obsfile.QcResult.errCode == -7 && !File.Exists(obsfile.ReportFileHtml))
                            {
                                MessageBox.Show(obsfile.QcResult.ErrorMsg + ":" + obsfile.FileName);
                                break;
                            }

                            // The QA report path is the automatic report path with its dotac +
                            // dothtml ending replaced by dotqa + dothtml.
                            qaHtml = acResult.reportFileHtml.Replace(dotac + dothtml, dotqa + dothtml);

                            // Both source reports are passed by path with dothtml removed,
                            // together with the full QA output path.
                            GenerateQACheckReport(obsfile.ReportFileHtml.Replace(dothtml, ""), acResult.reportFileHtml.Replace(dothtml, ""), qaHtml);

                            try
                            {
                                System.Diagnostics.Process.Start(qaHtml);

                                if (ia == 0)
                                {
                                    Thread.Sleep(500);
                                }
                                else
                                {
                                    Thread.Sleep(100);
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.GetType();
                            }
                            // Stops at the first matching file, so each automatic result gives at
                            // most one QA report.
                            break;
                        }
                    }
                }
            }
            else if (fileType == 0)
            {
                GetSelectedObsFiles();
            }
        }

        /// <summary>
        /// 查看质检报告目录(自动质检)
        /// </summary>
        public void OpenACheckProjDirectory()
        {
            GetSelectedAutoFiles();

            for (int ix = 0; ix < SelectedAutoFileIndex.Count; ix++)
            {
                SqlFirmwareResult acResult = autoCheckResultList[SelectedAutoFileIndex[ix]];

                // Opens the automatic report in its folder, or the folder alone when the report is
                // missing. Missing folders are skipped, and launch failures are ignored with no
                // fallback.
                if (Directory.Exists(Path.GetDirectoryName(acResult.reportFileHtml)))
                {
                    try
                    {
                        if (File.Exists(acResult.reportFileHtml))
                        {
                            string argument = string.Format("/Select, {0}", acResult.reportFileHtml);
                            ProcessStartInfo Info = new ProcessStartInfo("Explorer.exe", argument);
                            Process.Start(Info);
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Path.GetDirectoryName(acResult.reportFileHtml));
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.GetType();
                    }
                }
            }
        }

        /// <summary>
        /// 查看观测文件目录(自动质检)
        /// </summary>
        public void OpenACheckFileDirectory()
        {
            GetSelectedAutoFiles();

            for (int ix = 0; ix < SelectedAutoFileIndex.Count; ix++)
            {
                SqlFirmwareResult acResult = autoCheckResultList[SelectedAutoFileIndex[ix]];

                // Same steps as for the report folder, but on the result's observation file path.
                if (Directory.Exists(Path.GetDirectoryName(acResult.filePath)))
                {
                    try
                    {
                        if (File.Exists(acResult.filePath))
                        {
                            string argument = string.Format("/Select, {0}", acResult.filePath);
                            ProcessStartInfo Info = new ProcessStartInfo("Explorer.exe", argument);
                            Process.Start(Info);
                        }
                        else
                        {
                            System.Diagnostics.Process.Start(Path.GetDirectoryName(acResult.filePath));
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.GetType();
                    }
                }
            }
        }
    }
}
