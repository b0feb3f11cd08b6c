/*
 * Builds the main window's ribbon, status strip and docking panel, and wires each ribbon button's
 * click to a form handler.
 */
namespace BriveLio
{
    partial class MainForm
    {
        #region Designer

        /// <summary>
        /// Layout stays suspended until every control is configured and added, then it is resumed
        /// once.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            this.ribbonMain = new System.Windows.Forms.Ribbon();
            this.ribbonTabMainPage = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelDataAccess = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonImport = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonImportAutoLog = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonDatabase = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonObsQCDatabase = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonAutoCheckDatabase = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelDevice = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonSerialPorts = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonBlueToothSectionSetting = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonReceiverSetProcess = new System.Windows.Forms.RibbonButton();
            this.ribbonTabView = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelWindows = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonLeftNavPanel = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonProperty = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelData = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonObsList = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonAutoCheckFileList = new System.Windows.Forms.RibbonButton();
            this.ribbonTabSettings = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelObsFileSettings = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonQualitySettings = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonRINEXOption = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonBasicSettings = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelReceiver = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonFirmwareParam = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonBluetoothSetting = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelAntenna = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonAntennaSetting = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonAntennaManager = new System.Windows.Forms.RibbonButton();
            this.ribbonTabFunctions = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelProcess = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonQualityCheck = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonRINEXConvert = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelPaint = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonObsSerials = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonMultipath = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonSNR = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonSatNumBar = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonReserved1 = new System.Windows.Forms.RibbonButton();
            this.ribbonPanelObsFileManager = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonCombineFiles = new System.Windows.Forms.RibbonButton();
            this.ribbonTabHelp = new System.Windows.Forms.RibbonTab();
            this.ribbonPanelHelp = new System.Windows.Forms.RibbonPanel();
            this.ribbonButtonAbout = new System.Windows.Forms.RibbonButton();
            this.ribbonButtonHelp = new System.Windows.Forms.RibbonButton();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.dockPanelMain = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.ribbonItemGroup1 = new System.Windows.Forms.RibbonItemGroup();
            this.SuspendLayout();
            // 
            // ribbonMain
            // 
            resources.ApplyResources(this.ribbonMain, "ribbonMain");
            this.ribbonMain.Minimized = false;
            this.ribbonMain.Name = "ribbonMain";
            this.ribbonMain.OrbDropDown.AccessibleDescription = resources.GetString("ribbonMain.OrbDropDown.AccessibleDescription");
            this.ribbonMain.OrbDropDown.AccessibleName = resources.GetString("ribbonMain.OrbDropDown.AccessibleName");
            this.ribbonMain.OrbDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ribbonMain.OrbDropDown.Anchor")));
            this.ribbonMain.OrbDropDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ribbonMain.OrbDropDown.BackgroundImage")));
            this.ribbonMain.OrbDropDown.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("ribbonMain.OrbDropDown.BackgroundImageLayout")));
            this.ribbonMain.OrbDropDown.BorderRoundness = 8;
            this.ribbonMain.OrbDropDown.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ribbonMain.OrbDropDown.Dock")));
            this.ribbonMain.OrbDropDown.Font = ((System.Drawing.Font)(resources.GetObject("ribbonMain.OrbDropDown.Font")));
            this.ribbonMain.OrbDropDown.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ribbonMain.OrbDropDown.ImeMode")));
            this.ribbonMain.OrbDropDown.Location = ((System.Drawing.Point)(resources.GetObject("ribbonMain.OrbDropDown.Location")));
            this.ribbonMain.OrbDropDown.MaximumSize = ((System.Drawing.Size)(resources.GetObject("ribbonMain.OrbDropDown.MaximumSize")));
            this.ribbonMain.OrbDropDown.Name = "";
            this.ribbonMain.OrbDropDown.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ribbonMain.OrbDropDown.RightToLeft")));
            this.ribbonMain.OrbDropDown.Size = ((System.Drawing.Size)(resources.GetObject("ribbonMain.OrbDropDown.Size")));
            this.ribbonMain.OrbDropDown.TabIndex = ((int)(resources.GetObject("ribbonMain.OrbDropDown.TabIndex")));
            this.ribbonMain.OrbImage = null;
            this.ribbonMain.QuickAcessToolbar.AltKey = null;
            this.ribbonMain.QuickAcessToolbar.Image = null;
            this.ribbonMain.QuickAcessToolbar.Tag = null;
            this.ribbonMain.QuickAcessToolbar.Text = resources.GetString("ribbonMain.QuickAcessToolbar.Text");
            this.ribbonMain.QuickAcessToolbar.ToolTip = resources.GetString("ribbonMain.QuickAcessToolbar.ToolTip");
            this.ribbonMain.QuickAcessToolbar.ToolTipImage = null;
            this.ribbonMain.QuickAcessToolbar.ToolTipTitle = null;
            this.ribbonMain.Tabs.Add(this.ribbonTabMainPage);
            this.ribbonMain.Tabs.Add(this.ribbonTabView);
            this.ribbonMain.Tabs.Add(this.ribbonTabSettings);
            this.ribbonMain.Tabs.Add(this.ribbonTabFunctions);
            this.ribbonMain.Tabs.Add(this.ribbonTabHelp);
            this.ribbonMain.TabSpacing = 6;
            // 
            // ribbonTabMainPage
            // 
            this.ribbonTabMainPage.Panels.Add(this.ribbonPanelDataAccess);
            this.ribbonTabMainPage.Panels.Add(this.ribbonPanelDevice);
            this.ribbonTabMainPage.Tag = null;
            resources.ApplyResources(this.ribbonTabMainPage, "ribbonTabMainPage");
            // 
            // ribbonPanelDataAccess
            // 
            this.ribbonPanelDataAccess.Items.Add(this.ribbonButtonImport);
            this.ribbonPanelDataAccess.Items.Add(this.ribbonButtonDatabase);
            this.ribbonPanelDataAccess.Tag = null;
            resources.ApplyResources(this.ribbonPanelDataAccess, "ribbonPanelDataAccess");
            // 
            // ribbonButtonImport
            // 
            this.ribbonButtonImport.AltKey = null;
            this.ribbonButtonImport.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonImport.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonImport.DropDownItems.Add(this.ribbonButtonImportAutoLog);
            this.ribbonButtonImport.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonImport.Image")));
            this.ribbonButtonImport.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonImport.SmallImage")));
            this.ribbonButtonImport.Style = System.Windows.Forms.RibbonButtonStyle.SplitDropDown;
            this.ribbonButtonImport.Tag = null;
            resources.ApplyResources(this.ribbonButtonImport, "ribbonButtonImport");
            this.ribbonButtonImport.ToolTipImage = null;
            this.ribbonButtonImport.ToolTipTitle = null;
            this.ribbonButtonImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // ribbonButtonImportAutoLog
            // 
            this.ribbonButtonImportAutoLog.AltKey = null;
            this.ribbonButtonImportAutoLog.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButtonImportAutoLog.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonImportAutoLog.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonImportAutoLog.Image")));
            this.ribbonButtonImportAutoLog.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonImportAutoLog.SmallImage")));
            this.ribbonButtonImportAutoLog.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonImportAutoLog.Tag = null;
            resources.ApplyResources(this.ribbonButtonImportAutoLog, "ribbonButtonImportAutoLog");
            this.ribbonButtonImportAutoLog.ToolTipImage = null;
            this.ribbonButtonImportAutoLog.ToolTipTitle = null;
            this.ribbonButtonImportAutoLog.Click += new System.EventHandler(this.btnImportAutoLog_Click);
            // 
            // ribbonButtonDatabase
            // 
            this.ribbonButtonDatabase.AltKey = null;
            this.ribbonButtonDatabase.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonDatabase.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonDatabase.DropDownItems.Add(this.ribbonButtonObsQCDatabase);
            this.ribbonButtonDatabase.DropDownItems.Add(this.ribbonButtonAutoCheckDatabase);
            this.ribbonButtonDatabase.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatabase.Image")));
            this.ribbonButtonDatabase.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonDatabase.SmallImage")));
            this.ribbonButtonDatabase.Style = System.Windows.Forms.RibbonButtonStyle.SplitDropDown;
            this.ribbonButtonDatabase.Tag = null;
            resources.ApplyResources(this.ribbonButtonDatabase, "ribbonButtonDatabase");
            this.ribbonButtonDatabase.ToolTipImage = null;
            this.ribbonButtonDatabase.ToolTipTitle = null;
            this.ribbonButtonDatabase.Click += new System.EventHandler(this.btnHistory_Click);
            // 
            // ribbonButtonObsQCDatabase
            // 
            this.ribbonButtonObsQCDatabase.AltKey = null;
            this.ribbonButtonObsQCDatabase.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButtonObsQCDatabase.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonObsQCDatabase.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonObsQCDatabase.Image")));
            this.ribbonButtonObsQCDatabase.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonObsQCDatabase.SmallImage")));
            this.ribbonButtonObsQCDatabase.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonObsQCDatabase.Tag = null;
            resources.ApplyResources(this.ribbonButtonObsQCDatabase, "ribbonButtonObsQCDatabase");
            this.ribbonButtonObsQCDatabase.ToolTipImage = null;
            this.ribbonButtonObsQCDatabase.ToolTipTitle = null;
            this.ribbonButtonObsQCDatabase.Click += new System.EventHandler(this.btnQCResultQuery_Click);
            // 
            // ribbonButtonAutoCheckDatabase
            // 
            this.ribbonButtonAutoCheckDatabase.AltKey = null;
            this.ribbonButtonAutoCheckDatabase.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.ribbonButtonAutoCheckDatabase.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonAutoCheckDatabase.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAutoCheckDatabase.Image")));
            this.ribbonButtonAutoCheckDatabase.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAutoCheckDatabase.SmallImage")));
            this.ribbonButtonAutoCheckDatabase.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonAutoCheckDatabase.Tag = null;
            resources.ApplyResources(this.ribbonButtonAutoCheckDatabase, "ribbonButtonAutoCheckDatabase");
            this.ribbonButtonAutoCheckDatabase.ToolTipImage = null;
            this.ribbonButtonAutoCheckDatabase.ToolTipTitle = null;
            this.ribbonButtonAutoCheckDatabase.Click += new System.EventHandler(this.btnAutoCheckQuery_Click);
            // 
            // ribbonPanelDevice
            // 
            this.ribbonPanelDevice.Items.Add(this.ribbonButtonSerialPorts);
            this.ribbonPanelDevice.Items.Add(this.ribbonButtonBlueToothSectionSetting);
            this.ribbonPanelDevice.Items.Add(this.ribbonButtonReceiverSetProcess);
            this.ribbonPanelDevice.Tag = null;
            resources.ApplyResources(this.ribbonPanelDevice, "ribbonPanelDevice");
            // 
            // ribbonButtonSerialPorts
            // 
            this.ribbonButtonSerialPorts.AltKey = null;
            this.ribbonButtonSerialPorts.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonSerialPorts.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonSerialPorts.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSerialPorts.Image")));
            this.ribbonButtonSerialPorts.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSerialPorts.SmallImage")));
            this.ribbonButtonSerialPorts.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonSerialPorts.Tag = null;
            resources.ApplyResources(this.ribbonButtonSerialPorts, "ribbonButtonSerialPorts");
            this.ribbonButtonSerialPorts.ToolTipImage = null;
            this.ribbonButtonSerialPorts.ToolTipTitle = null;
            this.ribbonButtonSerialPorts.Click += new System.EventHandler(this.btnScanSerailPorts_Click);
            // 
            // ribbonButtonBlueToothSectionSetting
            // 
            this.ribbonButtonBlueToothSectionSetting.AltKey = null;
            this.ribbonButtonBlueToothSectionSetting.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonBlueToothSectionSetting.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonBlueToothSectionSetting.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonBlueToothSectionSetting.Image")));
            this.ribbonButtonBlueToothSectionSetting.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonBlueToothSectionSetting.SmallImage")));
            this.ribbonButtonBlueToothSectionSetting.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonBlueToothSectionSetting.Tag = null;
            resources.ApplyResources(this.ribbonButtonBlueToothSectionSetting, "ribbonButtonBlueToothSectionSetting");
            this.ribbonButtonBlueToothSectionSetting.ToolTipImage = null;
            this.ribbonButtonBlueToothSectionSetting.ToolTipTitle = null;
            this.ribbonButtonBlueToothSectionSetting.Click += new System.EventHandler(this.btnBlueToothSectionSetting_Click);
            // 
            // ribbonButtonReceiverSetProcess
            // 
            this.ribbonButtonReceiverSetProcess.AltKey = null;
            this.ribbonButtonReceiverSetProcess.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonReceiverSetProcess.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonReceiverSetProcess.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonReceiverSetProcess.Image")));
            this.ribbonButtonReceiverSetProcess.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonReceiverSetProcess.SmallImage")));
            this.ribbonButtonReceiverSetProcess.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonReceiverSetProcess.Tag = null;
            resources.ApplyResources(this.ribbonButtonReceiverSetProcess, "ribbonButtonReceiverSetProcess");
            this.ribbonButtonReceiverSetProcess.ToolTipImage = null;
            this.ribbonButtonReceiverSetProcess.ToolTipTitle = null;
            this.ribbonButtonReceiverSetProcess.Click += new System.EventHandler(this.btnReceiverSetProcess_Click);
            // 
            // ribbonTabView
            // 
            this.ribbonTabView.Panels.Add(this.ribbonPanelWindows);
            this.ribbonTabView.Panels.Add(this.ribbonPanelData);
            this.ribbonTabView.Tag = null;
            resources.ApplyResources(this.ribbonTabView, "ribbonTabView");
            // 
            // ribbonPanelWindows
            // 
            this.ribbonPanelWindows.Items.Add(this.ribbonButtonLeftNavPanel);
            this.ribbonPanelWindows.Items.Add(this.ribbonButtonProperty);
            this.ribbonPanelWindows.Tag = null;
            resources.ApplyResources(this.ribbonPanelWindows, "ribbonPanelWindows");
            // 
            // ribbonButtonLeftNavPanel
            // 
            this.ribbonButtonLeftNavPanel.AltKey = null;
            this.ribbonButtonLeftNavPanel.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonLeftNavPanel.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonLeftNavPanel.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonLeftNavPanel.Image")));
            this.ribbonButtonLeftNavPanel.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonLeftNavPanel.SmallImage")));
            this.ribbonButtonLeftNavPanel.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonLeftNavPanel.Tag = null;
            resources.ApplyResources(this.ribbonButtonLeftNavPanel, "ribbonButtonLeftNavPanel");
            this.ribbonButtonLeftNavPanel.ToolTipImage = null;
            this.ribbonButtonLeftNavPanel.ToolTipTitle = null;
            this.ribbonButtonLeftNavPanel.Click += new System.EventHandler(this.btnLeftNavigation_Click);
            // 
            // ribbonButtonProperty
            // 
            this.ribbonButtonProperty.AltKey = null;
            this.ribbonButtonProperty.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonProperty.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonProperty.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonProperty.Image")));
            this.ribbonButtonProperty.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonProperty.SmallImage")));
            this.ribbonButtonProperty.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonProperty.Tag = null;
            resources.ApplyResources(this.ribbonButtonProperty, "ribbonButtonProperty");
            this.ribbonButtonProperty.ToolTipImage = null;
            this.ribbonButtonProperty.ToolTipTitle = null;
            this.ribbonButtonProperty.Click += new System.EventHandler(this.btnProperty_Click);
            // 
            // ribbonPanelData
            // 
            this.ribbonPanelData.Items.Add(this.ribbonButtonObsList);
            this.ribbonPanelData.Items.Add(this.ribbonButtonAutoCheckFileList);
            this.ribbonPanelData.Tag = null;
            resources.ApplyResources(this.ribbonPanelData, "ribbonPanelData");
            // 
            // ribbonButtonObsList
            // 
            this.ribbonButtonObsList.AltKey = null;
            this.ribbonButtonObsList.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonObsList.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonObsList.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonObsList.Image")));
            this.ribbonButtonObsList.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonObsList.SmallImage")));
            this.ribbonButtonObsList.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonObsList.Tag = null;
            resources.ApplyResources(this.ribbonButtonObsList, "ribbonButtonObsList");
            this.ribbonButtonObsList.ToolTipImage = null;
            this.ribbonButtonObsList.ToolTipTitle = null;
            this.ribbonButtonObsList.Click += new System.EventHandler(this.btnObsFileList_Click);
            // 
            // ribbonButtonAutoCheckFileList
            // 
            this.ribbonButtonAutoCheckFileList.AltKey = null;
            this.ribbonButtonAutoCheckFileList.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonAutoCheckFileList.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonAutoCheckFileList.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAutoCheckFileList.Image")));
            this.ribbonButtonAutoCheckFileList.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAutoCheckFileList.SmallImage")));
            this.ribbonButtonAutoCheckFileList.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonAutoCheckFileList.Tag = null;
            resources.ApplyResources(this.ribbonButtonAutoCheckFileList, "ribbonButtonAutoCheckFileList");
            this.ribbonButtonAutoCheckFileList.ToolTipImage = null;
            this.ribbonButtonAutoCheckFileList.ToolTipTitle = null;
            this.ribbonButtonAutoCheckFileList.Click += new System.EventHandler(this.btnAutoCheckFileList_Click);
            // 
            // ribbonTabSettings
            // 
            this.ribbonTabSettings.Panels.Add(this.ribbonPanelObsFileSettings);
            this.ribbonTabSettings.Panels.Add(this.ribbonPanelReceiver);
            this.ribbonTabSettings.Panels.Add(this.ribbonPanelAntenna);
            this.ribbonTabSettings.Tag = null;
            resources.ApplyResources(this.ribbonTabSettings, "ribbonTabSettings");
            // 
            // ribbonPanelObsFileSettings
            // 
            this.ribbonPanelObsFileSettings.Items.Add(this.ribbonButtonQualitySettings);
            this.ribbonPanelObsFileSettings.Items.Add(this.ribbonButtonRINEXOption);
            this.ribbonPanelObsFileSettings.Items.Add(this.ribbonButtonBasicSettings);
            this.ribbonPanelObsFileSettings.Tag = null;
            resources.ApplyResources(this.ribbonPanelObsFileSettings, "ribbonPanelObsFileSettings");
            // 
            // ribbonButtonQualitySettings
            // 
            this.ribbonButtonQualitySettings.AltKey = null;
            this.ribbonButtonQualitySettings.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonQualitySettings.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonQualitySettings.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonQualitySettings.Image")));
            this.ribbonButtonQualitySettings.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonQualitySettings.SmallImage")));
            this.ribbonButtonQualitySettings.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonQualitySettings.Tag = null;
            resources.ApplyResources(this.ribbonButtonQualitySettings, "ribbonButtonQualitySettings");
            this.ribbonButtonQualitySettings.ToolTipImage = null;
            this.ribbonButtonQualitySettings.ToolTipTitle = null;
            this.ribbonButtonQualitySettings.Click += new System.EventHandler(this.btnQualityCheckSettings_Click);
            // 
            // ribbonButtonRINEXOption
            // 
            this.ribbonButtonRINEXOption.AltKey = null;
            this.ribbonButtonRINEXOption.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonRINEXOption.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonRINEXOption.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRINEXOption.Image")));
            this.ribbonButtonRINEXOption.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRINEXOption.SmallImage")));
            this.ribbonButtonRINEXOption.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonRINEXOption.Tag = null;
            resources.ApplyResources(this.ribbonButtonRINEXOption, "ribbonButtonRINEXOption");
            this.ribbonButtonRINEXOption.ToolTipImage = null;
            this.ribbonButtonRINEXOption.ToolTipTitle = null;
            this.ribbonButtonRINEXOption.Click += new System.EventHandler(this.btnRINEXOptionClick);
            // 
            // ribbonButtonBasicSettings
            // 
            this.ribbonButtonBasicSettings.AltKey = null;
            this.ribbonButtonBasicSettings.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonBasicSettings.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonBasicSettings.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonBasicSettings.Image")));
            this.ribbonButtonBasicSettings.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonBasicSettings.SmallImage")));
            this.ribbonButtonBasicSettings.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonBasicSettings.Tag = null;
            resources.ApplyResources(this.ribbonButtonBasicSettings, "ribbonButtonBasicSettings");
            this.ribbonButtonBasicSettings.ToolTipImage = null;
            this.ribbonButtonBasicSettings.ToolTipTitle = null;
            this.ribbonButtonBasicSettings.Click += new System.EventHandler(this.btnBasicSettingsClick);
            // 
            // ribbonPanelReceiver
            // 
            this.ribbonPanelReceiver.Items.Add(this.ribbonButtonFirmwareParam);
            this.ribbonPanelReceiver.Items.Add(this.ribbonButtonBluetoothSetting);
            this.ribbonPanelReceiver.Tag = null;
            resources.ApplyResources(this.ribbonPanelReceiver, "ribbonPanelReceiver");
            // 
            // ribbonButtonFirmwareParam
            // 
            this.ribbonButtonFirmwareParam.AltKey = null;
            this.ribbonButtonFirmwareParam.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonFirmwareParam.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonFirmwareParam.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonFirmwareParam.Image")));
            this.ribbonButtonFirmwareParam.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonFirmwareParam.SmallImage")));
            this.ribbonButtonFirmwareParam.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonFirmwareParam.Tag = null;
            resources.ApplyResources(this.ribbonButtonFirmwareParam, "ribbonButtonFirmwareParam");
            this.ribbonButtonFirmwareParam.ToolTipImage = null;
            this.ribbonButtonFirmwareParam.ToolTipTitle = null;
            this.ribbonButtonFirmwareParam.Click += new System.EventHandler(this.btnReceiverSetting_Click);
            // 
            // ribbonButtonBluetoothSetting
            // 
            this.ribbonButtonBluetoothSetting.AltKey = null;
            this.ribbonButtonBluetoothSetting.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonBluetoothSetting.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonBluetoothSetting.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonBluetoothSetting.Image")));
            this.ribbonButtonBluetoothSetting.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonBluetoothSetting.SmallImage")));
            this.ribbonButtonBluetoothSetting.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonBluetoothSetting.Tag = null;
            resources.ApplyResources(this.ribbonButtonBluetoothSetting, "ribbonButtonBluetoothSetting");
            this.ribbonButtonBluetoothSetting.ToolTipImage = null;
            this.ribbonButtonBluetoothSetting.ToolTipTitle = null;
            this.ribbonButtonBluetoothSetting.Click += new System.EventHandler(this.btnBluetoothSectionSetting_Click);
            // 
            // ribbonPanelAntenna
            // 
            this.ribbonPanelAntenna.Items.Add(this.ribbonButtonAntennaSetting);
            this.ribbonPanelAntenna.Items.Add(this.ribbonButtonAntennaManager);
            this.ribbonPanelAntenna.Tag = null;
            resources.ApplyResources(this.ribbonPanelAntenna, "ribbonPanelAntenna");
            // 
            // ribbonButtonAntennaSetting
            // 
            this.ribbonButtonAntennaSetting.AltKey = null;
            this.ribbonButtonAntennaSetting.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonAntennaSetting.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonAntennaSetting.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAntennaSetting.Image")));
            this.ribbonButtonAntennaSetting.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAntennaSetting.SmallImage")));
            this.ribbonButtonAntennaSetting.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonAntennaSetting.Tag = null;
            resources.ApplyResources(this.ribbonButtonAntennaSetting, "ribbonButtonAntennaSetting");
            this.ribbonButtonAntennaSetting.ToolTipImage = null;
            this.ribbonButtonAntennaSetting.ToolTipTitle = null;
            this.ribbonButtonAntennaSetting.Click += new System.EventHandler(this.btnAntennaSetting_Click);
            // 
            // ribbonButtonAntennaManager
            // 
            this.ribbonButtonAntennaManager.AltKey = null;
            this.ribbonButtonAntennaManager.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonAntennaManager.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonAntennaManager.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAntennaManager.Image")));
            this.ribbonButtonAntennaManager.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAntennaManager.SmallImage")));
            this.ribbonButtonAntennaManager.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonAntennaManager.Tag = null;
            resources.ApplyResources(this.ribbonButtonAntennaManager, "ribbonButtonAntennaManager");
            this.ribbonButtonAntennaManager.ToolTipImage = null;
            this.ribbonButtonAntennaManager.ToolTipTitle = null;
            this.ribbonButtonAntennaManager.Click += new System.EventHandler(this.btnAntennaManager_Click);
            // 
            // ribbonTabFunctions
            // 
            this.ribbonTabFunctions.Panels.Add(this.ribbonPanelProcess);
            this.ribbonTabFunctions.Panels.Add(this.ribbonPanelPaint);
            this.ribbonTabFunctions.Panels.Add(this.ribbonPanelObsFileManager);
            this.ribbonTabFunctions.Tag = null;
            resources.ApplyResources(this.ribbonTabFunctions, "ribbonTabFunctions");
            // 
            // ribbonPanelProcess
            // 
            this.ribbonPanelProcess.Items.Add(this.ribbonButtonQualityCheck);
            this.ribbonPanelProcess.Items.Add(this.ribbonButtonRINEXConvert);
            this.ribbonPanelProcess.Tag = null;
            resources.ApplyResources(this.ribbonPanelProcess, "ribbonPanelProcess");
            // 
            // ribbonButtonQualityCheck
            // 
            this.ribbonButtonQualityCheck.AltKey = null;
            this.ribbonButtonQualityCheck.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonQualityCheck.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonQualityCheck.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonQualityCheck.Image")));
            this.ribbonButtonQualityCheck.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonQualityCheck.SmallImage")));
            this.ribbonButtonQualityCheck.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonQualityCheck.Tag = null;
            resources.ApplyResources(this.ribbonButtonQualityCheck, "ribbonButtonQualityCheck");
            this.ribbonButtonQualityCheck.ToolTipImage = null;
            this.ribbonButtonQualityCheck.ToolTipTitle = null;
            this.ribbonButtonQualityCheck.Click += new System.EventHandler(this.btnQCheck_Click);
            // 
            // ribbonButtonRINEXConvert
            // 
            this.ribbonButtonRINEXConvert.AltKey = null;
            this.ribbonButtonRINEXConvert.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonRINEXConvert.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonRINEXConvert.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRINEXConvert.Image")));
            this.ribbonButtonRINEXConvert.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Large;
            this.ribbonButtonRINEXConvert.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonRINEXConvert.SmallImage")));
            this.ribbonButtonRINEXConvert.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonRINEXConvert.Tag = null;
            resources.ApplyResources(this.ribbonButtonRINEXConvert, "ribbonButtonRINEXConvert");
            this.ribbonButtonRINEXConvert.ToolTipImage = null;
            this.ribbonButtonRINEXConvert.ToolTipTitle = null;
            this.ribbonButtonRINEXConvert.Click += new System.EventHandler(this.btnRINEXConvertClick);
            // 
            // ribbonPanelPaint
            // 
            this.ribbonPanelPaint.Items.Add(this.ribbonButtonObsSerials);
            this.ribbonPanelPaint.Items.Add(this.ribbonButtonMultipath);
            this.ribbonPanelPaint.Items.Add(this.ribbonButtonSNR);
            this.ribbonPanelPaint.Items.Add(this.ribbonButtonSatNumBar);
            this.ribbonPanelPaint.Items.Add(this.ribbonButtonReserved1);
            this.ribbonPanelPaint.Tag = null;
            resources.ApplyResources(this.ribbonPanelPaint, "ribbonPanelPaint");
            // 
            // ribbonButtonObsSerials
            // 
            this.ribbonButtonObsSerials.AltKey = null;
            this.ribbonButtonObsSerials.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonObsSerials.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonObsSerials.Image = null;
            this.ribbonButtonObsSerials.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonObsSerials.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonObsSerials.SmallImage")));
            this.ribbonButtonObsSerials.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonObsSerials.Tag = null;
            resources.ApplyResources(this.ribbonButtonObsSerials, "ribbonButtonObsSerials");
            this.ribbonButtonObsSerials.ToolTipImage = null;
            this.ribbonButtonObsSerials.ToolTipTitle = null;
            this.ribbonButtonObsSerials.Click += new System.EventHandler(this.btnObsPhase_Click);
            // 
            // ribbonButtonMultipath
            // 
            this.ribbonButtonMultipath.AltKey = null;
            this.ribbonButtonMultipath.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonMultipath.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonMultipath.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonMultipath.Image")));
            this.ribbonButtonMultipath.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonMultipath.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonMultipath.SmallImage")));
            this.ribbonButtonMultipath.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonMultipath.Tag = null;
            resources.ApplyResources(this.ribbonButtonMultipath, "ribbonButtonMultipath");
            this.ribbonButtonMultipath.ToolTipImage = null;
            this.ribbonButtonMultipath.ToolTipTitle = null;
            this.ribbonButtonMultipath.Click += new System.EventHandler(this.btnMpSky_Click);
            // 
            // ribbonButtonSNR
            // 
            this.ribbonButtonSNR.AltKey = null;
            this.ribbonButtonSNR.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonSNR.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonSNR.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSNR.Image")));
            this.ribbonButtonSNR.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonSNR.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSNR.SmallImage")));
            this.ribbonButtonSNR.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonSNR.Tag = null;
            resources.ApplyResources(this.ribbonButtonSNR, "ribbonButtonSNR");
            this.ribbonButtonSNR.ToolTipImage = null;
            this.ribbonButtonSNR.ToolTipTitle = null;
            this.ribbonButtonSNR.Click += new System.EventHandler(this.btnSnrSky_Click);
            // 
            // ribbonButtonSatNumBar
            // 
            this.ribbonButtonSatNumBar.AltKey = null;
            this.ribbonButtonSatNumBar.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonSatNumBar.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonSatNumBar.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSatNumBar.Image")));
            this.ribbonButtonSatNumBar.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Medium;
            this.ribbonButtonSatNumBar.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonSatNumBar.SmallImage")));
            this.ribbonButtonSatNumBar.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonSatNumBar.Tag = null;
            resources.ApplyResources(this.ribbonButtonSatNumBar, "ribbonButtonSatNumBar");
            this.ribbonButtonSatNumBar.ToolTipImage = null;
            this.ribbonButtonSatNumBar.ToolTipTitle = null;
            this.ribbonButtonSatNumBar.Click += new System.EventHandler(this.btnSatNum_Click);
            // 
            // ribbonButtonReserved1
            // 
            this.ribbonButtonReserved1.AltKey = null;
            this.ribbonButtonReserved1.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonReserved1.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonReserved1.Enabled = false;
            this.ribbonButtonReserved1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonReserved1.Image")));
            this.ribbonButtonReserved1.MaxSizeMode = System.Windows.Forms.RibbonElementSizeMode.Compact;
            this.ribbonButtonReserved1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonReserved1.SmallImage")));
            this.ribbonButtonReserved1.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonReserved1.Tag = null;
            resources.ApplyResources(this.ribbonButtonReserved1, "ribbonButtonReserved1");
            this.ribbonButtonReserved1.ToolTipImage = null;
            this.ribbonButtonReserved1.ToolTipTitle = null;
            // 
            // ribbonPanelObsFileManager
            // 
            this.ribbonPanelObsFileManager.Items.Add(this.ribbonButtonCombineFiles);
            this.ribbonPanelObsFileManager.Tag = null;
            resources.ApplyResources(this.ribbonPanelObsFileManager, "ribbonPanelObsFileManager");
            // 
            // ribbonButtonCombineFiles
            // 
            this.ribbonButtonCombineFiles.AltKey = null;
            this.ribbonButtonCombineFiles.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonCombineFiles.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonCombineFiles.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCombineFiles.Image")));
            this.ribbonButtonCombineFiles.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCombineFiles.SmallImage")));
            this.ribbonButtonCombineFiles.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonCombineFiles.Tag = null;
            resources.ApplyResources(this.ribbonButtonCombineFiles, "ribbonButtonCombineFiles");
            this.ribbonButtonCombineFiles.ToolTipImage = null;
            this.ribbonButtonCombineFiles.ToolTipTitle = null;
            this.ribbonButtonCombineFiles.Click += new System.EventHandler(this.btnCombineFiles_Click);
            // 
            // ribbonTabHelp
            // 
            this.ribbonTabHelp.Panels.Add(this.ribbonPanelHelp);
            this.ribbonTabHelp.Tag = null;
            resources.ApplyResources(this.ribbonTabHelp, "ribbonTabHelp");
            // 
            // ribbonPanelHelp
            // 
            this.ribbonPanelHelp.Items.Add(this.ribbonButtonAbout);
            this.ribbonPanelHelp.Items.Add(this.ribbonButtonHelp);
            this.ribbonPanelHelp.Tag = null;
            resources.ApplyResources(this.ribbonPanelHelp, "ribbonPanelHelp");
            // 
            // ribbonButtonAbout
            // 
            this.ribbonButtonAbout.AltKey = null;
            this.ribbonButtonAbout.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonAbout.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonAbout.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.Image")));
            this.ribbonButtonAbout.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonAbout.SmallImage")));
            this.ribbonButtonAbout.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonAbout.Tag = null;
            resources.ApplyResources(this.ribbonButtonAbout, "ribbonButtonAbout");
            this.ribbonButtonAbout.ToolTipImage = null;
            this.ribbonButtonAbout.ToolTipTitle = null;
            this.ribbonButtonAbout.Click += new System.EventHandler(this.btnHelpAbout_Click);
            // 
            // ribbonButtonHelp
            // 
            this.ribbonButtonHelp.AltKey = null;
            this.ribbonButtonHelp.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButtonHelp.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButtonHelp.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonHelp.Image")));
            this.ribbonButtonHelp.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonHelp.SmallImage")));
            this.ribbonButtonHelp.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButtonHelp.Tag = null;
            resources.ApplyResources(this.ribbonButtonHelp, "ribbonButtonHelp");
            this.ribbonButtonHelp.ToolTipImage = null;
            this.ribbonButtonHelp.ToolTipTitle = null;
            this.ribbonButtonHelp.Click += new System.EventHandler(this.btnHelpManual_Click);
            // 
            // statusStripMain
            // 
            resources.ApplyResources(this.statusStripMain, "statusStripMain");
            this.statusStripMain.Name = "statusStripMain";
            // 
            // dockPanelMain
            // 
            resources.ApplyResources(this.dockPanelMain, "dockPanelMain");
            this.dockPanelMain.DockBackColor = System.Drawing.SystemColors.ControlDark;
            this.dockPanelMain.Name = "dockPanelMain";
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            autoHideStripSkin1.TextFont = new System.Drawing.Font("微软雅黑", 9F);
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            dockPaneStripSkin1.TextFont = new System.Drawing.Font("微软雅黑", 9F);
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.InactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.InactiveCaptionText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this.dockPanelMain.Theme = new WeifenLuo.WinFormsUI.Docking.PlainTheme();
            // 
            // ribbonItemGroup1
            // 
            this.ribbonItemGroup1.AltKey = null;
            this.ribbonItemGroup1.Image = null;
            this.ribbonItemGroup1.Tag = null;
            resources.ApplyResources(this.ribbonItemGroup1, "ribbonItemGroup1");
            this.ribbonItemGroup1.ToolTipImage = null;
            this.ribbonItemGroup1.ToolTipTitle = null;
            //
            // MainForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dockPanelMain);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.ribbonMain);
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
