/*
 * Bindable text, value and description strings for one general info row. Each setter stores the
 * string and raises PropertyChanged with the property's name through Telerik's ViewModelBase, so
 * bound controls refresh, and the event fires even when the new value equals the old one.
 */
using System.ComponentModel.DataAnnotations;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS
{
    public class BaseInfoModel : ViewModelBase
    {
        private string _text;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                this.OnPropertyChanged("Text");
            }
        }

        private string _value;

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                this.OnPropertyChanged("Value");
            }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                this.OnPropertyChanged("Description");
            }
        }
    }
}
