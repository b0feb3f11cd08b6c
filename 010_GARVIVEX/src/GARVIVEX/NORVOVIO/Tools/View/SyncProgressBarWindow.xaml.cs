/*
 * Progress window of an FTP download batch: shows a SyncProgressBarViewModel and is its Owner (the
 * FTP view model closes it when the batch ends).
 */
using GARVIVEX.NORVOVIO.Tools.ViewModel;

namespace GARVIVEX.NORVOVIO.Tools.View
{
    public partial class SyncProgressBarWindow
    {
        public SyncProgressBarWindow(SyncProgressBarViewModel viewModel)
        {
            InitializeComponent();
            viewModel.Owner = this;
            DataContext = viewModel;
        }
    }
}
