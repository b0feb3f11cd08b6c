namespace BriveLio
{
    partial class ReceiverListForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReceiverListForm));
            this.dataGridViewSerialPorts = new QCDataGridView();
            this.ColumnCOMN0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnConnectedOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRecvSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSettingOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCORSSettingOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRatioSettingOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSwitchSettingOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSectionOld = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSectionToSet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTSectionSetOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnInformation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSerialPorts)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewSerialPorts
            // 
            resources.ApplyResources(this.dataGridViewSerialPorts, "dataGridViewSerialPorts");
            this.dataGridViewSerialPorts.AllowUserToAddRows = false;
            this.dataGridViewSerialPorts.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewSerialPorts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSerialPorts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnCOMN0,
            this.ColumnConnectedOK,
            this.ColumnRecvSN,
            this.ColumnSettingOK,
            this.ColumnCORSSettingOK,
            this.ColumnRatioSettingOK,
            this.ColumnSwitchSettingOK,
            this.ColumnSectionOld,
            this.ColumnSectionToSet,
            this.ColumnBTSectionSetOK,
            this.ColumnInformation});
            this.dataGridViewSerialPorts.Name = "dataGridViewSerialPorts";
            this.dataGridViewSerialPorts.ReadOnly = true;
            this.dataGridViewSerialPorts.RowTemplate.Height = 23;
            this.dataGridViewSerialPorts.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSerialPorts.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewSerialPorts_RowPostPaint);
            // 
            // ColumnCOMN0
            // 
            resources.ApplyResources(this.ColumnCOMN0, "ColumnCOMN0");
            this.ColumnCOMN0.Name = "ColumnCOMN0";
            this.ColumnCOMN0.ReadOnly = true;
            // 
            // ColumnConnectedOK
            // 
            resources.ApplyResources(this.ColumnConnectedOK, "ColumnConnectedOK");
            this.ColumnConnectedOK.Name = "ColumnConnectedOK";
            this.ColumnConnectedOK.ReadOnly = true;
            // 
            // ColumnRecvSN
            // 
            resources.ApplyResources(this.ColumnRecvSN, "ColumnRecvSN");
            this.ColumnRecvSN.Name = "ColumnRecvSN";
            this.ColumnRecvSN.ReadOnly = true;
            // 
            // ColumnSettingOK
            // 
            resources.ApplyResources(this.ColumnSettingOK, "ColumnSettingOK");
            this.ColumnSettingOK.Name = "ColumnSettingOK";
            this.ColumnSettingOK.ReadOnly = true;
            // 
            // ColumnCORSSettingOK
            // 
            resources.ApplyResources(this.ColumnCORSSettingOK, "ColumnCORSSettingOK");
            this.ColumnCORSSettingOK.Name = "ColumnCORSSettingOK";
            this.ColumnCORSSettingOK.ReadOnly = true;
            // 
            // ColumnRatioSettingOK
            // 
            resources.ApplyResources(this.ColumnRatioSettingOK, "ColumnRatioSettingOK");
            this.ColumnRatioSettingOK.Name = "ColumnRatioSettingOK";
            this.ColumnRatioSettingOK.ReadOnly = true;
            // 
            // ColumnSwitchSettingOK
            // 
            resources.ApplyResources(this.ColumnSwitchSettingOK, "ColumnSwitchSettingOK");
            this.ColumnSwitchSettingOK.Name = "ColumnSwitchSettingOK";
            this.ColumnSwitchSettingOK.ReadOnly = true;
            // 
            // ColumnSectionOld
            // 
            resources.ApplyResources(this.ColumnSectionOld, "ColumnSectionOld");
            this.ColumnSectionOld.Name = "ColumnSectionOld";
            this.ColumnSectionOld.ReadOnly = true;
            // 
            // ColumnSectionToSet
            // 
            resources.ApplyResources(this.ColumnSectionToSet, "ColumnSectionToSet");
            this.ColumnSectionToSet.Name = "ColumnSectionToSet";
            this.ColumnSectionToSet.ReadOnly = true;
            // 
            // ColumnBTSectionSetOK
            // 
            resources.ApplyResources(this.ColumnBTSectionSetOK, "ColumnBTSectionSetOK");
            this.ColumnBTSectionSetOK.Name = "ColumnBTSectionSetOK";
            this.ColumnBTSectionSetOK.ReadOnly = true;
            // 
            // ColumnInformation
            // 
            resources.ApplyResources(this.ColumnInformation, "ColumnInformation");
            this.ColumnInformation.Name = "ColumnInformation";
            this.ColumnInformation.ReadOnly = true;
            // 
            // ReceiverListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewSerialPorts);
            this.Name = "ReceiverListForm";
            this.Load += new System.EventHandler(this.ReceiverListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSerialPorts)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private QCDataGridView dataGridViewSerialPorts;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCOMN0;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnConnectedOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRecvSN;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSettingOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCORSSettingOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRatioSettingOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSwitchSettingOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSectionOld;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSectionToSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBTSectionSetOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnInformation;
    }
}
