using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using WeifenLuo.WinFormsUI.Docking;

using System.Collections.Generic;
using Receiver = ManagerUtility.Receiver;
using ReceiverManager = ManagerUtility.ReceiverManager;

namespace BriveLio
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public partial class MainForm : Form
	{

        #region Windows Message

        public const int WM_DEVICE_CHANGE = 0x0219;  //该消息用来表示硬件设备的状态发生了变化
        public const int DBT_DEVICEARRIVAL = 32768;   //设置已被添加或已成为可用状态，并可访问该设备
        public const int DBT_DEVICE_REMOVE_COMPLETE = 32772;//设备已被删除并不再可用                
        public const uint DBT_DEVTYP_PORT = 0x00000003;//端口设备，可以是串口、并口等

        public const int WM_COPYDATA = 0x004A; //该消息用于在进程间传递数据
        public const int WM_USER = 0x0400;  //用于用户自定义消息
        public const int WM_CLOSE = 0x0010;  //关闭某个窗体的window消息
        public const int WM_PAINT = 0x000F;
        public const int WM_UPDATE_ANTENNA_INFORMATION = WM_USER + 1000; //用于更新天线方向信息消息

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage
            (
                int hWnd,  //目标窗体,如果是HWND_BROADCAST,则传送给所有窗体;
                int Msg,   //WM_COPYDATA
                int wParam,//第一个参数,不同消息会有不同的意义
                ref COPYDATASTRUCT lParam//第二个参数,不同消息会有不同的意义
            );
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// The window of the separate AntennaManager program, found by its title; 0 where the
        /// system has no user32 (Linux), where that program cannot run either.
        /// </summary>
        private static int FindAntennaManagerWindow()
        {
            try
            {
                return FindWindow(null, "AntennaManager");
            }
            catch (DllNotFoundException)
            {
                return 0;
            }
            catch (EntryPointNotFoundException)
            {
                return 0;
            }
        }

        #endregion

        NavLeft navleft;
        ObsListForm obsFileList;
        AutoCheckListForm autoCheckFileList;
        Property property;

        SatNumChart satNumChart;
        SkyPlotChart skyPlotChartSNR;
        SkyPlotChart skyPlotChartMP;
        ObsPhaseChart obsPhaseChart;

        QCResultTable qcresulttable;
        QCResultTable qcautoresulttable;
        QCResultTable autoresultTable;

        ReceiverListForm receiverListForm;

        public event ProcessingStepEvent processStepEvent;

        public event CloseProcessDlgEvent closeProcessDlgEvent;

        public event ObsFilesLoadedEvent obsfileLoadedEvent;

        private bool demo = true;

        //已经导入的观测文件的路径列表
        public List<ObsfileInfo> ObsList = new List<ObsfileInfo>();
        //存放已经导入的观测文件的路径，去掉重复的
        public List<string> obsfilesImported = new List<string>();
        //已经导入的自动化检测数据列表
        List<SqlFirmwareResult> autoCheckResultList = new List<SqlFirmwareResult>();
        //已经导入的观测文件相关属性列表
        public List<ObsFileProperty> ObsPropertyList = new List<ObsFileProperty>();

        //观测文件对应的质量检核设置列表
        public List<IxbeVex.QCSettingParamCLR> QCSettingsList = new List<IxbeVex.QCSettingParamCLR>();

        //观测文件对应的RINEX转换设置列表
        public List<RINEXOptionProptery> RnxOptionList = new List<RINEXOptionProptery>();

        //选中的观测文件下标
        public List<int> SelectedFileIndex = new List<int>();
        //选中的自动化检测文件的下标
        public List<int> SelectedAutoFileIndex = new List<int>();
        //数据库处理类
        SqlQCResult sqlqcresult = new SqlQCResult();

        private SerialPortsManager serialPortManager = new SerialPortsManager();

        public StreamWriter fs;
        public StreamWriter fs_gpsnav;
        public StreamWriter fs_glonav;
        public StreamWriter fs_bdnav;
        public StreamWriter fs_galnav;
        public StreamWriter fs_allnav;

        private int istop;
        private void InitiPanels()
        {
            navleft.SetProperty(property);
        }

		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

            InitProjectSettings();
            InitiDataBaseRuntime();
            InitiHashTables();
            AutoCheckDecode.InitiHashtable();
		}

        public void UpdateAntennaManagerMenu()
        {
            ribbonButtonAntennaManager.Enabled = false;
            if (ObsList.Count == 0)
                ribbonButtonAntennaManager.Enabled = true;
        }

        public SerialPortsManager SerialPortManager
        {
            get
            {
                return this.serialPortManager;
            }
        }
      
        /// <summary>
        /// 初始化哈希表
        /// </summary>
        private void InitiHashTables()
        {
            System.Resources.ResourceManager res = new System.Resources.ResourceManager("BriveLio.Properties.Resources", typeof(BriveLio.Properties.Resources).Assembly);
            hashQueryTableCols.Clear();
            hashQueryTableCols.Add(SqlTableQCheck.col0, res.GetString("strQcColId"));
            hashQueryTableCols.Add(SqlTableQCheck.col1, res.GetString("strQcColObsFile"));
            hashQueryTableCols.Add(SqlTableQCheck.col17, res.GetString("strQcColSN"));
            hashQueryTableCols.Add(SqlTableQCheck.col2, res.GetString("strQcColStation"));
            hashQueryTableCols.Add(SqlTableQCheck.col3, res.GetString("strQcColStartTime"));
            hashQueryTableCols.Add(SqlTableQCheck.col4, res.GetString("strQcColEndTime"));
            hashQueryTableCols.Add(SqlTableQCheck.col5, res.GetString("strQcColDurDays"));
            hashQueryTableCols.Add(SqlTableQCheck.col6, res.GetString("strQcColDur"));
            hashQueryTableCols.Add(SqlTableQCheck.col7, res.GetString("strQcColDataUseRatio"));
            hashQueryTableCols.Add(SqlTableQCheck.col8, res.GetString("strQcColMeanRMSMp1"));
            hashQueryTableCols.Add(SqlTableQCheck.col9, res.GetString("strQcColMeanRMSMp2"));
            hashQueryTableCols.Add(SqlTableQCheck.col20, res.GetString("strQcColMeanRMSMp5"));
            hashQueryTableCols.Add(SqlTableQCheck.col10, res.GetString("strQcColSlipRatio"));
            hashQueryTableCols.Add(SqlTableQCheck.col11, res.GetString("strQcColSNR1_0"));
            hashQueryTableCols.Add(SqlTableQCheck.col12, res.GetString("strQcColSNR1_1"));
            hashQueryTableCols.Add(SqlTableQCheck.col13, res.GetString("strQcColSNR2_0"));
            hashQueryTableCols.Add(SqlTableQCheck.col14, res.GetString("strQcColSNR2_1"));
            hashQueryTableCols.Add(SqlTableQCheck.col15, res.GetString("strQcColSNR5_0"));
            hashQueryTableCols.Add(SqlTableQCheck.col16, res.GetString("strQcColSNR5_1"));
            hashQueryTableCols.Add(SqlTableQCheck.col18, res.GetString("strQcColReportHtml"));
            hashQueryTableCols.Add(SqlTableQCheck.col19, res.GetString("strQcColReportDoc"));

            hashQueryTableCols.Add(SqlTableAutoCheck.col0, res.GetString("strAcColId"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col1, res.GetString("strAcColFileName"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col2, res.GetString("strAcColFilePath"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col30, res.GetString("strAcColTotalResult"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col3, res.GetString("strAcColRecInfoReadOK"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col4, res.GetString("strAcColRecType"));// "OEM类型");
            hashQueryTableCols.Add(SqlTableAutoCheck.col6, res.GetString("strAcColRecPN"));//"OEM板件号");
            hashQueryTableCols.Add(SqlTableAutoCheck.col7, res.GetString("strAcColFirmwareVersion"));//"固件版本");
            hashQueryTableCols.Add(SqlTableAutoCheck.col8, res.GetString("strAcColProdDate"));//"生产日期");
            hashQueryTableCols.Add(SqlTableAutoCheck.col9, res.GetString("strAcColFirmDate"));//"固件日期");
            hashQueryTableCols.Add(SqlTableAutoCheck.col10, res.GetString("strAcColExpireDate"));//"固件截止日期");

            hashQueryTableCols.Add(SqlTableAutoCheck.col11, res.GetString("strAcColBeginCheckingTime"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col12, res.GetString("strAcColEndCheckingTime"));
            hashQueryTableCols.Add(SqlTableAutoCheck.col13, res.GetString("strAcColRadioType"));//"电台类型");
            hashQueryTableCols.Add(SqlTableAutoCheck.col14, res.GetString("strAcColOEMType"));//"主板号");
            hashQueryTableCols.Add(SqlTableAutoCheck.col15, res.GetString("strAcColGPRSModuleType"));//"ＧＰＲＳ模块类型");
            hashQueryTableCols.Add(SqlTableAutoCheck.col16, res.GetString("strAcColBluetoothType"));//"蓝牙型号");
            hashQueryTableCols.Add(SqlTableAutoCheck.col17, res.GetString("strAcColRAM"));//"闪存大小");
            hashQueryTableCols.Add(SqlTableAutoCheck.col18, res.GetString("strAcColBluetoothInitialize"));//"蓝牙初始化");
            hashQueryTableCols.Add(SqlTableAutoCheck.col19, res.GetString("strAcColBluetoothConnectTestOK"));//"蓝牙指令连续测试");
            hashQueryTableCols.Add(SqlTableAutoCheck.col20, res.GetString("strAcColBluetoothConnectSuccRate"));//"蓝牙连续测试成功率");
            hashQueryTableCols.Add(SqlTableAutoCheck.col21, res.GetString("strAcColBluetoothNumber"));//"蓝牙测试次数");
            hashQueryTableCols.Add(SqlTableAutoCheck.col22, res.GetString("strAcColSearchGNSSTime"));//"搜索卫星所用时间");
            hashQueryTableCols.Add(SqlTableAutoCheck.col23, res.GetString("strAcColAccSensorOK"));//"加速度传感器检测OK");
            hashQueryTableCols.Add(SqlTableAutoCheck.col24, res.GetString("strAcColNetRadioOK"));//"网络电台检测OK");
            hashQueryTableCols.Add(SqlTableAutoCheck.col25, res.GetString("strAcColRadioResultOK"));//"电台通道检测结果OK");
            hashQueryTableCols.Add(SqlTableAutoCheck.col26, res.GetString("strAcColSwitchToNetOK"));//"转网络模式正常");
            hashQueryTableCols.Add(SqlTableAutoCheck.col27, res.GetString("strAcColCORSResultOK"));//"网络教室检测结果OK");
            hashQueryTableCols.Add(SqlTableAutoCheck.col28, res.GetString("strAcColSaveStaticFileOK"));//"静态文件保存OK");
            hashQueryTableCols.Add(SqlTableAutoCheck.col29, res.GetString("strAcColHcnFileName"));//"HCN文件名称");
            hashQueryTableCols.Add(SqlTableAutoCheck.col31, res.GetString("strAcColReportHtml"));//"网页报告");
            hashQueryTableCols.Add(SqlTableAutoCheck.col32, res.GetString("strAcColReportDoc"));//"文本报告");
            hashQueryTableCols.Add(SqlTableAutoCheck.col33, res.GetString("strOEMN0"));//OEM板序列号
            hashQueryTableCols.Add(SqlTableAutoCheck.col34, res.GetString("strGPRSIMEI"));//GPRS模块 IMEI
        }


        /// <summary>
        /// 程序开始的时候，初始化数据库，
        /// 主要用于demo,为了便于测试目的
        /// </summary>
        private void InitiDataBase()
        {
            if (!demo)
            {
                StreamReader sr = new StreamReader("db.conf");
                string source;
                string database;
                string userID;
                string userPwd;
                source = "db-server.example";
                database = "BriveLio";
                userID = "sa";
                userPwd = "<password>";
                while (!sr.EndOfStream)
                {
                    source = sr.ReadLine();
                    database = sr.ReadLine();
                    userID = sr.ReadLine();
                    userPwd = sr.ReadLine();
                }
                sr.Close();

                sqlqcresult.SetConnectString(source, database, userID, userPwd);
                try
                {
                    sqlqcresult.CreateTable(false, SqlTableType.QCRESULT_TABLE);
                    sqlqcresult.CreateTable(false, SqlTableType.AUTOCHECK_TABLE);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 根据读取的设置参数来设置数据库访问
        /// </summary>
        public bool InitiDataBaseRuntime()
        {
            string dataSource;
            string dataBaseName;
            string userID;
            string userPwd;

            demo = !SettingsForm.ProjectSetting.UseDataBase;
            
            dataSource= SettingsForm.ProjectSetting.DataSource;
            dataBaseName= SettingsForm.ProjectSetting.DataBaseName;
            userID = SettingsForm.ProjectSetting.User;
            userPwd = SettingsForm.ProjectSetting.PassWord;
            
            sqlqcresult.SetConnectString(dataSource, dataBaseName, userID, userPwd);

            if (!demo)
            {
                if (!sqlqcresult.CreateConnectString())
                    return false;

                try
                {                    
                    sqlqcresult.CreateTable(false, SqlTableType.QCRESULT_TABLE);
                    sqlqcresult.CreateTable(false, SqlTableType.AUTOCHECK_TABLE);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 项目设置的初始化
        /// </summary>
        private void InitProjectSettings()
        {
            ProjectSettingsProperty projectProperty = new ProjectSettingsProperty();
            ReceiverSettingProperty receiverProperty = new ReceiverSettingProperty();
            projectProperty.Read(prjectSettingFileName);
            projectProperty.Save(prjectSettingFileName);
            QcSerialize.DeSerializeReceiverSettings(recvSetFileName, ref receiverProperty);
            SettingsForm.ProjectSetting = projectProperty;
            SettingsForm.RecSetting = receiverProperty;

            SettingsManager.QcPropertyToCLR();

            SettingsForm.QcSettingClr = SettingsManager.QcSetClr;
            SettingsForm.RnxOptionProperty = SettingsManager.RnxOptionProperty;

        }

        /// <summary>
        /// 关闭前保存设置到XML文件
        /// </summary>
        private void SaveSettings()
        {
            //接收机保存到ReceiverInfo.xml
            //基站保存到StationInfo.xml
            //QC Setting保存到QCSetting.xml

            SettingsManager.QcSetClr =
                SettingsForm.QcSettingClr;
            SettingsManager.QcCLRToProperty();

            SettingsManager.RnxOptionProperty =
                SettingsForm.RnxOptionProperty;

            ReceiverManager.Serialize(localAppDataPath + "\\ReceiverInfo" + ".xml");

            StationManager.Serialize(localAppDataPath + "\\StationInfo" + ".xml");

            SettingsManager.SerializeQcSettings(localAppDataPath + "\\QcSetting" + ".xml");
            SettingsManager.SerializeRinexOptions(localAppDataPath + "\\RinexOption" + ".xml");
        }

        /// <summary>
        /// Description
        /// To handle the event generated by treeview of navigation menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SelectedTreeNodeHandler(System.Object sender, TreeNodeSelectedEventArgs e)
        {
            if (e.obsTreeTag == null || e.obsTreeTag.obsFileProperty == null)
                return;

            if (obsPhaseChart != null && !obsPhaseChart.IsDisposed)
            {
                btnObsPhase_Click(this, new EventArgs());
            }
            if (skyPlotChartSNR != null && !skyPlotChartSNR.IsDisposed)
            {
                btnSnrSky_Click(this, new EventArgs());
            }
            if (skyPlotChartMP != null && !skyPlotChartMP.IsDisposed)
            {
                btnMpSky_Click(this, new EventArgs());
            }
            if (satNumChart != null && !satNumChart.IsDisposed)
            {
                btnSatNum_Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Description
        /// To handle the event that the row in obsfile datagridview is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SelectedObsfileListRowHandler(System.Object sender, SelectedRowEventArgs e)
        {
            if (obsPhaseChart != null && !obsPhaseChart.IsDisposed)
            {
                btnObsPhase_Click(this, new EventArgs());
            }
            if (skyPlotChartSNR != null && !skyPlotChartSNR.IsDisposed)
            {
                btnSnrSky_Click(this, new EventArgs());
            }
            if (skyPlotChartMP != null && !skyPlotChartMP.IsDisposed)
            {
                btnMpSky_Click(this, new EventArgs());
            }
            if (satNumChart != null && !satNumChart.IsDisposed)
            {
                btnSatNum_Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Register events and sth about the data transfer
        /// </summary>
        private void RegisterEvents()
        {
            //Tree node selected event.
            navleft.OnSelectedTreeNode += new SelectedTreeNode(obsFileList.SelectedTreeNodeHandler);
            navleft.OnSelectedTreeNode += new SelectedTreeNode(autoCheckFileList.SelectedTreeNodeHandler);
            navleft.OnSelectedTreeNode += new SelectedTreeNode(SelectedTreeNodeHandler);

            // Datagrid row select event.
            obsFileList.OnSelectedRow += new SelectedRow(SelectedObsfileListRowHandler);
            obsFileList.OnSelectedRow += new SelectedRow(navleft.SelectedObsListRowHandler);


            //to handle the event of editing the file property in the datagrid of obslist form 
            obsFileList.OnObsFileEdited += new ObsFileEdited(property.RefreshAfterObsFileEdited);
            //refresh obslistformat when properties are edited
            property.OnObsFilePropertyEdited += new ObsFilePropertyEdited(obsFileList.RefreshAfterObsFilePropertyEdited);

            //refresh obslist after adding items
            obsfileLoadedEvent += new ObsFilesLoadedEvent(navleft.ObsfilesLoadedHandler);


        }

        /// <summary>
        /// 导入观测文件，计算质检则结果，创建临时文件
        /// </summary>
        /// <param name="obsfiles"></param>
        private void LoadObsFiles(string[] obsfiles)
        {
            //To ccreate folders as the path of year, eg. C:/data/2011/
            bool bHasSameFileName = false;
            string fileTitle = "";
            DateTime firstTime = new DateTime();
            for (int i = 0; i < obsfiles.Length; i++)
            {
                string obsfullpath = obsfiles[i];
                ObsFileProperty tmpProperty = new ObsFileProperty();
                ObsfileInfo tmpInfo = new ObsfileInfo();
                IxbeVex.QCSettingParamCLR tmpQCSetting = new IxbeVex.QCSettingParamCLR();
                IxbeVex.QCResultCLR tmpqcresult = new IxbeVex.QCResultCLR();

                RINEXOptionProptery tmpobsOption = new RINEXOptionProptery();

                tmpInfo.AntID = SettingsForm.ProjectSetting.AntID;
                tmpobsOption.Set(SettingsForm.RnxOptionProperty);
                tmpQCSetting.Set(SettingsForm.QcSettingClr);
                tmpInfo.FileFullPath = obsfullpath;
                tmpInfo.ReportPath = SettingsForm.ProjectSetting.ProjectPath;
                if (tmpInfo.ScanFileHeader())
                {
                    //To obtain the time of the observation data to determin the subfolder of year

                    if (Path.GetExtension(tmpInfo.FileName).ToUpper() == ".HCN")
                    {
                        firstTime = tmpInfo.hcnDate;
                    }
                    else
                    {
                        firstTime = tmpInfo.Header.timeOfFirstObs;
                    }

                    //if year is correct, the file is saved as the subfolder of year
                    if (firstTime.Year > 1980)
                    {
                        tmpInfo.ReportPath += string.Format("{0}\\", firstTime.Year);

                    }
                    //if project path does not exist, then it will be created
                    if (!Directory.Exists(tmpInfo.ReportPath))
                    {
                        Directory.CreateDirectory(tmpInfo.ReportPath);
                    }
                    //create temporary file paths
                    fileTitle = Path.GetFileNameWithoutExtension(tmpInfo.FileName);
                    tmpInfo.ReportFileHtml = tmpInfo.ReportPath + fileTitle + dotqc + dothtml;
                    tmpInfo.QcResultTmpFile = tmpInfo.ReportPath + fileTitle + dotqc;
                    tmpInfo.QcSettingTmpFile = tmpInfo.ReportPath + fileTitle + dotqs;
                    tmpInfo.ObsEpochsTmpFile = tmpInfo.ReportPath + fileTitle + dotepok;
                    tmpInfo.ObsPhaseTmpFile = tmpInfo.ReportPath + fileTitle + dotphs;
                    tmpInfo.ObsSNRSkyTmpFile = tmpInfo.ReportPath + fileTitle + dotsnrsky;
                    tmpInfo.ObsMPSkyTmpFile = tmpInfo.ReportPath + fileTitle + dotmpsky;
                    tmpInfo.ObsSatNumTmpFile = tmpInfo.ReportPath + fileTitle + dotsatnum;
                    tmpInfo.ObsMPTmpFile = tmpInfo.ReportPath + fileTitle + dotmp;

                    string extName = Path.GetExtension(obsfullpath);
                    if (extName.ToUpper() == ".HCN" || tmpInfo.Header.markerName.Length == 0)
                    {
                        tmpInfo.Header.markerName = Path.GetFileNameWithoutExtension(obsfullpath);
                        if (tmpInfo.Header.markerName.Length > 4)
                        {
                            tmpInfo.Header.markerName = tmpInfo.Header.markerName.Substring(0, 4);
                        }
                    }

                    //Update the information list of observation files along with corresponding property.
                    ConvertProperty.ObsInfoToProperty(tmpInfo, ref tmpProperty);
                    tmpInfo.obsfileProperty = tmpProperty;
                    tmpProperty.Obsfileinfo = tmpInfo;

                    bHasSameFileName = false;
                    for (int j = 0; j < ObsList.Count; j++)
                    {
                        if ((ObsList[j] as ObsfileInfo).FileName == tmpInfo.FileName)
                        {
                            ObsList[j] = tmpInfo;
                            ObsPropertyList[j] = tmpProperty;
                            QCSettingsList[j] = tmpQCSetting;
                            RnxOptionList[j] = tmpobsOption;
                            bHasSameFileName = true;
                            break;
                        }
                    }
                    if (!bHasSameFileName)
                    {
                        (ObsList as List<ObsfileInfo>).Add(tmpInfo);
                        (ObsPropertyList as List<ObsFileProperty>).Add(tmpProperty);
                        (QCSettingsList as List<IxbeVex.QCSettingParamCLR>).Add(tmpQCSetting);
                        (RnxOptionList as List<RINEXOptionProptery>).Add(tmpobsOption);
                    }
                }
            }
            //Finally refresh the navigation tree with the new observation files.
            navleft.AddingObsFiles(ObsList, ObsPropertyList, QCSettingsList, RnxOptionList);
            for (int i = 0; i < ObsList.Count; i++)
                obsFileList.UPdateDataGridFileInfo(ObsList[i].FileName, ObsList[i]);
            obsFileList.UpdateLatestRow();
        }

        /// <summary>
        /// 导入自动化测试数据
        /// </summary>
        /// <param name="autoCheckLogfiles"></param>
        private void LoadAutoCheckLogFiles(string[] autoCheckLogfiles)
        {
            //To ccreate folders as the path of year, eg. C:/data/2011/
            bool bHasSameFileName = false;
            string fileTitle = "";
            string projectPath = SettingsForm.ProjectSetting.ProjectPath;
            DateTime firstTime = new DateTime();
            for (int i = 0; i < autoCheckLogfiles.Length; i++)
            {
                string autoCheckLogFile = autoCheckLogfiles[i];
                SqlFirmwareResult firmwareResult = new SqlFirmwareResult();
                if (!AutoCheckDecode.ReadFile(autoCheckLogFile, ref firmwareResult))
                    continue;
                firstTime = firmwareResult.beginCheckTime;
                projectPath = SettingsForm.ProjectSetting.ProjectPath;
                projectPath += string.Format("{0}\\", firstTime.ToString("yyyy"));
                //if project path does not exist, then it will be created
                if (!Directory.Exists(projectPath))
                {
                    Directory.CreateDirectory(projectPath);
                }
                fileTitle = Path.GetFileNameWithoutExtension(firmwareResult.fileName);
                firmwareResult.reportFileHtml = projectPath + fileTitle + ".ac.html";
                //创建页面
                TotalTestReport.WriteHtmlACReportFile(firmwareResult, SettingsForm.ProjectSetting);
                //序列化保存到指定路径
                AutoCheckDecode.Serialize(projectPath + fileTitle + ".ac", firmwareResult);
                bHasSameFileName = false;
                for (int j = 0; j < autoCheckResultList.Count; j++)
                {
                    if (autoCheckResultList[j].fileName == firmwareResult.fileName)
                    {
                        autoCheckResultList[j] = firmwareResult;
                        bHasSameFileName = true;
                        break;
                    }
                }
                if (!bHasSameFileName)
                {
                    autoCheckResultList.Add(firmwareResult);
                }
            }
            //Finally refresh the navigation tree with the new observation files.
            navleft.AddingAutoCheckFiles(autoCheckResultList);
            showAutoCheckFileListForm();
            if (autoCheckFileList != null)
            {
                autoCheckFileList.SetAutoCheckFiles(autoCheckResultList);
            }
            if (!demo)
            {
                //to update the database     
                SaveACResultToDatabase();
            }
        }

        #region Using Events

		#region Form Load and Close
		void MainForm_Load(object sender, EventArgs e)
		{
            this.AllowDrop = true;

            navleft = new NavLeft(this);
            obsFileList = new ObsListForm(this);
            autoCheckFileList = new AutoCheckListForm(this);
            property = new Property(this);
            navleft.Show(this.dockPanelMain, DockState.DockLeft);
            obsFileList.Show(this.dockPanelMain);
            property.Show(this.dockPanelMain, DockState.DockRightAutoHide);

            QCResultTable.mainform = this;

            //Initialize the positions of panels.
            InitiPanels();

            //The Antenna Manager is not allowed to be used unless all the observation files close.
            UpdateAntennaManagerMenu();

            //Register the events.
            RegisterEvents();
        }
		#endregion

        #region Tools Menu Clicked
        void btnLeftNavigation_Click(object sender, EventArgs e)
		{
			if (navleft.IsHidden)
				navleft.Show(this.dockPanelMain, DockState.DockLeft);
		}
        #endregion


        void btnImport_Click(object sender, EventArgs e)
        {
            int hwnd = FindAntennaManagerWindow();
            if (hwnd != 0)
            {
                MessageBox.Show(Properties.Resources.strPleaseCloseAntennaManager, "", MessageBoxButtons.OK);
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "HCN File(*.HCN)|*.HCN;*.hcn" +
               "|Rinex File(*.??o)|*.??o;*.??O" +
               "|BD950/BD970 File(*.BD9)|*.bd9;*.BD9" +
               "|OEM4/V File(*.NOV)|*.nov;*.NOV" +
               "|ZENLELIX File(*.raw)|*.raw;*.RAW" +
               "|HRC File(*.HRC)|*.HRC;*.hrc"+
               "|RTCM3 File(*.RTCM3)|*.RTCM3;*.rtcm3" +
               "|CRX File(*.??d)|*.??d;*.??D";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                obsfilesImported.Clear();
                obsfilesImported.AddRange(dlg.FileNames);
                //在后台线程执行这些观测文件的导入操作
                BeginLoadingObsfileThread();
                try
                {                    
                    navleft.AddingObsFiles(ObsList, ObsPropertyList, QCSettingsList, RnxOptionList);
                    for (int i = 0; i < ObsList.Count; i++)
                        obsFileList.UPdateDataGridFileInfo(ObsList[i].FileName, ObsList[i]);
                    obsFileList.UpdateLatestRow();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    UpdateAntennaManagerMenu();
                }
            }

            UpdateAntennaManagerMenu();
        }

        void btnImportAutoLog_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "AutoLog File(*.LOG)|*.LOG";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.LoadAutoCheckLogFiles(dlg.FileNames);
                UpdateAllTables();
            }
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Ribbon ribbonMain;
        private RibbonTab ribbonTabMainPage;
        private RibbonTab ribbonTabSettings;
        private RibbonTab ribbonTabFunctions;
        private RibbonTab ribbonTabHelp;
        private RibbonPanel ribbonPanelDataAccess;
        private RibbonButton ribbonButtonImport;
        private RibbonButton ribbonButtonDatabase;
        private RibbonPanel ribbonPanelObsFileSettings;
        private RibbonButton ribbonButtonQualitySettings;
        private RibbonPanel ribbonPanelProcess;
        private RibbonButton ribbonButtonQualityCheck;
        private RibbonButton ribbonButtonRINEXConvert;
        private RibbonPanel ribbonPanelPaint;
        private RibbonButton ribbonButtonObsSerials;
        private RibbonButton ribbonButtonMultipath;
        private RibbonButton ribbonButtonSNR;
        private RibbonButton ribbonButtonSatNumBar;
        private RibbonButton ribbonButtonReserved1;
        private StatusStrip statusStripMain;
        private DockPanel dockPanelMain;
        private RibbonTab ribbonTabView;
        private RibbonPanel ribbonPanelWindows;
        private RibbonButton ribbonButtonLeftNavPanel;
        private RibbonButton ribbonButtonProperty;
        private RibbonPanel ribbonPanelData;
        private RibbonButton ribbonButtonObsList;
        private RibbonButton ribbonButtonObsQCDatabase;
        private RibbonButton ribbonButtonImportAutoLog;
        private RibbonButton ribbonButtonAutoCheckDatabase;
        private RibbonButton ribbonButtonAutoCheckFileList;
        private RibbonPanel ribbonPanelDevice;
        private RibbonButton ribbonButtonSerialPorts;
        private RibbonButton ribbonButtonBlueToothSectionSetting;
        private RibbonButton ribbonButtonRINEXOption;
        private RibbonButton ribbonButtonBasicSettings;
        private RibbonPanel ribbonPanelReceiver;
        private RibbonButton ribbonButtonFirmwareParam;
        private RibbonButton ribbonButtonBluetoothSetting;
        private RibbonButton ribbonButtonReceiverSetProcess;
        private RibbonPanel ribbonPanelAntenna;
        private RibbonButton ribbonButtonAntennaSetting;
        private RibbonButton ribbonButtonAntennaManager;
        private RibbonPanel ribbonPanelObsFileManager;
        private RibbonButton ribbonButtonCombineFiles;
        private RibbonPanel ribbonPanelHelp;
        private RibbonButton ribbonButtonAbout;
        private RibbonButton ribbonButtonHelp;
        private RibbonItemGroup ribbonItemGroup1;
    }
}
