/*
 * Shows one grid row per receiver from the shared SerialPortsManager and writes the chosen section
 * values back into its ReceiverSettingStateList when OK is pressed. On load the last column
 * becomes a fill-width, edit-on-enter combo of 0 to 19, and only then are rows built, so each
 * cell's value already has a matching item. Rows are keyed by port name in column 0, and OK maps
 * them back to state entries by that same name, while Cancel closes without touching the list.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BriveLio
{
    public partial class BTSectSettingForm : Form
    {
        /// <summary>
        /// The manager is shared with the caller; this form reads and writes entries of its
        /// ReceiverSettingStateList in place and keeps no copy.
        /// </summary>
        private SerialPortsManager serialPortManager;

        #region Constructor

        public BTSectSettingForm(SerialPortsManager spManager)
        {
            serialPortManager = spManager;

            InitializeComponent();
        }

        #endregion

        #region Event Methods

        private void BTSectionSettingForm_Load(object sender, EventArgs e)
        {
            dataGridViewBTSectionSettings.Columns[dataGridViewBTSectionSettings.ColumnCount - 1].AutoSizeMode =
                DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewBTSectionSettings.EditMode = DataGridViewEditMode.EditOnEnter;
            // The cast relies on the designer's column order, where the last column is the combo
            // column. The items are strings, so cell values must be strings too, which is why
            // BtsectionToSet is stored with ToString.
            var c = dataGridViewBTSectionSettings.Columns[dataGridViewBTSectionSettings.ColumnCount - 1] as DataGridViewComboBoxColumn;
            c.MaxDropDownItems = 10;
            for (int b = 0; b < 20; b++)
            {
                c.Items.Add(b.ToString());
            }
            // Only this final setting, five visible items, takes effect.
            c.MaxDropDownItems = 5;
            InitializeDataGridView();
        }

        private void dataGridViewBTSectionSettings_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
// right alignment might actually make more sense for numbers
            Rectangle headerBounds = new Rectangle(e.RowBounds.Location.X,
                                                   e.RowBounds.Location.Y,
                                                   dataGridViewBTSectionSettings.RowHeadersWidth - 4, e.RowBounds.Height);
            // Row numbers are 1-based and right-aligned, drawn in the header area four pixels
            // short of its right edge.
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                                  dataGridViewBTSectionSettings.RowHeadersDefaultCellStyle.Font,
                                  headerBounds, dataGridViewBTSectionSettings.RowHeadersDefaultCellStyle.ForeColor,
                                  TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
        }
        #endregion

        #region Methods
        private void InitializeDataGridView()
        {
            EventHandler padding = 
                delegate(object sender, EventArgs e)
                     {
                         int rowindex = -1;
                         int index = 0;
                         // Rows are cleared first, so the search below only finds rows added
                         // earlier in this same pass. Two entries with the same port name share
                         // one row, and the later entry's values win.
                         dataGridViewBTSectionSettings.Rows.Clear();
                         DataGridViewColumn col = dataGridViewBTSectionSettings.Columns[dataGridViewBTSectionSettings.ColumnCount - 1];
                         // Rows are built only when SerialPortList is non-null; the entries
                         // themselves come from ReceiverSettingStateList.
                         if (serialPortManager.SerialPortList != null)
                         {
                             for (int i = 0; i < serialPortManager.ReceiverSettingStateList.Count; ++i)
                             {
                                 rowindex = -1;
                                 ReceiverSettingState sps = serialPortManager.ReceiverSettingStateList[i];
                                 for (int j = 0; j < dataGridViewBTSectionSettings.Rows.Count; j++)
                                 {
                                     if ((string)dataGridViewBTSectionSettings.Rows[j].Cells[0].Value == sps.PortName)
                                     {
                                         rowindex = j;
                                         break;
                                     }
                                 }
                                 if (rowindex == -1)
                                 {
                                     dataGridViewBTSectionSettings.Rows.Add(1);
                                     rowindex = dataGridViewBTSectionSettings.Rows.Count - 1;

                                 }

                                 // Columns are filled in the order port, serial number, value read
                                 // and value to set, and only the last is left editable. A
                                 // BtsectionToSet outside 0 to 19 has no matching combo item.
                                 index = 0;
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index].ReadOnly = true;
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index++].Value = sps.PortName;
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index].ReadOnly = true;
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index++].Value = sps.ReceiverSN;
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index].ReadOnly = true;
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index++].Value = sps.BtsectionRead.ToString();
                                 dataGridViewBTSectionSettings.Rows[rowindex].Cells[index++].Value = sps.BtsectionToSet.ToString();

                             }
                         }
                     };
            // Invoke runs the delegate synchronously on the form's UI thread, which is the thread
            // Load already runs on.
            Invoke(padding);
        }

        
        #endregion

        #region clickEvent

        /// <summary>
        /// Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dataGridViewBTSectionSettings.Rows.Count; i++)
            {
                if (serialPortManager.ReceiverSettingStateList != null)
                {
                    for (int j = 0; j < serialPortManager.ReceiverSettingStateList.Count; j++)
                    {
                        if (serialPortManager.ReceiverSettingStateList[j].PortName ==
                            (string)dataGridViewBTSectionSettings.Rows[i].Cells[0].Value)
                        {
                            // Each row updates only the first entry with its port name, converting
                            // the combo text, for example "7", to 7.
                            serialPortManager.ReceiverSettingStateList[j].BtsectionToSet =
                                Convert.ToInt32(dataGridViewBTSectionSettings.Rows[i].Cells[3].Value.ToString());
                            break;
                        }
                    }
                }
            }
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves every BtsectionToSet as it was.
            Close();
        }
        #endregion
        
    }
}
