using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveLio.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace BriveLio
{
	public class ObsListForm : DockContent
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::BriveLio.ObsListForm));
			this.dataGridViewObsList = new global::BriveLio.QCDataGridView();
			this.Column1 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column20 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column21 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column23 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column5 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column22 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column6 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column7 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column8 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column19 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column9 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column10 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column11 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column12 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column18 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column13 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column14 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column15 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column16 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column17 = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStripObsList = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.ToolStripMenuItemCheckAllFiles = new global::System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemCheckSelectedFiles = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemConvertAllFiles = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemConvertSelectedFiles = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new global::System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemQCSettings = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemRINEXOption = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemAntennaSetting = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new global::System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemOpenQCheckReportHtml = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemGenQCherckReportHtml = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemOpenObsProjDirectory = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemOpenObsFileDirectory = new global::System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemDelete = new global::System.Windows.Forms.ToolStripMenuItem();
			((global::System.ComponentModel.ISupportInitialize)this.dataGridViewObsList).BeginInit();
			this.contextMenuStripObsList.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.dataGridViewObsList, "dataGridViewObsList");
			this.dataGridViewObsList.AllowUserToAddRows = false;
			this.dataGridViewObsList.AllowUserToDeleteRows = false;
			this.dataGridViewObsList.AllowUserToResizeRows = false;
			this.dataGridViewObsList.BackgroundColor = global::System.Drawing.SystemColors.Window;
			this.dataGridViewObsList.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridViewObsList.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewObsList.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[]
			{
				this.Column1,
				this.Column2,
				this.Column3,
				this.Column4,
				this.Column20,
				this.Column21,
				this.Column23,
				this.Column5,
				this.Column22,
				this.Column6,
				this.Column7,
				this.Column8,
				this.Column19,
				this.Column9,
				this.Column10,
				this.Column11,
				this.Column12,
				this.Column18,
				this.Column13,
				this.Column14,
				this.Column15,
				this.Column16,
				this.Column17
			});
			this.dataGridViewObsList.Name = "dataGridViewObsList";
			this.dataGridViewObsList.ReadOnly = true;
			this.dataGridViewObsList.RowHeadersVisible = false;
			this.dataGridViewObsList.RowTemplate.Height = 23;
			this.dataGridViewObsList.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewObsList.CellMouseClick += new global::System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewObsList_CellMouseClick);
			this.dataGridViewObsList.KeyUp += new global::System.Windows.Forms.KeyEventHandler(this.dataGridViewObsList_KeyUp);
			resources.ApplyResources(this.Column1, "Column1");
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			resources.ApplyResources(this.Column2, "Column2");
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			resources.ApplyResources(this.Column3, "Column3");
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			resources.ApplyResources(this.Column4, "Column4");
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			resources.ApplyResources(this.Column20, "Column20");
			this.Column20.Name = "Column20";
			this.Column20.ReadOnly = true;
			resources.ApplyResources(this.Column21, "Column21");
			this.Column21.Name = "Column21";
			this.Column21.ReadOnly = true;
			resources.ApplyResources(this.Column23, "Column23");
			this.Column23.Name = "Column23";
			this.Column23.ReadOnly = true;
			resources.ApplyResources(this.Column5, "Column5");
			this.Column5.Name = "Column5";
			this.Column5.ReadOnly = true;
			resources.ApplyResources(this.Column22, "Column22");
			this.Column22.Name = "Column22";
			this.Column22.ReadOnly = true;
			resources.ApplyResources(this.Column6, "Column6");
			this.Column6.Name = "Column6";
			this.Column6.ReadOnly = true;
			resources.ApplyResources(this.Column7, "Column7");
			this.Column7.Name = "Column7";
			this.Column7.ReadOnly = true;
			resources.ApplyResources(this.Column8, "Column8");
			this.Column8.Name = "Column8";
			this.Column8.ReadOnly = true;
			resources.ApplyResources(this.Column19, "Column19");
			this.Column19.Name = "Column19";
			this.Column19.ReadOnly = true;
			resources.ApplyResources(this.Column9, "Column9");
			this.Column9.Name = "Column9";
			this.Column9.ReadOnly = true;
			resources.ApplyResources(this.Column10, "Column10");
			this.Column10.Name = "Column10";
			this.Column10.ReadOnly = true;
			resources.ApplyResources(this.Column11, "Column11");
			this.Column11.Name = "Column11";
			this.Column11.ReadOnly = true;
			resources.ApplyResources(this.Column12, "Column12");
			this.Column12.Name = "Column12";
			this.Column12.ReadOnly = true;
			resources.ApplyResources(this.Column18, "Column18");
			this.Column18.Name = "Column18";
			this.Column18.ReadOnly = true;
			resources.ApplyResources(this.Column13, "Column13");
			this.Column13.Name = "Column13";
			this.Column13.ReadOnly = true;
			resources.ApplyResources(this.Column14, "Column14");
			this.Column14.Name = "Column14";
			this.Column14.ReadOnly = true;
			resources.ApplyResources(this.Column15, "Column15");
			this.Column15.Name = "Column15";
			this.Column15.ReadOnly = true;
			resources.ApplyResources(this.Column16, "Column16");
			this.Column16.Name = "Column16";
			this.Column16.ReadOnly = true;
			resources.ApplyResources(this.Column17, "Column17");
			this.Column17.Name = "Column17";
			this.Column17.ReadOnly = true;
			resources.ApplyResources(this.contextMenuStripObsList, "contextMenuStripObsList");
			this.contextMenuStripObsList.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.ToolStripMenuItemCheckAllFiles,
				this.ToolStripMenuItemCheckSelectedFiles,
				this.toolStripMenuItemConvertAllFiles,
				this.toolStripMenuItemConvertSelectedFiles,
				this.toolStripSeparator3,
				this.toolStripMenuItemQCSettings,
				this.toolStripMenuItemRINEXOption,
				this.toolStripMenuItemAntennaSetting,
				this.toolStripSeparator2,
				this.ToolStripMenuItemOpenQCheckReportHtml,
				this.toolStripMenuItemGenQCherckReportHtml,
				this.toolStripMenuItemOpenObsProjDirectory,
				this.toolStripMenuItemOpenObsFileDirectory,
				this.toolStripSeparator1,
				this.toolStripMenuItemDelete
			});
			this.contextMenuStripObsList.Name = "contextMenuStripObsList";
			resources.ApplyResources(this.ToolStripMenuItemCheckAllFiles, "ToolStripMenuItemCheckAllFiles");
			this.ToolStripMenuItemCheckAllFiles.Name = "ToolStripMenuItemCheckAllFiles";
			this.ToolStripMenuItemCheckAllFiles.Click += new global::System.EventHandler(this.ContextMenu_CheckAllFiles_Click);
			resources.ApplyResources(this.ToolStripMenuItemCheckSelectedFiles, "ToolStripMenuItemCheckSelectedFiles");
			this.ToolStripMenuItemCheckSelectedFiles.Name = "ToolStripMenuItemCheckSelectedFiles";
			this.ToolStripMenuItemCheckSelectedFiles.Click += new global::System.EventHandler(this.ContextMenu_CheckSelectedFiles_Click);
			resources.ApplyResources(this.toolStripMenuItemConvertAllFiles, "toolStripMenuItemConvertAllFiles");
			this.toolStripMenuItemConvertAllFiles.Name = "toolStripMenuItemConvertAllFiles";
			this.toolStripMenuItemConvertAllFiles.Click += new global::System.EventHandler(this.toolStripMenuItemConvertAllFiles_Click);
			resources.ApplyResources(this.toolStripMenuItemConvertSelectedFiles, "toolStripMenuItemConvertSelectedFiles");
			this.toolStripMenuItemConvertSelectedFiles.Name = "toolStripMenuItemConvertSelectedFiles";
			this.toolStripMenuItemConvertSelectedFiles.Click += new global::System.EventHandler(this.toolStripMenuItemConvertSelectedFiles_Click);
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripMenuItemQCSettings, "toolStripMenuItemQCSettings");
			this.toolStripMenuItemQCSettings.Name = "toolStripMenuItemQCSettings";
			this.toolStripMenuItemQCSettings.Click += new global::System.EventHandler(this.toolStripMenuItemQCSettings_Click);
			resources.ApplyResources(this.toolStripMenuItemRINEXOption, "toolStripMenuItemRINEXOption");
			this.toolStripMenuItemRINEXOption.Name = "toolStripMenuItemRINEXOption";
			this.toolStripMenuItemRINEXOption.Click += new global::System.EventHandler(this.toolStripMenuItemRINEXOption_Click);
			resources.ApplyResources(this.toolStripMenuItemAntennaSetting, "toolStripMenuItemAntennaSetting");
			this.toolStripMenuItemAntennaSetting.Name = "toolStripMenuItemAntennaSetting";
			this.toolStripMenuItemAntennaSetting.Click += new global::System.EventHandler(this.toolStripMenuItemAntennaSetting_Click);
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.ToolStripMenuItemOpenQCheckReportHtml, "ToolStripMenuItemOpenQCheckReportHtml");
			this.ToolStripMenuItemOpenQCheckReportHtml.Name = "ToolStripMenuItemOpenQCheckReportHtml";
			this.ToolStripMenuItemOpenQCheckReportHtml.Click += new global::System.EventHandler(this.ContextMenu_OpenQCheckReportHtml_Click);
			resources.ApplyResources(this.toolStripMenuItemGenQCherckReportHtml, "toolStripMenuItemGenQCherckReportHtml");
			this.toolStripMenuItemGenQCherckReportHtml.Name = "toolStripMenuItemGenQCherckReportHtml";
			this.toolStripMenuItemGenQCherckReportHtml.Click += new global::System.EventHandler(this.ContextMenu_GenQCheckReportHtml_Click);
			resources.ApplyResources(this.toolStripMenuItemOpenObsProjDirectory, "toolStripMenuItemOpenObsProjDirectory");
			this.toolStripMenuItemOpenObsProjDirectory.Name = "toolStripMenuItemOpenObsProjDirectory";
			this.toolStripMenuItemOpenObsProjDirectory.Click += new global::System.EventHandler(this.ContextMenuOpenObsProjDirectory_Click);
			resources.ApplyResources(this.toolStripMenuItemOpenObsFileDirectory, "toolStripMenuItemOpenObsFileDirectory");
			this.toolStripMenuItemOpenObsFileDirectory.Name = "toolStripMenuItemOpenObsFileDirectory";
			this.toolStripMenuItemOpenObsFileDirectory.Click += new global::System.EventHandler(this.ContextMenuOpenObsFileDirectory_Click);
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
			this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
			this.toolStripMenuItemDelete.Click += new global::System.EventHandler(this.toolStripMenuItemDelete_Click);
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.dataGridViewObsList);
			base.DockAreas = global::WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
			base.Name = "ObsListForm";
			base.Load += new global::System.EventHandler(this.ObsListForm_Load);
			((global::System.ComponentModel.ISupportInitialize)this.dataGridViewObsList).EndInit();
			this.contextMenuStripObsList.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		public event SelectedRow OnSelectedRow;

		public event ObsFileEdited OnObsFileEdited;

		public ObsListForm(Form parent)
		{
			this.InitializeComponent();
			this.mainform = (MainForm)parent;
		}

		protected override void OnClosing(global::System.ComponentModel.CancelEventArgs e)
		{
			base.Hide();
			e.Cancel = true;
			base.OnClosing(e);
		}

		public void ClearDataGridView()
		{
			this.dataGridViewObsList.Rows.Clear();
		}

		public void SendSelectedRowEvent(SelectedRowEventArgs e)
		{
			if (this.OnSelectedRow != null)
			{
				this.OnSelectedRow(this, e);
			}
		}

		public void SendObsFileEditedEvent(ObsFileEditedEventArgs e)
		{
			if (this.OnObsFileEdited != null)
			{
				this.OnObsFileEdited(this, e);
			}
		}

		public void RefreshAfterObsFilePropertyEdited(object obj, ObsFilePropertyEditedEventArgs e)
		{
			if (e == null || e.obsfileproperty == null)
			{
				return;
			}
			ObsfileInfo obsfileInfo = e.obsfileproperty.Obsfileinfo;
			if (obsfileInfo == null)
			{
				this.mainform.SearchObsfileInfo(e.obsfileproperty.FileName, ref obsfileInfo);
			}
			this.UPdateDataGridFileInfo(e.obsfileproperty.FileName, obsfileInfo);
		}

		public void SetObsFileList(List<ObsfileInfo> obsFileList)
		{
			this.dataGridViewObsList.Rows.Clear();
			for (int i = 0; i < obsFileList.Count; i++)
			{
				ObsfileInfo obsfileInfo = obsFileList[i];
				this.UPdateDataGridFileInfo(obsfileInfo.FileName, obsfileInfo);
			}
		}

		public void UPdateDataGridFileInfo(string oldName, ObsfileInfo fileinfo)
		{
			if (fileinfo == null)
			{
				return;
			}
			EventHandler eventHandler = delegate(object obj1, EventArgs evt)
			{
				int num = -1;
				int i = 0;
				while (i < this.dataGridViewObsList.Rows.Count)
				{
					if ((string)this.dataGridViewObsList.Rows[i].Cells[1].Value == oldName)
					{
						num = i;
						break;
					}
					i++;
				}
				if (num == -1)
				{
					this.dataGridViewObsList.Rows.Add(1);
					num = this.dataGridViewObsList.Rows.Count - 1;
				}
				int num2 = 0;
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = num + 1;
				if (fileinfo.obsfileProperty != null)
				{
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.obsfileProperty.FileName;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.obsfileProperty.MarkerName;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.obsfileProperty.HeightAntenna;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = string.Format("{0:F4}", fileinfo.obsfileProperty.HeightAntennaCorrected);
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = ConvertProperty.GetMeasureToStr(fileinfo.obsfileProperty.SurveyMethod);
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = (fileinfo.Header.reduceToPhase ? ConvertProperty.GetMeasureToStr(AntSurveyMethod.PHASECENTER) : ConvertProperty.GetMeasureToStr(AntSurveyMethod.VERTICAL));
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.obsfileProperty.TypeAntenna;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.obsfileProperty.ManufacturerAntenna;
				}
				else
				{
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.FileName;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.Header.markerName;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.Header.deltaH;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = string.Format("{0:F4}", fileinfo.Header.deltaH_);
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = ConvertProperty.GetMeasureToStr((AntSurveyMethod)fileinfo.Header.measuredto);
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = (fileinfo.Header.reduceToPhase ? ConvertProperty.GetMeasureToStr(AntSurveyMethod.PHASECENTER) : ConvertProperty.GetMeasureToStr(AntSurveyMethod.VERTICAL));
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.Header.antennaType;
					this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.Header.antManufacturer;
				}
				DateTime timeOfFirstObs = fileinfo.Header.timeOfFirstObs;
				DateTime timeOfLastObs = fileinfo.Header.timeOfLastObs;
				TimeSpan timeSpan = timeOfLastObs - timeOfFirstObs;
				TimeSpan timeSpan2 = timeSpan - new TimeSpan(timeSpan.Days, 0, 0, 0, 0);
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = fileinfo.QcResult.ErrorMsg;
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:00.000000}", new object[]
				{
					timeOfFirstObs.Year,
					timeOfFirstObs.Month,
					timeOfFirstObs.Day,
					timeOfFirstObs.Hour,
					timeOfFirstObs.Minute,
					(double)timeOfFirstObs.Second + (double)timeOfFirstObs.Millisecond * 0.001
				});
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:00.000000}", new object[]
				{
					timeOfLastObs.Year,
					timeOfLastObs.Month,
					timeOfLastObs.Day,
					timeOfLastObs.Hour,
					timeOfLastObs.Minute,
					(double)timeOfLastObs.Second + (double)timeOfLastObs.Millisecond * 0.001
				});
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = timeSpan.Days;
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = string.Format("{0:D2}:{1:D2}:{2:00.000000}", timeSpan2.Hours, timeSpan2.Minutes, (double)timeSpan2.Seconds + (double)timeSpan2.Milliseconds * 0.001);
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round((double)(fileinfo.QcResult.dataUseRatio * 100f), 1);
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round((double)fileinfo.QcResult.meanRmsMp1, 2).ToString("0.00");
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round((double)fileinfo.QcResult.meanRmsMp2, 2).ToString("0.00");
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round((double)fileinfo.QcResult.meanRmsMp5, 2).ToString("0.00");
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round(fileinfo.QcResult.oSlipsRatio, 0);
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round(fileinfo.QcResult.snr.snr1[0], 2).ToString("0.00");
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round(fileinfo.QcResult.snr.snr1[1], 2).ToString("0.00");
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round(fileinfo.QcResult.snr.snr2[0], 2).ToString("0.00");
				this.dataGridViewObsList.Rows[num].Cells[num2++].Value = Math.Round(fileinfo.QcResult.snr.snr2[1], 2).ToString("0.00");
			};
			base.Invoke(eventHandler);
		}

		public void UpdateLatestRow()
		{
			if (this.dataGridViewObsList.SelectedRows.Count > 0)
			{
				string fileName = (string)this.dataGridViewObsList.SelectedRows[0].Cells[1].Value;
				SelectedRowEventArgs e = new SelectedRowEventArgs(fileName);
				this.SendSelectedRowEvent(e);
			}
		}

		public int GetSelectedRows()
		{
			return this.dataGridViewObsList.SelectedRows.Count;
		}

		public void SelectedTreeNodeHandler(object sender, TreeNodeSelectedEventArgs e)
		{
			if (e == null)
			{
				return;
			}
			if (e.obsTreeTag != null)
			{
				foreach (object obj in this.dataGridViewObsList.Rows)
				{
					DataGridViewRow dataGridViewRow = (DataGridViewRow)obj;
					if ((string)dataGridViewRow.Cells[1].Value == e.obsTreeTag.obsFileProperty.FileName)
					{
						dataGridViewRow.Selected = true;
						this.dataGridViewObsList.CurrentCell = dataGridViewRow.Cells[1];
					}
					else
					{
						dataGridViewRow.Selected = false;
					}
				}
			}
		}

		private void ObsListForm_Load(object sender, EventArgs e)
		{
		}

		private void ContextMenu_CheckAllFiles_Click(object sender, EventArgs e)
		{
			if (this.mainform != null)
			{
				this.mainform.QualityCheckingAllFiles();
			}
		}

		private void ContextMenu_CheckSelectedFiles_Click(object sender, EventArgs e)
		{
			if (this.mainform != null)
			{
				this.mainform.QualityCheckingSelectedFiles();
			}
		}

		public void GetSelectedObsFileNameList(ref List<string> SelectedFileNameList)
		{
			if (SelectedFileNameList == null)
			{
				return;
			}
			foreach (DataGridViewRow dataGridViewRow in this.dataGridViewObsList.Rows)
			{
				if (dataGridViewRow.Selected)
				{
					SelectedFileNameList.Add((string)dataGridViewRow.Cells[1].Value);
				}
			}
		}

		public void GetCurrentObsFile(ref string currentFile)
		{
			int index;
			currentFile = "";
			if (this.dataGridViewObsList.CurrentRow == null)
			{
				return;
			}
			index = this.dataGridViewObsList.CurrentRow.Index;
			if (index >= 0 && index < this.dataGridViewObsList.Rows.Count && this.dataGridViewObsList.Rows[index].Selected)
			{
				currentFile = (string)this.dataGridViewObsList.Rows[index].Cells[1].Value;
			}
		}

		private void dataGridViewObsList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (e.RowIndex >= 0 && e.RowIndex < this.dataGridViewObsList.Rows.Count && e.ColumnIndex >= 0 && e.ColumnIndex < this.dataGridViewObsList.Columns.Count)
				{
					this.contextMenuStripObsList.Show(Control.MousePosition.X, Control.MousePosition.Y);
					return;
				}
			}
			else if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.RowIndex < this.dataGridViewObsList.Rows.Count && e.ColumnIndex >= 0 && e.ColumnIndex < this.dataGridViewObsList.Columns.Count)
			{
				string fileName = (string)this.dataGridViewObsList.Rows[e.RowIndex].Cells[1].Value;
				SelectedRowEventArgs e2 = new SelectedRowEventArgs(fileName);
				this.SendSelectedRowEvent(e2);
			}
		}

		private void ContextMenu_OpenQCheckReportHtml_Click(object sender, EventArgs e)
		{
			if (this.mainform != null)
			{
				this.mainform.OpenQCheckReportHtml(false);
			}
		}

		private void ContextMenu_GenQCheckReportHtml_Click(object sender, EventArgs e)
		{
			if (this.mainform != null)
			{
				this.mainform.OpenQCheckReportHtml(true);
			}
		}

		private void ContextMenuOpenObsProjDirectory_Click(object sender, EventArgs e)
		{
			if (this.mainform != null && !this.mainform.IsDisposed)
			{
				this.mainform.OpenQCheckProjDirectory();
			}
		}

		private void ContextMenuOpenObsFileDirectory_Click(object sender, EventArgs e)
		{
			if (this.mainform != null && !this.mainform.IsDisposed)
			{
				this.mainform.OpenObsFileDirectory();
			}
		}

		private void dataGridViewObsList_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				List<string> list = new List<string>();
				this.GetSelectedObsFileNameList(ref list);
				if (list.Count > 0)
				{
					string fileName = list[0];
					SelectedRowEventArgs e2 = new SelectedRowEventArgs(fileName);
					this.SendSelectedRowEvent(e2);
				}
			}
		}

		public void CallSettingsFormDialog(int sender, SettingsType setType)
		{
			if (this.dataGridViewObsList.Rows.Count == 0 || sender == 0)
			{
				this.mainform.CallSettingFormDialog(setType, ApplySettingsTo.ALLFILES, 2, -1);
				return;
			}
			int index = this.dataGridViewObsList.CurrentRow.Index;
			if (index < 0 || index >= this.dataGridViewObsList.Rows.Count)
			{
				return;
			}
			string fileName = (string)this.dataGridViewObsList.Rows[index].Cells[1].Value;
			ObsfileInfo obsfileInfo = null;
			int num = this.mainform.SearchObsfileInfo(fileName, ref obsfileInfo);
			ApplySettingsTo applySettingsTo = ApplySettingsTo.CURRENTFILE;
			if (this.dataGridViewObsList.SelectedRows.Count == 1)
			{
				applySettingsTo = ApplySettingsTo.CURRENTFILE;
			}
			else if (this.dataGridViewObsList.SelectedRows.Count == this.dataGridViewObsList.Rows.Count)
			{
				applySettingsTo = ApplySettingsTo.ALLFILES;
			}
			else
			{
				applySettingsTo = ApplySettingsTo.SELECTEDFILES;
			}
			this.mainform.CallSettingFormDialog(setType, applySettingsTo, (int)applySettingsTo, num);
		}

		public void CallAntennaSettingsDialog()
		{
			if (this.dataGridViewObsList.Rows.Count == 0)
			{
				this.mainform.CallAntennaSettingDialog(2, -1);
				return;
			}
			int index = this.dataGridViewObsList.CurrentRow.Index;
			if (index < 0 || index >= this.dataGridViewObsList.Rows.Count)
			{
				return;
			}
			string fileName = (string)this.dataGridViewObsList.Rows[index].Cells[1].Value;
			ObsfileInfo obsfileInfo = null;
			int num = this.mainform.SearchObsfileInfo(fileName, ref obsfileInfo);
			int selectedRows = this.dataGridViewObsList.SelectedRows.Count;
			int optype = (selectedRows <= 0) ? 2 : ((selectedRows != 1) ? ((selectedRows != this.dataGridViewObsList.Rows.Count) ? 1 : 2) : 0);
			this.mainform.CallAntennaSettingDialog(optype, num);
			ObsFileEditedEventArgs obsFileEditedEventArgs = new ObsFileEditedEventArgs();
			obsFileEditedEventArgs.obsfileinfo = obsfileInfo;
			this.SendObsFileEditedEvent(obsFileEditedEventArgs);
		}

		private void toolStripMenuItemAntennaSetting_Click(object sender, EventArgs e)
		{
			this.CallAntennaSettingsDialog();
			this.mainform.UpdateAllDataGridFileInfo();
		}

		private void toolStripMenuItemQCSettings_Click(object sender, EventArgs e)
		{
			this.CallSettingsFormDialog(1, SettingsType.QUALITY_CHECK_SETTINGS);
		}

		private void toolStripMenuItemRINEXOption_Click(object sender, EventArgs e)
		{
			this.CallSettingsFormDialog(1, SettingsType.RINEX_CONVERT_SETTINGS);
		}

		private void toolStripMenuItemConvertAllFiles_Click(object sender, EventArgs e)
		{
			this.mainform.ConvertAllFiles();
		}

		private void toolStripMenuItemConvertSelectedFiles_Click(object sender, EventArgs e)
		{
			this.mainform.ConvertSelectedFiles();
		}

		private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
		{
			string fileName = "";
			DialogResult dialogResult = MessageBox.Show(Resources.strReallyToDeleted, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
			if (dialogResult == DialogResult.Cancel)
			{
				return;
			}
			List<string> selectedObsFiles = this.mainform.GetSelectedObsFiles();
			int i = 0;
			while (i < this.dataGridViewObsList.Rows.Count)
			{
				fileName = (string)this.dataGridViewObsList.Rows[i].Cells[1].Value;
				if (selectedObsFiles.Contains(fileName))
				{
					this.dataGridViewObsList.Rows.RemoveAt(i);
					i--;
				}
				i++;
			}
			fileName = "";
			if (this.dataGridViewObsList.Rows.Count > 0)
			{
				fileName = (string)this.dataGridViewObsList.Rows[0].Cells[1].Value;
			}
			this.mainform.DeleteSelectedObsFiles();
			this.mainform.UpdateAntennaManagerMenu();
			SelectedRowEventArgs e2 = new SelectedRowEventArgs(fileName);
			this.SendSelectedRowEvent(e2);
			ObsFileEditedEventArgs obsFileEditedEventArgs = new ObsFileEditedEventArgs();
			obsFileEditedEventArgs.obsfileinfo = null;
			this.SendObsFileEditedEvent(obsFileEditedEventArgs);
		}

		private System.ComponentModel.IContainer components;

		private ContextMenuStrip contextMenuStripObsList;

		private ToolStripMenuItem ToolStripMenuItemCheckAllFiles;

		private ToolStripMenuItem ToolStripMenuItemCheckSelectedFiles;

		private QCDataGridView dataGridViewObsList;

		private ToolStripMenuItem ToolStripMenuItemOpenQCheckReportHtml;

		private ToolStripMenuItem toolStripMenuItemGenQCherckReportHtml;

		private ToolStripMenuItem toolStripMenuItemOpenObsProjDirectory;

		private ToolStripMenuItem toolStripMenuItemOpenObsFileDirectory;

		private ToolStripMenuItem toolStripMenuItemAntennaSetting;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripMenuItem toolStripMenuItemRINEXOption;

		private ToolStripMenuItem toolStripMenuItemConvertAllFiles;

		private ToolStripMenuItem toolStripMenuItemConvertSelectedFiles;

		private ToolStripSeparator toolStripSeparator3;

		private ToolStripMenuItem toolStripMenuItemDelete;

		private ToolStripMenuItem toolStripMenuItemQCSettings;

		private DataGridViewTextBoxColumn Column1;

		private DataGridViewTextBoxColumn Column2;

		private DataGridViewTextBoxColumn Column3;

		private DataGridViewTextBoxColumn Column4;

		private DataGridViewTextBoxColumn Column20;

		private DataGridViewTextBoxColumn Column21;

		private DataGridViewTextBoxColumn Column23;

		private DataGridViewTextBoxColumn Column5;

		private DataGridViewTextBoxColumn Column22;

		private DataGridViewTextBoxColumn Column6;

		private DataGridViewTextBoxColumn Column7;

		private DataGridViewTextBoxColumn Column8;

		private DataGridViewTextBoxColumn Column19;

		private DataGridViewTextBoxColumn Column9;

		private DataGridViewTextBoxColumn Column10;

		private DataGridViewTextBoxColumn Column11;

		private DataGridViewTextBoxColumn Column12;

		private DataGridViewTextBoxColumn Column18;

		private DataGridViewTextBoxColumn Column13;

		private DataGridViewTextBoxColumn Column14;

		private DataGridViewTextBoxColumn Column15;

		private DataGridViewTextBoxColumn Column16;

		private DataGridViewTextBoxColumn Column17;

		private MainForm mainform;
	}
}
