/*
 * The FTP download window: shows an FtpFileDownloadViewModel and is its Owner (the view model
 * closes it). The password box cannot be bound, so it is copied to and from the view model here.
 */
using System.ComponentModel;
using System.Windows;
using GARVIVEX.NORVOVIO.Tools.ViewModel;

namespace GARVIVEX.NORVOVIO.Tools.View
{
    public partial class FtpFileDownloadWindow
    {
        private readonly FtpFileDownloadViewModel _viewModel;

        public FtpFileDownloadWindow()
        {
            InitializeComponent();
            _viewModel = new FtpFileDownloadViewModel { Owner = this };
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            DataContext = _viewModel;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FtpPassword" && PasswordBox.Password != (_viewModel.FtpPassword ?? ""))
            {
                PasswordBox.Password = _viewModel.FtpPassword ?? "";
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            _viewModel.FtpPassword = PasswordBox.Password;
        }
    }
}
