/*
 * View model for six numeric project thresholds, stored as doubles, that raise PropertyChanged
 * through Telerik's ViewModelBase and are written to XML as elements named after each property.
 * Clone and Update let a caller edit a copy and then write its values back onto the live object,
 * so bindings to the live object see each change.
 */
using System.Xml.Serialization;
using Telerik.Windows.Controls;

namespace GARVIVEX.NORVOVIO.Common.Project
{
    /// <summary>
    /// GNSS项目高级设置属性
    /// </summary>
    public class GNSSProjectAdvancedSetting:ViewModelBase
    {
        /// <summary>
        /// Default used when the object is created, and kept when the XML has no
        /// MinStaicBaseLineObservationTime element, since XmlSerializer sets only the elements it
        /// finds.
        /// </summary>
        private double _minStaicBaseLineObservationTime = 60;
        [XmlElement("MinStaicBaseLineObservationTime")]
        public double MinStaicBaseLineObservationTime
        {
            get { return _minStaicBaseLineObservationTime; }
            set
            {
                _minStaicBaseLineObservationTime = value;
                // Raised on every set, including when the value is unchanged.
                OnPropertyChanged("MinStaicBaseLineObservationTime");
            }
        }

        private double _minDynamicBaselineObservationTime = 30;
        [XmlElement("MinDynamicBaselineObservationTime")]
        public double MinDynamicBaselineObservationTime
        {
            get { return _minDynamicBaselineObservationTime; }
            set
            {
                _minDynamicBaselineObservationTime = value;
                OnPropertyChanged("MinDynamicBaselineObservationTime");
            }
        }

        private double _maxBaseLineLength = 1000;
        [XmlElement("MaxBaseLineLength")]
        public double MaxBaseLineLength
        {
            get { return _maxBaseLineLength; }
            set
            {
                _maxBaseLineLength = value;
                OnPropertyChanged("MaxBaseLineLength");
            }
        }

        private double _pointDistanceThreshold = 100;
        [XmlElement("PointDistanceThreshold")]
        public double PointDistanceThreshold
        {
            get { return _pointDistanceThreshold; }
            set
            {
                _pointDistanceThreshold = value;
                OnPropertyChanged("PointDistanceThreshold");
            }
        }

        /// <summary>
        /// No setter here checks ranges, so zero or negative values are stored as given.
        /// </summary>
        private double _minSynchronizationTime = 600;
        [XmlElement("MinSynchronizationTime")]
        public double MinSynchronizationTime
        {
            get { return _minSynchronizationTime; }
            set
            {
                _minSynchronizationTime = value;
                OnPropertyChanged("MinSynchronizationTime");
            }
        }

        private double _pointPositioningRate = 1;
        [XmlElement("PointPositioningRate")]
        public double PointPositioningRate
        {
            get { return _pointPositioningRate; }
            set
            {
                _pointPositioningRate = value;
                OnPropertyChanged("PointPositioningRate");
            }
        } 

        /// <summary>
        /// 克隆
        /// </summary>
        public GNSSProjectAdvancedSetting Clone()
        {
            // All fields are doubles, so the copy holds independent values and changing it leaves
            // the original untouched.
            return (GNSSProjectAdvancedSetting)MemberwiseClone();
        }

        /// <summary>
        /// Each value goes through its setter, so six PropertyChanged events fire even for
        /// unchanged values; a null modifyInfo throws NullReferenceException.
        /// </summary>
        public void Update(GNSSProjectAdvancedSetting modifyInfo)
        {
            MinStaicBaseLineObservationTime = modifyInfo.MinStaicBaseLineObservationTime;
            MinDynamicBaselineObservationTime = modifyInfo.MinDynamicBaselineObservationTime;
            MaxBaseLineLength = modifyInfo.MaxBaseLineLength;
            PointDistanceThreshold = modifyInfo.PointDistanceThreshold;
            MinSynchronizationTime = modifyInfo.MinSynchronizationTime;
            PointPositioningRate = modifyInfo.PointPositioningRate;
        }
    }
}
