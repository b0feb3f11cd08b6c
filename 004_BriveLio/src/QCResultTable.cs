/*
 * Docked view of the result tables of the optional database: the quality-check results, the
 * automatic-check results, or both joined by receiver serial number. The rows can be filtered
 * by serial number and by checking date; column captions come from MainForm.hashQueryTableCols.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BriveLio.Properties;

namespace BriveLio
{
    /// <summary>
    /// Holds the shared SqlQCResult and the table type for its whole life; Query writes the filter
    /// into that object's select condition, runs the select for this table type and then reads the
    /// DataTable for the same type back out of it.
    /// </summary>
    public class QCResultTable : DockForm
    {
        /// <summary>The main window, set when it loads.</summary>
        public static MainForm mainform;

        private readonly SqlQCResult sqlqcresult;
        private readonly SqlTableType tableType;
        private readonly QCDataGridView dataGridViewResult = new QCDataGridView();
        private readonly CheckBox checkBoxSN = new CheckBox();
        private readonly TextBox textBoxSN = new TextBox();
        private readonly CheckBox checkBoxDate = new CheckBox();
        private readonly DateTimePicker dateFrom = new DateTimePicker();
        private readonly DateTimePicker dateUntil = new DateTimePicker();
        private readonly Button buttonQuery = new Button();

        public QCResultTable(SqlQCResult sqlqcresult, SqlTableType tableType)
        {
            this.sqlqcresult = sqlqcresult;
            this.tableType = tableType;
            // Only AUTOCHECK_TABLE gets the auto-check title; every other table type, the joined
            // view included, gets the quality-check result title.
            Text = tableType == SqlTableType.AUTOCHECK_TABLE ? Resources.strAutoCheckQueryFormTitle : Resources.strObsQcResultTitle;
            TabText = Text;

            FlowLayoutPanel bar = new FlowLayoutPanel();
            bar.Dock = DockStyle.Top;
            bar.Height = 32;
            checkBoxSN.Text = Resources.strReceiverSN;
            checkBoxSN.AutoSize = true;
            textBoxSN.Width = 120;
            checkBoxDate.Text = Resources.strBeginCheckingTime;
            checkBoxDate.AutoSize = true;
            // The default range runs from one month before today to tomorrow, e.g. opened on 10
            // June it shows 10 May to 11 June, so checks made today fall inside it.
            dateFrom.Value = DateTime.Today.AddMonths(-1);
            dateUntil.Value = DateTime.Today.AddDays(1);
            buttonQuery.Text = "Query";
            buttonQuery.Click += (s, e) => Query();
            bar.Controls.AddRange(new Control[] { checkBoxSN, textBoxSN, checkBoxDate, dateFrom, dateUntil, buttonQuery });

            dataGridViewResult.Dock = DockStyle.Fill;
            dataGridViewResult.ReadOnly = true;
            dataGridViewResult.AllowUserToAddRows = false;
            dataGridViewResult.BackgroundColor = Color.White;
            dataGridViewResult.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Controls.Add(dataGridViewResult);
            // The bar is added after the grid so that WinForms docks it first and the Fill grid
            // takes only the space below it; added in the other order, the grid would lie under
            // the bar.
            Controls.Add(bar);
        }

        /// <summary>
        /// Reads the rows that match the filter from the database and shows them.
        /// </summary>
        public void Query()
        {
            SqlSelectCondition cond = sqlqcresult.sqlSelCond;
            // Every query copies all five filter values from the bar; the text and dates are
            // stored even when their check box is off, and the two flags decide which of them
            // count.
            cond.byRecSN = checkBoxSN.Checked;
            // Trimmed so stray spaces typed around a serial number do not alter the match.
            cond.recSN = textBoxSN.Text.Trim();
            cond.byCheckingDate = checkBoxDate.Checked;
            // Date drops the time of day from both pickers, so the range is between whole days.
            cond.checkFrom = dateFrom.Value.Date;
            cond.checkUntil = dateUntil.Value.Date;
            try
            {
                sqlqcresult.SelectFromTable(tableType, cond);
            }
            catch (Exception ex)
            {
                // On a failed select the error text is shown and the grid keeps its previous rows.
                MessageBox.Show(ex.Message);
                return;
            }
            ShowTable(sqlqcresult.GetDataTable(tableType));
        }

        private void ShowTable(DataTable table)
        {
            // Bound before the null check, so a null table empties the grid.
            dataGridViewResult.DataSource = table;
            if (table == null)
                return;
            foreach (DataGridViewColumn col in dataGridViewResult.Columns)
            {
                // Only columns whose data property name is a key in hashQueryTableCols get a
                // caption; the others keep the name the grid gave them.
                if (MainForm.hashQueryTableCols.ContainsKey(col.DataPropertyName))
                    col.HeaderText = (string)MainForm.hashQueryTableCols[col.DataPropertyName];
            }
        }
    }
}
