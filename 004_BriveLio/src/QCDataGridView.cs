using System.Windows.Forms;

namespace BriveLio
{
    /// <summary>
    /// The grid of the file lists and port tables, double-buffered so that rows repainted by the
    /// worker threads do not flicker.
    /// </summary>
    public class QCDataGridView : DataGridView
    {
        public QCDataGridView()
        {
            DoubleBuffered = true;
        }
    }
}
