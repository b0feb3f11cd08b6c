namespace BriveLio
{
    partial class BTSectSettingForm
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTSectSettingForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewBTSectionSettings = new QCDataGridView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.ColumnCOM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnReceiverSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTSectionOld = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTSectionToSet = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBTSectionSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.dataGridViewBTSectionSettings);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.buttonCancel);
            this.splitContainer1.Panel2.Controls.Add(this.buttonOK);
            // 
            // dataGridViewBTSectionSettings
            // 
            resources.ApplyResources(this.dataGridViewBTSectionSettings, "dataGridViewBTSectionSettings");
            this.dataGridViewBTSectionSettings.AllowUserToAddRows = false;
            this.dataGridViewBTSectionSettings.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridViewBTSectionSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewBTSectionSettings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnCOM,
            this.ColumnReceiverSN,
            this.ColumnBTSectionOld,
            this.ColumnBTSectionToSet});
            this.dataGridViewBTSectionSettings.Name = "dataGridViewBTSectionSettings";
            this.dataGridViewBTSectionSettings.RowTemplate.Height = 23;
            this.dataGridViewBTSectionSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewBTSectionSettings.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewBTSectionSettings_RowPostPaint);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ColumnCOM
            // 
            resources.ApplyResources(this.ColumnCOM, "ColumnCOM");
            this.ColumnCOM.Name = "ColumnCOM";
            // 
            // ColumnReceiverSN
            // 
            resources.ApplyResources(this.ColumnReceiverSN, "ColumnReceiverSN");
            this.ColumnReceiverSN.Name = "ColumnReceiverSN";
            // 
            // ColumnBTSectionOld
            // 
            resources.ApplyResources(this.ColumnBTSectionOld, "ColumnBTSectionOld");
            this.ColumnBTSectionOld.Name = "ColumnBTSectionOld";
            // 
            // ColumnBTSectionToSet
            // 
            resources.ApplyResources(this.ColumnBTSectionToSet, "ColumnBTSectionToSet");
            this.ColumnBTSectionToSet.Name = "ColumnBTSectionToSet";
            // 
            // BTSectSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "BTSectSettingForm";
            this.Load += new System.EventHandler(this.BTSectionSettingForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBTSectionSettings)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private QCDataGridView dataGridViewBTSectionSettings;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCOM;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnReceiverSN;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBTSectionOld;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnBTSectionToSet;
    }
}
