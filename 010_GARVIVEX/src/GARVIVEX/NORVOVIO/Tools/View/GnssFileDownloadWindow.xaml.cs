/*
 * The GNSS product download window: shows a GnssFileDownloadViewModel.
 */
using GARVIVEX.NORVOVIO.Tools.ViewModel;

namespace GARVIVEX.NORVOVIO.Tools.View
{
    public partial class GnssFileDownloadWindow
    {
        public GnssFileDownloadWindow()
        {
            InitializeComponent();
            DataContext = new GnssFileDownloadViewModel();
        }
    }
}
