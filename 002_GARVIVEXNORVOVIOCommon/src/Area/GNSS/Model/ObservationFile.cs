/*
 * Represents one observation file row whose station, time, receiver and antenna fields live in a
 * RinexHeader. The wrapper properties read and write that header directly and raise change
 * notifications. Assigning a header with a non-empty antenna type matches it against an antenna
 * catalogue loaded lazily through AntennaManager on first use. The match selects a manufacturer
 * entry and an antenna within it. SelectedAntennaInfo holds the result of that matching, and
 * assigning it also writes the manufacturer back into the header. The header must be assigned,
 * directly or through the two-argument constructor, before any header-backed property is read or
 * set.
 */
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using RinexProcess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Telerik.Windows.Controls;
using GARVIVEX.Common;
using System.Collections.ObjectModel;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    /// <summary>
    /// 观测数据文件
    /// </summary>
    public class ObservationFile : ViewModelBase
    {   
        private bool _isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
          get{return _isSelected;}
          set{_isSelected=value;OnPropertyChanged("IsSelected");}
        }
        private string _fileName;
        /// <summary>
        /// 名称
        /// </summary>
        [Display(Name = "FileName", Order = 0)]
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; OnPropertyChanged("FileName"); }
        }
        private int _fileState;
        /// <summary>
        /// 文件类型
        /// </summary>
        [Display(Name = "FileState", Order = 1)]
        public int FileState
        {
            get { return _fileState; }
            set { _fileState = value; OnPropertyChanged("FileState"); }
        }
        private bool _enabled;
        /// <summary>
        /// 是否启用
        /// </summary>
        [Display(Name = "Enabled", Order = 2)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnPropertyChanged("Enabled"); }
        }
        private string _serialObsFilePath;
        /// <summary>
        /// 观测数据文件路径
        /// </summary>
        [Display(Name = "SerialObsFilePath", Order = 3)]
        public string SerialObsFilePath
        {
            get { return _serialObsFilePath; }
            set { _serialObsFilePath = value; OnPropertyChanged("SerialObsFilePath"); }
        }
        private RinexHeader _obsFileHeader;
        /// <summary>
        /// 观测数据文件头
        /// </summary>
        [Display(Name = "FileHeader", Order = 4)]
        public RinexHeader ObsFileHeader
        {
            get { return _obsFileHeader; }
            set 
            {
                // The assigned header must not be null, because its antennaType is read straight
                // away. This setter raises no change notification, so header-backed columns are
                // not told that the header has been replaced.
                _obsFileHeader = value;
                if (!string.IsNullOrEmpty(_obsFileHeader.antennaType))
                {
                    // Matching touches AntennaManufactureList, so the first header with an antenna
                    // type triggers loading of the antenna files for this instance.
                    GetAntenaInfo(_obsFileHeader);
                }
            }
        }
        /// <summary>
        /// 测站名称
        /// </summary>
        [Display(Name = "Station", Order = 5)]
        public string Station
        {
            // Reads and writes go straight into the header object, so any other holder of the same
            // header, such as a Clone, sees the change.
            get { return ObsFileHeader.markerName; }
            set {ObsFileHeader.markerName = value;OnPropertyChanged("Station"); }
        }

        /// <summary>
        /// 起始时间
        /// </summary>
        [Display(Name = "Start Time", Order = 6)]
        public DateTime StartTime
        {
            get { return ObsFileHeader.timeOfFirstObs; }
            set {ObsFileHeader.timeOfFirstObs = value;OnPropertyChanged("StartTime"); }
        }
        /// <summary>
        /// 终止时间
        /// </summary>
        [Display(Name = "End Time", Order = 7)]
        public DateTime StopTime
        {
            get { return ObsFileHeader.timeOfLastObs; }
            set { ObsFileHeader.timeOfLastObs = value; OnPropertyChanged("StopTime"); }
        }
        /// <summary>
        /// 时间间隔
        /// </summary>
        [Display(Name = "Time Interval", Order = 8)]
        public TimeSpan Period
        {
            // Recomputed on every read. Setting StartTime or StopTime raises only its own name,
            // not Period. A header whose last epoch is earlier than its first gives a negative
            // span.
            get { return ObsFileHeader.timeOfLastObs-ObsFileHeader.timeOfFirstObs; }
        }
        /// <summary>
        /// 天线高
        /// </summary>
        [Display(Name = "Antenna Height", Order = 9)]
        public double AntennaHeight
        {
            get { return ObsFileHeader.deltaH; }
            set { ObsFileHeader.deltaH = value; OnPropertyChanged("AntennaHeight"); }
        }
        private Dictionary<AnteSurveyMethod, string> _measureMethodDic;
        /// <summary>
        /// 天线量取方式
        /// </summary>
        public Dictionary<AnteSurveyMethod, string> MeasureMethodDic
        {
            get
            {
                // Built once, on first read, with the three measuring methods mapped to their
                // localized text.
                if (_measureMethodDic == null)
                {
                    _measureMethodDic = new Dictionary<AnteSurveyMethod, string>();
                    InitMeasureMethodList();
                }
                return _measureMethodDic;
            }
        }

        /// <summary>
        /// 量取方式
        /// </summary>
        [Display(Name = "Measure Method", Order = 12)]
        public AnteSurveyMethod SurveyMethod
        {
            // Casts the header's byte straight to the enum; a stored byte that matches no member
            // gives an unnamed enum value rather than an error.
            get { return (AnteSurveyMethod)ObsFileHeader.measuredto; }
            set { ObsFileHeader.measuredto = (byte)value; OnPropertyChanged("SurveyMethod"); }
        }
        /// <summary>
        /// 接收机SN
        /// </summary>
        [Display(Name = "SN", Order = 13)]
        public string SN
        {
            get { return ObsFileHeader.receiverNumber; }
            set { ObsFileHeader.receiverNumber = value; OnPropertyChanged("SN"); }
        }
        /// <summary>
        /// 接收机型号
        /// </summary>
        [Display(Name = "Device Type", Order = 14)]
        public string DeviceType
        {
            get { return ObsFileHeader.receiverType; }
            set { ObsFileHeader.receiverType = value; OnPropertyChanged("DeviceType"); }
        }
        
        /// <summary>
        /// 接收机版本
        /// </summary>
        [Display(Name = "Receiver Version", Order = 16)]
        public string ReceiverVersion
        {
            get { return ObsFileHeader.receiverVersion; }
            set { ObsFileHeader.receiverVersion = value; OnPropertyChanged("ReceiverVersion"); }
        }

        private ObservableCollection<AntennaManufactureModel> _antennaManufactureList;
        /// <summary>
        /// 天线列表
        /// </summary>
        public ObservableCollection<AntennaManufactureModel> AntennaManufactureList
        {
            get
            {
                // The field is set before filling because the fill method looks up and adds
                // entries through this getter.
                if (_antennaManufactureList == null)
                {
                    _antennaManufactureList = new ObservableCollection<AntennaManufactureModel>();
                    GetAntennaManufactreData();
                }
                return _antennaManufactureList;
            }
        }
        private AntennaManufactureModel _selectedAntennaInfo;
        /// <summary>
        /// 当前选中的天线信息
        /// </summary>
        public AntennaManufactureModel SelectedAntennaInfo
        {
            get { return _selectedAntennaInfo; }
            set
            {
                _selectedAntennaInfo = value;
                //如果天线类型为空,加载制造商列表中的第一个天线类型
                if (value!=null)
                {
                    // Copies the chosen manufacturer into the header, so picking a manufacturer
                    // also changes the file's header data.
                    ObsFileHeader.antManufacturer = value.AntennaManufacturer;
                    // Keeps the antenna whose Type equals the header's antenna type. If there is
                    // none, the manufacturer's first antenna is used. SelectedAnt is stored on the
                    // shared manufacturer model itself.
                    _selectedAntennaInfo.SelectedAnt = _selectedAntennaInfo.AntennaList.FirstOrDefault(r => r.Type == ObsFileHeader.antennaType);
                    if (_selectedAntennaInfo.SelectedAnt==null && _selectedAntennaInfo.AntennaList!=null && _selectedAntennaInfo.AntennaList.Count >0)
                    {
                        _selectedAntennaInfo.SelectedAnt = _selectedAntennaInfo.AntennaList[0];
                    }
                }
                // Raised even when the value is null, so a view clears its selection when matching
                // finds nothing.
                OnPropertyChanged("SelectedAntennaInfo");
            }
        }

        /// <summary>
        /// 加载天线信息
        /// </summary>
        private void GetAntennaManufactreData()
        {
            // Each ObservationFile loads its own catalogue, reading the antenna files anew the
            // first time this list is read.
            AntennaManager antManager = new AntennaManager();
            antManager.LoadHpcFiles();
            foreach (var model in antManager.AntennaList)
            {
                // Groups antennas by Manufacturer in first-seen order, with a linear search per
                // antenna. Three antennas from makers A, B and A give two entries: A holding two
                // antennas and B holding one.
                AntennaManufactureModel item = AntennaManufactureList.FirstOrDefault(r => r.AntennaManufacturer == model.Manufacturer);
                if (item == null)
                {
                    item= new AntennaManufactureModel();
                    item.AntennaManufacturer = model.Manufacturer;
                    item.AntennaList = new ObservableCollection<AntannaParameter>();
                    AntennaManufactureList.Add(item);
                }
                item.AntennaList.Add(model);
            }
        }
        /// <summary>
        /// Leaves ObsFileHeader null, so header-backed properties cannot be used until a header is
        /// assigned.
        /// </summary>
        public ObservationFile() { }

        /// <summary>
        /// Marks the file enabled but still leaves the header null.
        /// </summary>
        public ObservationFile(string name)
        {
            this.FileName = name;
            this.Enabled = true;
        }

        public ObservationFile(string name,int state
            )
            : this(name)
        {
            this.FileState = state;
            this.Enabled = true;
            // A fresh header goes through the setter, which skips antenna matching while its
            // antenna type is empty.
            this.ObsFileHeader = new RinexHeader();
        }


        public ObservationFile Clone()
        {
            // Shallow copy: the clone shares the same RinexHeader, antenna list and selected
            // manufacturer model, so header edits made through either object affect both.
            return (ObservationFile)this.MemberwiseClone();
        }

        #region 天线相关

        /// <summary>
        /// 提前天线,并匹配
        /// </summary>
        private void GetAntenaInfo(RinexHeader header)
        {
            // First tries a manufacturer whose name equals the header's manufacturer. Through the
            // setter this also writes the manufacturer into the header and resets SelectedAnt.
            SelectedAntennaInfo = AntennaManufactureList.FirstOrDefault(r => r.AntennaManufacturer == header.antManufacturer);
            if (SelectedAntennaInfo != null)
            {
                // Repeats the type match made in the setter and assigns its result directly, so
                // SelectedAnt here is either the exact type or null.
                SelectedAntennaInfo.SelectedAnt = SelectedAntennaInfo.AntennaList.FirstOrDefault(r => r.Type == header.antennaType);
            }
            else//根据天线型号查询天线制造商
            {
                // With no manufacturer match, the first manufacturer whose list contains the
                // header's antenna type is chosen. If none does, SelectedAntennaInfo stays null
                // from the assignment above.
                foreach (var item in AntennaManufactureList)
                {
                    var ant = item.AntennaList.FirstOrDefault(r => r.Type == header.antennaType);
                    if (ant!=null)
                    {
                        SelectedAntennaInfo = item;
                        break;
                    }
                }
            }
        }

        #endregion

        #region 量取方式
        private void InitMeasureMethodList()
        {
            // Adding the keys one by one fixes the order in which the three methods are
            // enumerated; this runs only once, from the lazy getter, so no key is added twice.
            _measureMethodDic.Add(AnteSurveyMethod.ASM_PHASE_CENTER, ResourceUtils.GetResourceString(AnteSurveyMethod.ASM_PHASE_CENTER.ToString()));
            _measureMethodDic.Add(AnteSurveyMethod.ASM_BOTTOM, ResourceUtils.GetResourceString(AnteSurveyMethod.ASM_BOTTOM.ToString()));
            _measureMethodDic.Add(AnteSurveyMethod.ASM_SLANT, ResourceUtils.GetResourceString(AnteSurveyMethod.ASM_SLANT.ToString()));
        }
        #endregion
    }
}
