/*
 * A docked panel binds an ObsFileProperty to a categorized PropertyGrid and keeps that grid's
 * selected object as the single shared state. Grid edits and the import and reset buttons all
 * write into that object, refresh the grid, and then call OnUpdateObsFileProerty. That method
 * raises OnObsFilePropertyEdited with the same object. The main form swaps the edited object in
 * through SetPropertyObject and triggers RefreshAfterObsFileEdited after the file list changes.
 * Closing only hides the panel, so the same instance can be shown again later.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using WeifenLuo.WinFormsUI.Docking;
using BriveLio.Properties;


namespace BriveLio
{
    public class Property : DockContent
    {
        private ObsFileProperty obsProp;
        private MainForm mainform;
        /// <summary>
        /// Public delegate field that listeners attach to; it is invoked with this panel as sender.
        /// </summary>
        public ObsFilePropertyEdited OnObsFilePropertyEdited;
        /// <summary>
        /// Supplies the button tooltip texts that are looked up on each mouse enter.
        /// </summary>
        System.Resources.ResourceManager rm = new System.Resources.ResourceManager("BriveLio.Properties.Resources", typeof(BriveLio.Properties.Resources).Assembly);
        private System.Resources.ResourceManager rmObsProperty =
            new System.Resources.ResourceManager("BriveLio.ObsFileProperty", System.Reflection.Assembly.GetExecutingAssembly());
        private IContainer components;
        private PropertyGrid propertyGrid;
        private SplitContainer splitContainer1;
        private Button buttonImportStation;
        private Button buttonSaveStation;
        private ToolTip toolTipForObsFileProperty;
        private Button buttonResetStation;

        public Property(Form parent)
        {
            InitializeComponent();
            obsProp = new ObsFileProperty();

            propertyGrid.PropertySort = PropertySort.Categorized;
            propertyGrid.SelectedObject = obsProp;
            // The parent must be a MainForm, or this cast throws; reset and refresh depend on it.
            mainform = (MainForm)parent;
        }

        public void RefreshAfterObsFileEdited(object sender, ObsFileEditedEventArgs e)
        {
            // With no observation files left, a blank object replaces the old one so the grid
            // shows no stale values; otherwise the current object is only redrawn.
            if (mainform.ObsList.Count == 0)
            {
                obsProp = new ObsFileProperty();
                propertyGrid.SelectedObject = obsProp;
            }
            propertyGrid.Refresh();             
        }

        private void OnUpdateObsFileProerty()
        {
            ObsFilePropertyEditedEventArgs e = new ObsFilePropertyEditedEventArgs();

            // Reads the grid rather than obsProp, because SetPropertyObject can swap the grid's
            // object without updating that field.
            e.obsfileproperty = (ObsFileProperty)this.propertyGrid.SelectedObject;
            SendObsFilePropertyEditedEvent(e);
        }

        public void SendObsFilePropertyEditedEvent(ObsFilePropertyEditedEventArgs e)
        {
            // Without subscribers the delegate is null, so the check avoids a
            // NullReferenceException.
            if (null != OnObsFilePropertyEdited)
            {
                OnObsFilePropertyEdited(this, e);
            }
        }

        public void SetPropertyObject(ObsFileProperty obsproperty)
        {
            // Leaves obsProp unchanged, so later notifications go by the grid's object.
            propertyGrid.SelectedObject = obsproperty;
        }

        //更新天线厂家列表
        public void UpdateObsPropertyAntennaInfo()
        {
            // Skips the call when the grid holds nothing or an object of another type.
            if (propertyGrid.SelectedObject is ObsFileProperty)
            {
                (propertyGrid.SelectedObject as ObsFileProperty).InitializeAntennaManufacturerList();
            }
        }

        public void UpdateObsPropertyReceiverInfo()
        {
            if (propertyGrid.SelectedObject is ObsFileProperty)
            {
                (propertyGrid.SelectedObject as ObsFileProperty).InitializeReceiverManufacturerList();
            }
        }

        public void ShowExpanded()
        {
            Show(base.DockPanel, DockState.DockRight);
        }


        protected override void OnClosing(CancelEventArgs e)
        {
            // Hiding and cancelling keeps the panel and its grid alive, so ShowExpanded can bring
            // it back.
            Hide();
            e.Cancel = true;

            base.OnClosing(e);
        }

        private void buttonImportStation_Click(object sender, EventArgs e)
        {
            ObsFileProperty op = (ObsFileProperty)propertyGrid.SelectedObject;
            StationInfo si = null;
            // The lookup is keyed by MarkerName. Values are applied only when it both returns true
            // and fills si.
            bool result = StationManager.RestoreStationInfo(op.MarkerName, ref si);
            if (si != null)
            {
                if (result)
                {
                    ConvertProperty.StationInfoToProperty(si, ref op);
                    // The grid is redrawn before listeners are notified, so both see the imported
                    // values.
                    propertyGrid.Refresh();
                    OnUpdateObsFileProerty();
                }
            }
        }

        private void Property_Load(object sender, EventArgs e)
        {
            toolTipForObsFileProperty.IsBalloon = true;//显示气球效果
            toolTipForObsFileProperty.ShowAlways = false;
            //显示ToolTip的动画效果
            toolTipForObsFileProperty.UseAnimation = true;
            toolTipForObsFileProperty.ToolTipIcon = ToolTipIcon.Info;//指定ToolTip窗口显示的图标
        }

        private void buttonImportStation_MouseEnter(object sender, EventArgs e)
        {
            toolTipForObsFileProperty.SetToolTip( buttonImportStation, rm.GetString("strBtnImportStationInfo"));
        }

        private void buttonImportStation_MouseLeave(object sender, EventArgs e)
        {
        }

        private void buttonResetStation_Click(object sender, EventArgs e)
        {
            if (mainform == null)
                return;
            ObsFileProperty op = (ObsFileProperty)propertyGrid.SelectedObject;
            ObsfileInfo obsinfo = op.Obsfileinfo;
            
            // Prefers the info already held by the object and asks the main form by FileName only
            // when it is missing. If neither is found, nothing changes and no event is raised.
            if (obsinfo == null)
            {
                 mainform.SearchObsfileInfo(op.FileName, ref obsinfo);
            }
            if (obsinfo != null)
            {
                ConvertProperty.ObsInfoToProperty(obsinfo, ref op);
                propertyGrid.Refresh();
                OnUpdateObsFileProerty();
            }
        }

        private void buttonSaveStation_Click(object sender, EventArgs e)
        {
            ObsFileProperty op = (ObsFileProperty)propertyGrid.SelectedObject;
            StationInfo si = null;
            // Saving copies values out of the grid without changing them, so no edited event
            // follows.
            ConvertProperty.PropertyToStationInfo(op,ref si);
            if (si != null)
            {
                StationManager.SaveStationInfoToList(si, false);
            }
        }

        private void buttonResetStation_MouseEnter(object sender, EventArgs e)
        {
            toolTipForObsFileProperty.SetToolTip(buttonResetStation, rm.GetString("strBtnResetStationInfo"));
        }

        private void buttonSaveStation_MouseEnter(object sender, EventArgs e)
        {
            toolTipForObsFileProperty.SetToolTip(buttonSaveStation, rm.GetString("strBtnSaveStationInfo"));
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Every value committed in the grid notifies listeners at once.
            OnUpdateObsFileProerty();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases that too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Property));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.buttonResetStation = new System.Windows.Forms.Button();
            this.buttonSaveStation = new System.Windows.Forms.Button();
            this.buttonImportStation = new System.Windows.Forms.Button();
            this.toolTipForObsFileProperty = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.propertyGrid);
            this.toolTipForObsFileProperty.SetToolTip(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.ToolTip"));
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.buttonResetStation);
            this.splitContainer1.Panel2.Controls.Add(this.buttonSaveStation);
            this.splitContainer1.Panel2.Controls.Add(this.buttonImportStation);
            this.toolTipForObsFileProperty.SetToolTip(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.ToolTip"));
            this.toolTipForObsFileProperty.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
            // 
            // propertyGrid
            // 
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.ToolbarVisible = false;
            this.toolTipForObsFileProperty.SetToolTip(this.propertyGrid, resources.GetString("propertyGrid.ToolTip"));
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // buttonResetStation
            // 
            resources.ApplyResources(this.buttonResetStation, "buttonResetStation");
            this.buttonResetStation.Name = "buttonResetStation";
            this.toolTipForObsFileProperty.SetToolTip(this.buttonResetStation, resources.GetString("buttonResetStation.ToolTip"));
            this.buttonResetStation.UseVisualStyleBackColor = true;
            this.buttonResetStation.Click += new System.EventHandler(this.buttonResetStation_Click);
            this.buttonResetStation.MouseEnter += new System.EventHandler(this.buttonResetStation_MouseEnter);
            // 
            // buttonSaveStation
            // 
            resources.ApplyResources(this.buttonSaveStation, "buttonSaveStation");
            this.buttonSaveStation.Name = "buttonSaveStation";
            this.toolTipForObsFileProperty.SetToolTip(this.buttonSaveStation, resources.GetString("buttonSaveStation.ToolTip"));
            this.buttonSaveStation.UseVisualStyleBackColor = true;
            this.buttonSaveStation.Click += new System.EventHandler(this.buttonSaveStation_Click);
            this.buttonSaveStation.MouseEnter += new System.EventHandler(this.buttonSaveStation_MouseEnter);
            // 
            // buttonImportStation
            // 
            resources.ApplyResources(this.buttonImportStation, "buttonImportStation");
            this.buttonImportStation.Name = "buttonImportStation";
            this.toolTipForObsFileProperty.SetToolTip(this.buttonImportStation, resources.GetString("buttonImportStation.ToolTip"));
            this.buttonImportStation.UseVisualStyleBackColor = true;
            this.buttonImportStation.Click += new System.EventHandler(this.buttonImportStation_Click);
            this.buttonImportStation.MouseEnter += new System.EventHandler(this.buttonImportStation_MouseEnter);
            // 
            // Property
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "Property";
            this.toolTipForObsFileProperty.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.Property_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// ObsFileProperty编辑事件对应的参数
    /// </summary>
    public class ObsFilePropertyEditedEventArgs : EventArgs
    {
        /// <summary>
        /// This is the grid's selected object itself, so listeners and the grid share one instance.
        /// </summary>
        public ObsFileProperty obsfileproperty; 
    }
}
