// Stand-in for Telerik UI for WPF (Telerik.Windows.Controls.ViewModelBase): a plain notifying base
// class. It mentions no WPF type, so the view models built on it run under Mono.
using System.ComponentModel;

namespace Telerik.Windows.Controls
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
