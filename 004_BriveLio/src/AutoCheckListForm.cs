/*
 * Shows one grid row per automatic check result and lets the user act on those rows.
 * SetAutoCheckFiles clears the grid and passes each SqlFirmwareResult to UpdateDataGridFileInfo.
 * That method finds or appends a row keyed by the file name in column 0 and fills all 29 cells on
 * the UI thread. The same column-0 name links the grid to tree selection through
 * SelectedTreeNodeHandler, and GetSelectedAutoFileList hands the selected names back to callers.
 * Right-clicking a cell opens a context menu whose items forward to the owning MainForm to open
 * reports or folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
    /// <summary>
    /// The form docks only in the document area, as DockAreas sets at the end of
    /// InitializeComponent. The grid is read-only and selects whole rows, so selection is read per
    /// row.
    /// </summary>
    public class AutoCheckListForm : DockForm
    {
        /// <summary>
        /// Owner that receives the context-menu commands. Each handler checks it for null and
        /// disposal first, so the menu items do nothing once the main window is gone.
        /// </summary>
        private MainForm mainform;
        /// <summary>
        /// The context menu is created with this container, so Dispose releases it together with
        /// the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Cells are addressed by index, so the column order set by AddRange in InitializeComponent
        /// is part of the contract. Column 0 holds the file name used as the row key.
        /// </summary>
        private QCDataGridView dataGridViewAutoCheckFileList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripAutoCheckList;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReportHtml;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutoProjDirectory;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutoFileDirectory;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAutoCheckFilePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSN;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTotalTestOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBeginCheckingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEndCheckingTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnIsReadRecInfoOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRecType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPN;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFirmVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnProdDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFirmDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnExpireDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRadioType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnOEMType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnGPRSModuleType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBTType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRAM;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBTInitialOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBTConnectTestOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBTConnSuccRate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSearchGNSSTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAccSensorOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNetOrRadioOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRadioTestOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSwitchToNetOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCORSOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnSaveStaticFileOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObsFileName;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTotalReportHtml;

        public AutoCheckListForm(MainForm mainForm)
        {
            this.mainform = mainForm;
            InitializeComponent();//窗体初始化
        }

        /// <summary>
        /// Writes one result into the grid, either replacing the row whose column 0 equals oldName
        /// or appending a new row. If firmResult carries a different fileName, the row is renamed
        /// in place because column 0 is overwritten. The work runs inside Invoke, so a caller on a
        /// worker thread blocks until the UI thread has written the row, and the form's handle must
        /// already exist.
        /// </summary>
        public void UpdateDataGridFileInfo(string oldName, SqlFirmwareResult firmResult)
        {
            EventHandler updateDelegate = delegate {
                int foundIndex = -1;
                for (int i = 0; i < dataGridViewAutoCheckFileList.Rows.Count; i++)
                {
                    // The row is looked up by the file name in column 0. The first
                    // matching row wins.
                    if ((string)dataGridViewAutoCheckFileList.Rows[i].Cells[0].Value == oldName)
                    {
                        foundIndex = i;
                        break;
                    }
                }

                if (foundIndex == -1)
                {
                    // Adds one empty row. AllowUserToAddRows is false, so the grid has no trailing
                    // placeholder row and the new row sits at Count - 1.
                    dataGridViewAutoCheckFileList.Rows.Add(1);
                    foundIndex = dataGridViewAutoCheckFileList.Rows.Count - 1;
                }

                // j walks the cells left to right and must follow the column order in
                // InitializeComponent exactly. Adding or dropping one assignment shifts every
                // later value into the wrong column.
                int j = 0;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.fileName;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.filePath;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.recSN;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.IsTotalOKStr;
                // Seconds and milliseconds are merged into one double and padded with the format
                // 00.000000. For example, 9 s and 250 ms become 9.25, which prints as 09.250000.
                // The year gets four digits and the other parts two.
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:00.000000}",
                    firmResult.beginCheckTime.Year, firmResult.beginCheckTime.Month, firmResult.beginCheckTime.Day, firmResult.beginCheckTime.Hour,
                    firmResult.beginCheckTime.Minute, firmResult.beginCheckTime.Second + firmResult.beginCheckTime.Millisecond * 0.001);
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:00.000000}",
                    firmResult.endCheckTime.Year, firmResult.endCheckTime.Month, firmResult.endCheckTime.Day, firmResult.endCheckTime.Hour,
                    firmResult.endCheckTime.Minute, firmResult.endCheckTime.Second + firmResult.endCheckTime.Millisecond * 0.001);

                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.IsReadRecInfoOKStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.recType;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.recPN;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.firmVersion;
                // These three dates show only year, month and day, so any time part of prodDate,
                // firmDate or expirDate is dropped.
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = string.Format("{0:D4}/{1:D2}/{2:D2}",
                    firmResult.prodDate.Year, firmResult.prodDate.Month, firmResult.prodDate.Day);
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = string.Format("{0:D4}/{1:D2}/{2:D2}",
                    firmResult.firmDate.Year, firmResult.firmDate.Month, firmResult.firmDate.Day);
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = string.Format("{0:D4}/{1:D2}/{2:D2}",
                    firmResult.expirDate.Year, firmResult.expirDate.Month, firmResult.expirDate.Day);
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.radioType;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.oemType;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.gprsModuType;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.btType;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.ram;

                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.BtInitStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.BtConnTestStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.btConnSucc;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.searchGNSSTime;

                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.AccSensorStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.NetRadioStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.RadioResultStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.SwitchToNetStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.CorsResultStr;
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.SaveStaticDataStr;
                // This is the 29th and last write, which fills ColumnObsFileName.
                dataGridViewAutoCheckFileList.Rows[foundIndex].Cells[j++].Value = firmResult.hcnfile;
            };
            this.Invoke(updateDelegate);
        }

        /// <summary>
        /// Rebuilds the grid from a list. Each result is keyed by its own fileName, so a later
        /// result with the same name overwrites the earlier row instead of adding a second one. An
        /// empty list leaves the grid empty.
        /// </summary>
        public void SetAutoCheckFiles(List<SqlFirmwareResult> firmresults)
        {
            dataGridViewAutoCheckFileList.Rows.Clear();
            for (int i = 0; i < firmresults.Count; ++i)
            {
                SqlFirmwareResult firmResult = firmresults[i];
                UpdateDataGridFileInfo(firmResult.fileName, firmResult);
            }
        }

        /// <summary>
        /// Mirrors a tree selection onto the grid. Every row whose column 0 equals the tag's
        /// fileName is selected and all others are deselected, so several rows can end up selected
        /// if names repeat. With a null argument or tag the selection stays as it was.
        /// </summary>
        public void SelectedTreeNodeHandler(object sender, TreeNodeSelectedEventArgs e)
        {
            if (e != null && e.autoCheckTreeTag != null)
            {
                foreach (DataGridViewRow row in dataGridViewAutoCheckFileList.Rows)
                {
                    if ((string)row.Cells[0].Value == e.autoCheckTreeTag.fileName)
                    {
                        row.Selected = true;
                    }
                    else
                    {
                        row.Selected = false;
                    }
                }
            }
            // Forces any pending repaint now rather than waiting for the message loop; this runs
            // even when the selection was left unchanged.
            this.Update();
        }

        /// <summary>
        /// Appends the column-0 names of the selected rows in grid order. The list is not cleared
        /// first, so existing entries remain and names may repeat. A null list makes the call
        /// return without doing anything.
        /// </summary>
        public void GetSelectedAutoFileList(ref List<string> SelectedFileNameList)
        {
            if (SelectedFileNameList == null)
            {
                return;
            }
            foreach (DataGridViewRow row in dataGridViewAutoCheckFileList.Rows)
            {
                if (row.Selected)
                {
                    SelectedFileNameList.Add((string)row.Cells[0].Value);
                }
            }
        }

        /// <summary>
        /// Draws the 1-based row number into the row header after each row paints; for example,
        /// RowIndex 0 shows as 1.
        /// </summary>
        private void dataGridViewAutoCheckFileList_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The text box is the header width less 4 pixels, so the right-aligned number keeps a
            // small gap from the header's right edge.
            Rectangle rectangle = new Rectangle(e.RowBounds.Location.X, e.RowBounds.Location.Y, dataGridViewAutoCheckFileList.RowHeadersWidth - 4, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), dataGridViewAutoCheckFileList.RowHeadersDefaultCellStyle.Font, rectangle, dataGridViewAutoCheckFileList.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }

        private void dataGridViewAutoCheckFileList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Header clicks report an index of -1, so these bounds checks limit the menu to
                // clicks on real cells.
                if (e.RowIndex >= 0 && e.RowIndex < dataGridViewAutoCheckFileList.Rows.Count
                    && e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewAutoCheckFileList.Columns.Count)
                {
                    // MousePosition is in screen coordinates, which is what this Show overload
                    // expects.
                    contextMenuStripAutoCheckList.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                if (e.RowIndex >= 0 && e.RowIndex < dataGridViewAutoCheckFileList.Rows.Count
                    && e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewAutoCheckFileList.Columns.Count)
                {
                    string fileName = (string)dataGridViewAutoCheckFileList.Rows[e.RowIndex].Cells[1].Value;
                    SelectedRowEventArgs selectedRow = new SelectedRowEventArgs(fileName);
                }
            }
        }

        /// <summary>
        /// Forwards to the owning form and does nothing if that form is missing or already
        /// disposed. No row data is passed in the call.
        /// </summary>
        private void ContextMenuStrip_AutoCheckReportHtml(object sender, EventArgs e)
        {
            if (this.mainform != null && !this.mainform.IsDisposed)
            {
                this.mainform.OpenACheckReportHtml();
            }
        }

        private void toolStripMenuItemTotalReportHtml_Click(object sender, EventArgs e)
        {
            if (this.mainform != null && !this.mainform.IsDisposed)
            {
                this.mainform.OpenQACheckReportHtml(1);//打开自动测试报告
            }
        }

        private void ContextMenu_AutoFileDirectory_Click(object sender, EventArgs e)
        {
            if (this.mainform != null && !this.mainform.IsDisposed)
            {
                this.mainform.OpenACheckFileDirectory();
            }
        }

        private void ContexMenu_AutoProjDirectory_Click(object sender, EventArgs e)
        {
            if (this.mainform != null && !this.mainform.IsDisposed)
            {
                this.mainform.OpenACheckProjDirectory();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true, that is, on an explicit Dispose
            // rather than from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base DockForm disposal runs in both cases.
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoCheckListForm));
            this.dataGridViewAutoCheckFileList = new BriveLio.QCDataGridView();
            this.ColumnFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAutoCheckFilePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTotalTestOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBeginCheckingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnEndCheckingTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnIsReadRecInfoOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRecType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnPN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFirmVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnProdDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFirmDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnExpireDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRadioType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnOEMType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnGPRSModuleType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRAM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTInitialOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTConnectTestOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnBTConnSuccRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSearchGNSSTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAccSensorOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNetOrRadioOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRadioTestOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSwitchToNetOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCORSOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSaveStaticFileOK = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnObsFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStripAutoCheckList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemReportHtml = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemTotalReportHtml = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAutoProjDirectory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAutoFileDirectory = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAutoCheckFileList)).BeginInit();
            this.contextMenuStripAutoCheckList.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewAutoCheckFileList
            // 
            resources.ApplyResources(this.dataGridViewAutoCheckFileList, "dataGridViewAutoCheckFileList");
            this.dataGridViewAutoCheckFileList.AllowUserToAddRows = false;
            this.dataGridViewAutoCheckFileList.AllowUserToDeleteRows = false;
            this.dataGridViewAutoCheckFileList.AllowUserToResizeRows = false;
            this.dataGridViewAutoCheckFileList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewAutoCheckFileList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewAutoCheckFileList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewAutoCheckFileList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnFileName,
            this.ColumnAutoCheckFilePath,
            this.ColumnSN,
            this.ColumnTotalTestOK,
            this.ColumnBeginCheckingTime,
            this.ColumnEndCheckingTime,
            this.ColumnIsReadRecInfoOK,
            this.ColumnRecType,
            this.ColumnPN,
            this.ColumnFirmVersion,
            this.ColumnProdDate,
            this.ColumnFirmDate,
            this.ColumnExpireDate,
            this.ColumnRadioType,
            this.ColumnOEMType,
            this.ColumnGPRSModuleType,
            this.ColumnBTType,
            this.ColumnRAM,
            this.ColumnBTInitialOK,
            this.ColumnBTConnectTestOK,
            this.ColumnBTConnSuccRate,
            this.ColumnSearchGNSSTime,
            this.ColumnAccSensorOK,
            this.ColumnNetOrRadioOK,
            this.ColumnRadioTestOK,
            this.ColumnSwitchToNetOK,
            this.ColumnCORSOK,
            this.ColumnSaveStaticFileOK,
            this.ColumnObsFileName});
            this.dataGridViewAutoCheckFileList.Name = "dataGridViewAutoCheckFileList";
            this.dataGridViewAutoCheckFileList.ReadOnly = true;
            this.dataGridViewAutoCheckFileList.RowTemplate.Height = 23;
            this.dataGridViewAutoCheckFileList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewAutoCheckFileList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewAutoCheckFileList_CellMouseClick);
            this.dataGridViewAutoCheckFileList.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewAutoCheckFileList_RowPostPaint);
            // 
            // ColumnFileName
            // 
            resources.ApplyResources(this.ColumnFileName, "ColumnFileName");
            this.ColumnFileName.Name = "ColumnFileName";
            this.ColumnFileName.ReadOnly = true;
            // 
            // ColumnAutoCheckFilePath
            // 
            resources.ApplyResources(this.ColumnAutoCheckFilePath, "ColumnAutoCheckFilePath");
            this.ColumnAutoCheckFilePath.Name = "ColumnAutoCheckFilePath";
            this.ColumnAutoCheckFilePath.ReadOnly = true;
            // 
            // ColumnSN
            // 
            resources.ApplyResources(this.ColumnSN, "ColumnSN");
            this.ColumnSN.Name = "ColumnSN";
            this.ColumnSN.ReadOnly = true;
            // 
            // ColumnTotalTestOK
            // 
            resources.ApplyResources(this.ColumnTotalTestOK, "ColumnTotalTestOK");
            this.ColumnTotalTestOK.Name = "ColumnTotalTestOK";
            this.ColumnTotalTestOK.ReadOnly = true;
            // 
            // ColumnBeginCheckingTime
            // 
            resources.ApplyResources(this.ColumnBeginCheckingTime, "ColumnBeginCheckingTime");
            this.ColumnBeginCheckingTime.Name = "ColumnBeginCheckingTime";
            this.ColumnBeginCheckingTime.ReadOnly = true;
            // 
            // ColumnEndCheckingTime
            // 
            resources.ApplyResources(this.ColumnEndCheckingTime, "ColumnEndCheckingTime");
            this.ColumnEndCheckingTime.Name = "ColumnEndCheckingTime";
            this.ColumnEndCheckingTime.ReadOnly = true;
            // 
            // ColumnIsReadRecInfoOK
            // 
            resources.ApplyResources(this.ColumnIsReadRecInfoOK, "ColumnIsReadRecInfoOK");
            this.ColumnIsReadRecInfoOK.Name = "ColumnIsReadRecInfoOK";
            this.ColumnIsReadRecInfoOK.ReadOnly = true;
            // 
            // ColumnRecType
            // 
            resources.ApplyResources(this.ColumnRecType, "ColumnRecType");
            this.ColumnRecType.Name = "ColumnRecType";
            this.ColumnRecType.ReadOnly = true;
            // 
            // ColumnPN
            // 
            resources.ApplyResources(this.ColumnPN, "ColumnPN");
            this.ColumnPN.Name = "ColumnPN";
            this.ColumnPN.ReadOnly = true;
            // 
            // ColumnFirmVersion
            // 
            resources.ApplyResources(this.ColumnFirmVersion, "ColumnFirmVersion");
            this.ColumnFirmVersion.Name = "ColumnFirmVersion";
            this.ColumnFirmVersion.ReadOnly = true;
            // 
            // ColumnProdDate
            // 
            resources.ApplyResources(this.ColumnProdDate, "ColumnProdDate");
            this.ColumnProdDate.Name = "ColumnProdDate";
            this.ColumnProdDate.ReadOnly = true;
            // 
            // ColumnFirmDate
            // 
            resources.ApplyResources(this.ColumnFirmDate, "ColumnFirmDate");
            this.ColumnFirmDate.Name = "ColumnFirmDate";
            this.ColumnFirmDate.ReadOnly = true;
            // 
            // ColumnExpireDate
            // 
            resources.ApplyResources(this.ColumnExpireDate, "ColumnExpireDate");
            this.ColumnExpireDate.Name = "ColumnExpireDate";
            this.ColumnExpireDate.ReadOnly = true;
            // 
            // ColumnRadioType
            // 
            resources.ApplyResources(this.ColumnRadioType, "ColumnRadioType");
            this.ColumnRadioType.Name = "ColumnRadioType";
            this.ColumnRadioType.ReadOnly = true;
            // 
            // ColumnOEMType
            // 
            resources.ApplyResources(this.ColumnOEMType, "ColumnOEMType");
            this.ColumnOEMType.Name = "ColumnOEMType";
            this.ColumnOEMType.ReadOnly = true;
            // 
            // ColumnGPRSModuleType
            // 
            resources.ApplyResources(this.ColumnGPRSModuleType, "ColumnGPRSModuleType");
            this.ColumnGPRSModuleType.Name = "ColumnGPRSModuleType";
            this.ColumnGPRSModuleType.ReadOnly = true;
            // 
            // ColumnBTType
            // 
            resources.ApplyResources(this.ColumnBTType, "ColumnBTType");
            this.ColumnBTType.Name = "ColumnBTType";
            this.ColumnBTType.ReadOnly = true;
            // 
            // ColumnRAM
            // 
            resources.ApplyResources(this.ColumnRAM, "ColumnRAM");
            this.ColumnRAM.Name = "ColumnRAM";
            this.ColumnRAM.ReadOnly = true;
            // 
            // ColumnBTInitialOK
            // 
            resources.ApplyResources(this.ColumnBTInitialOK, "ColumnBTInitialOK");
            this.ColumnBTInitialOK.Name = "ColumnBTInitialOK";
            this.ColumnBTInitialOK.ReadOnly = true;
            // 
            // ColumnBTConnectTestOK
            // 
            resources.ApplyResources(this.ColumnBTConnectTestOK, "ColumnBTConnectTestOK");
            this.ColumnBTConnectTestOK.Name = "ColumnBTConnectTestOK";
            this.ColumnBTConnectTestOK.ReadOnly = true;
            // 
            // ColumnBTConnSuccRate
            // 
            resources.ApplyResources(this.ColumnBTConnSuccRate, "ColumnBTConnSuccRate");
            this.ColumnBTConnSuccRate.Name = "ColumnBTConnSuccRate";
            this.ColumnBTConnSuccRate.ReadOnly = true;
            // 
            // ColumnSearchGNSSTime
            // 
            resources.ApplyResources(this.ColumnSearchGNSSTime, "ColumnSearchGNSSTime");
            this.ColumnSearchGNSSTime.Name = "ColumnSearchGNSSTime";
            this.ColumnSearchGNSSTime.ReadOnly = true;
            // 
            // ColumnAccSensorOK
            // 
            resources.ApplyResources(this.ColumnAccSensorOK, "ColumnAccSensorOK");
            this.ColumnAccSensorOK.Name = "ColumnAccSensorOK";
            this.ColumnAccSensorOK.ReadOnly = true;
            // 
            // ColumnNetOrRadioOK
            // 
            resources.ApplyResources(this.ColumnNetOrRadioOK, "ColumnNetOrRadioOK");
            this.ColumnNetOrRadioOK.Name = "ColumnNetOrRadioOK";
            this.ColumnNetOrRadioOK.ReadOnly = true;
            // 
            // ColumnRadioTestOK
            // 
            resources.ApplyResources(this.ColumnRadioTestOK, "ColumnRadioTestOK");
            this.ColumnRadioTestOK.Name = "ColumnRadioTestOK";
            this.ColumnRadioTestOK.ReadOnly = true;
            // 
            // ColumnSwitchToNetOK
            // 
            resources.ApplyResources(this.ColumnSwitchToNetOK, "ColumnSwitchToNetOK");
            this.ColumnSwitchToNetOK.Name = "ColumnSwitchToNetOK";
            this.ColumnSwitchToNetOK.ReadOnly = true;
            // 
            // ColumnCORSOK
            // 
            resources.ApplyResources(this.ColumnCORSOK, "ColumnCORSOK");
            this.ColumnCORSOK.Name = "ColumnCORSOK";
            this.ColumnCORSOK.ReadOnly = true;
            // 
            // ColumnSaveStaticFileOK
            // 
            resources.ApplyResources(this.ColumnSaveStaticFileOK, "ColumnSaveStaticFileOK");
            this.ColumnSaveStaticFileOK.Name = "ColumnSaveStaticFileOK";
            this.ColumnSaveStaticFileOK.ReadOnly = true;
            // 
            // ColumnObsFileName
            // 
            resources.ApplyResources(this.ColumnObsFileName, "ColumnObsFileName");
            this.ColumnObsFileName.Name = "ColumnObsFileName";
            this.ColumnObsFileName.ReadOnly = true;
            // 
            // contextMenuStripAutoCheckList
            // 
            resources.ApplyResources(this.contextMenuStripAutoCheckList, "contextMenuStripAutoCheckList");
            this.contextMenuStripAutoCheckList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemReportHtml,
            this.toolStripMenuItemTotalReportHtml,
            this.toolStripMenuItemAutoProjDirectory,
            this.toolStripMenuItemAutoFileDirectory});
            this.contextMenuStripAutoCheckList.Name = "contextMenuStripAutoCheckList";
            // 
            // toolStripMenuItemReportHtml
            // 
            resources.ApplyResources(this.toolStripMenuItemReportHtml, "toolStripMenuItemReportHtml");
            this.toolStripMenuItemReportHtml.Name = "toolStripMenuItemReportHtml";
            this.toolStripMenuItemReportHtml.Click += new System.EventHandler(this.ContextMenuStrip_AutoCheckReportHtml);
            // 
            // toolStripMenuItemTotalReportHtml
            // 
            resources.ApplyResources(this.toolStripMenuItemTotalReportHtml, "toolStripMenuItemTotalReportHtml");
            this.toolStripMenuItemTotalReportHtml.Name = "toolStripMenuItemTotalReportHtml";
            this.toolStripMenuItemTotalReportHtml.Click += new System.EventHandler(this.toolStripMenuItemTotalReportHtml_Click);
            // 
            // toolStripMenuItemAutoProjDirectory
            // 
            resources.ApplyResources(this.toolStripMenuItemAutoProjDirectory, "toolStripMenuItemAutoProjDirectory");
            this.toolStripMenuItemAutoProjDirectory.Name = "toolStripMenuItemAutoProjDirectory";
            this.toolStripMenuItemAutoProjDirectory.Click += new System.EventHandler(this.ContexMenu_AutoProjDirectory_Click);
            // 
            // toolStripMenuItemAutoFileDirectory
            // 
            resources.ApplyResources(this.toolStripMenuItemAutoFileDirectory, "toolStripMenuItemAutoFileDirectory");
            this.toolStripMenuItemAutoFileDirectory.Name = "toolStripMenuItemAutoFileDirectory";
            this.toolStripMenuItemAutoFileDirectory.Click += new System.EventHandler(this.ContextMenu_AutoFileDirectory_Click);
            // 
            // AutoCheckListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewAutoCheckFileList);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Name = "AutoCheckListForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewAutoCheckFileList)).EndInit();
            this.contextMenuStripAutoCheckList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
