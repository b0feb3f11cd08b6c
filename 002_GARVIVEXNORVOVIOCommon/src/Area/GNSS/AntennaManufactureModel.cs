/*
 * Holds the antenna picker's state for WPF binding: the available antennas, the selected one and a
 * manufacturer string. Each setter stores its value and raises PropertyChanged through Telerik's
 * ViewModelBase.
 */
using System.ComponentModel.DataAnnotations;
using Telerik.Windows.Controls;
using System.Collections.ObjectModel;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS
{
    public class AntennaManufactureModel : ViewModelBase
    {
        private AntannaParameter _selectedAnt;

        /// <summary>
        /// 获取或设置 选择的天线
        /// </summary>
        public AntannaParameter SelectedAnt
        {
            get { return _selectedAnt; }
            set
            {
                _selectedAnt = value;
                this.OnPropertyChanged("SelectedAnt");
            }
        }

        /// <summary>
        /// Assigning a new collection raises AntennaList, while adding or removing items in the
        /// existing one notifies through ObservableCollection itself. Nothing here keeps
        /// SelectedAnt within this list.
        /// </summary>
        private ObservableCollection<AntannaParameter> _antennaList;

        /// <summary>
        /// 获取或设置 天线列表
        /// </summary>
        public ObservableCollection<AntannaParameter> AntennaList
        {
            get { return _antennaList; }
            set
            {
                _antennaList = value;
                this.OnPropertyChanged("AntennaList");
            }
        }

        private string _antennaManufacturer;

        public string AntennaManufacturer
        {
            get { return _antennaManufacturer; }
            set
            {
                _antennaManufacturer = value;
                this.OnPropertyChanged("AntennaManufacturer");
            }
        }
    }
}
