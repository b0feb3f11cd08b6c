/*
 * Runs one raw observation file through either RINEX conversion or quality checking, and collects
 * error and info codes for the caller. ProcessDataFile reuses the epochs already held in
 * obsfileinfo when they belong to the same full path. Otherwise it scans the header and reads the
 * file, stopping with an error code at the first failure. It then picks an output folder and
 * builds every report and temporary file name from that folder and the file's base name. Before
 * handing the data to a MainForm instance for the selected mode, it refines the header position
 * with SinglePointPosition and gathers SNR records.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using GNSSBase.BaseCls;
using GNSSBase.Position;
using GNSSBase.Sate;
using IxbeVex;

namespace BriveLio
{
    class DataProcessor //数据处理基类
    {
        private RINEXOptionProptery rnxopt = new RINEXOptionProptery();//RINEX转换参数
        private QCSettingParamCLR qcset = new QCSettingParamCLR();     //质量分析参数
        /// <summary>
        /// Holds the last file read, so a second call for the same path skips reading it again; it
        /// is replaced when a different file comes in.
        /// </summary>
        private ObsfileInfo obsfileinfo = new ObsfileInfo();
        /// <summary>
        /// Both message lists are cleared at the start of every ProcessDataFile call, so they only
        /// describe the latest file.
        /// </summary>
        private List<string> errmsgs = new List<string>();    //错误信息
        private List<string> infomsgs = new List<string>();    //警告信息
        
        public DataProcessor()
        {
        }

        public RINEXOptionProptery RnxOpt
        {
            get { return rnxopt; }
            set { rnxopt = value; }
        }

        public QCSettingParamCLR QcSet
        {
            get { return qcset; }
            set { qcset = value; }
        }

        public List<string> ErrMsgs
        {
            get { return errmsgs; }
        }

        public List<string> InfoMsgs
        {
            get { return infomsgs; }
        }

        /// <summary>
        /// Returns false when the file is missing, the header or read step fails, the folder can't
        /// be created, or conversion or QC throws; otherwise true, including when workmode matches
        /// neither mode.
        /// </summary>
        public bool ProcessDataFile(int workmode, string rawfile, string outpath)
        {
            bool endfile = false;
            MainForm form = new MainForm();
            form.obsfilesImported.Add(rawfile);
            string outfilePth = "";

            // Starts as the cached list; if the file is read again below, ReadBinFile's out
            // parameter replaces it.
            List<EpochObserv> epochs = obsfileinfo.epochdatas;
            List<SatAzel> snrs = new List<SatAzel>();

            errmsgs.Clear();
            infomsgs.Clear();

            //准备工作：检查原始数据文件是否存在，如果不存在则返回
            //如果存在，则读取数据文件的文件头和内容。
            if (epochs == null || epochs.Count == 0 || obsfileinfo.FileFullPath != Path.GetFullPath(rawfile))
            {
                // Reached only when nothing is cached or the cached data came from a different
                // full path.
                if (!File.Exists(rawfile))
                {
                    errmsgs.Add(CommandLineError.ERROR_FILENAME);
                    return false;
                }
                // each file gets its own header
                obsfileinfo = new ObsfileInfo();
                obsfileinfo.FileName = rawfile;
                endfile = obsfileinfo.ScanFileHeader();
                if (!endfile)
                {
                    errmsgs.Add(CommandLineError.ERROR_FILEHEADERROR);
                    return false;
                }
                // Runs only after a successful header scan, because the header is needed to read
                // the body.
                endfile = obsfileinfo.ReadBinFile(out epochs);
                if (!endfile)
                {
                    errmsgs.Add(CommandLineError.ERROR_FILEREADFAILED);
                    return false;
                }
            }
            //数据文件有效，进行后续工作
            string filename = Path.GetFileNameWithoutExtension(obsfileinfo.FileName);

            //处理结果输出路径：如果用户有输入，则使用；
            //若用户未输入，则原始文件所在路径创建Rinex路径
            if (outpath != "")
            {
                outfilePth = outpath;
            }
            else
            {
                // With no outpath, "dir\a.bin" in workmode 0 gives "dir\Rinex"; any other mode
                // writes next to the raw file.
                outfilePth = Path.GetDirectoryName(Path.GetFullPath(rawfile));
                if (workmode == 0)
                {
                    outfilePth += "\\Rinex";
                }
            }
            try
            {
                if (!Directory.Exists(outfilePth))
                {
                    Directory.CreateDirectory(outfilePth);
                }
            }
            catch (Exception)
            {
                // Any exception from the existence check or creation is reported as a directory
                // error.
                errmsgs.Add(CommandLineError.ERROR_CREATEDIR);
                return false;
            }
            // The trailing separator lets each name below append directly. For base name "site",
            // the QC result goes to ReportPath + "site" + dotqc, and the HTML report adds dothtml.
            obsfileinfo.ReportPath = outfilePth + Path.DirectorySeparatorChar;
            obsfileinfo.ReportFileHtml = obsfileinfo.ReportPath + filename + MainForm.dotqc + MainForm.dothtml;
            obsfileinfo.QcResultTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotqc;
            obsfileinfo.QcSettingTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotqs;
            obsfileinfo.ObsEpochsTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotepok;
            obsfileinfo.ObsPhaseTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotphs;
            obsfileinfo.ObsSNRSkyTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotsnrsky;
            obsfileinfo.ObsMPSkyTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotmpsky;
            obsfileinfo.ObsSatNumTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotsatnum;
            obsfileinfo.ObsMPTmpFile = obsfileinfo.ReportPath + filename + MainForm.dotmp;

            //计算近似坐标和PDOP，同时计算信噪比
            SinglePointPosition(epochs);

            // Fills snrs by reference, after SinglePointPosition may have updated the header
            // position.
            form.getSatSNRList(obsfileinfo, qcset, epochs, ref snrs);
            obsfileinfo.ListSatSNRAzel = snrs;
            obsfileinfo.ReduceAntHeight();
            try
            {
                // An exception from either branch returns false without adding any message to
                // errmsgs.
                if (workmode == (int)FileWorkMode.CONVERT)
                {
                    form.ConvertOnefileRinex(obsfileinfo, epochs.ToArray(), rnxopt, outfilePth);
                    infomsgs.Add(CommandLineInfo.INFO_CONVERTION_DONE);
                }
                else if (workmode == (int)FileWorkMode.QCHECK)
                {
                    // the interval of the file, as the window's import sets it
                    if (obsfileinfo.Header.dataInterval > 0.0)
                    {
                        // Only a positive header interval overrides the setting, and the change
                        // stays in qcset for later calls.
                        qcset.interval = obsfileinfo.Header.dataInterval;
                    }
                    form.QualityCheckOnefileCLR(obsfileinfo, qcset, epochs.ToArray());
                    form.SerializeQcResultDataOneFile(obsfileinfo, qcset);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets flags for GPS, GLONASS and BeiDou in slots 0 to 2, leaving slot 3 at zero. It
        /// clears and reloads each constellation's ephemeris store from the file, then tries to fix
        /// a position from sampled epochs.
        /// </summary>
        private void SinglePointPosition(List<EpochObserv> epochs)
        {
            int[] sat = new int[4] { 0, 0, 0, 0 };
            if (rnxopt.SysGPS)
            {
                sat[0] = 1;
            }
            if (rnxopt.SysGLO)
            {
                sat[1] = 1;
            }
            if (rnxopt.SysBDS)
            {
                sat[2] = 1;
            }
            Satellite.ClearEphData();
            for (int i = 0; i < obsfileinfo.broadcastEphemeris.Count; i++)
            {
                Satellite.PutinBroadcastEphemeris(obsfileinfo.broadcastEphemeris[i]);
            }
            GloSatellite.ClearEphData();
            for (int i = 0; i < obsfileinfo.GLOEphemerisLists.Count; i++)
            {
                GloSatellite.AppendEphemeris(obsfileinfo.GLOEphemerisLists[i]);
            }
            CmpSatellite.ClearEphData();
            for (int i = 0; i < obsfileinfo.BDEphemeris.Count; i++)
            {
                CmpSatellite.PutinBroadcastEphemeris(obsfileinfo.BDEphemeris[i]);
            }
            SpatialPosition approxpos = new SpatialPosition(obsfileinfo.Header.approxPosX, obsfileinfo.Header.approxPosY, obsfileinfo.Header.approxPosZ);
            double dx = 0, dy = 0, dz = 0;
            EpochObserv[] epo = epochs.ToArray();
            // Samples about twenty epochs. For example, 1000 epochs give step 50 and try indices
            // 0, 50 up to 950, while 15 epochs give step 1 and try each one.
            int step = epo.Length > 20 ? epo.Length / 20 : 1;
            SinglePosResult result;
            SpatialPosition sp;
            for (int i = 0; i < epo.Length; i += step)
            {
                if (SinglePos.GetSinglePos(epo[i], sat, 0, out result))
                {
                    // Converts the geodetic b, l, h solution to Cartesian coordinates so it can be
                    // compared with the header's X, Y and Z.
                    sp = new GeoPosition(result.b, result.l, result.h).ConvertToSpatialPosition();
                    dx = sp.x - approxpos.x;
                    dy = sp.y - approxpos.y;
                    dz = sp.z - approxpos.z;
                    approxpos.x = sp.x;
                    approxpos.y = sp.y;
                    approxpos.z = sp.z;
                    // Only the first epoch that solves is used.
                    break;
                }
            }
            // If no epoch solves, dx, dy and dz stay zero and the header is kept. A solution
            // within 100 of the header position also leaves it unchanged.
            if (Math.Sqrt(dx * dx + dy * dy + dz * dz) > 100)
            {
                obsfileinfo.Header.approxPosX = approxpos.x;
                obsfileinfo.Header.approxPosY = approxpos.y;
                obsfileinfo.Header.approxPosZ = approxpos.z;
            }
        }
    }
}
