/*
 * Holds five independent flags for whether the current working mode may use the GNSS, total
 * station, electric, road and GIS sensors. All start false. Each setter stores the value only when
 * it differs from the stored one, and no change notification is raised, so anything displaying
 * these flags has to read them again after a change. The flags belong to the instance, so separate
 * SenseManager objects do not share them.
 */
namespace GARVIVEX.NORVOVIO.Common.Common
{
    /// <summary>
    /// 传感器使用管理
    /// 保存当前工作模块使用的传感器
    /// </summary>
    public class SenseManager
    {
        /// <summary>
        /// 当前工作状态是否可以使用GNSSSense
        /// </summary>
        private bool _canGNSSSenseUse;
        /// <summary>
        /// 当前工作状态是否可以使用TotalStationsense
        /// </summary>
        private bool _canTotalStationSenseUse;
        /// <summary>
        /// 当前工作状态是否可以使用ElectricSense
        /// </summary>
        private bool _canElectricSenseUse;
        /// <summary>
        /// 当前工作状态是否可以使用RoadSense
        /// </summary>
        private bool _canRoadSenseUse;
        /// <summary>
        /// 当前工作状态是否可以使用GISSense
        /// </summary>
        private bool _canGISSenseUse;
        /// <summary>
        /// 当前工作状态是否可以使用GNSSSense
        /// </summary>
        public bool CanGNSSSenseUse
        {
            // Reads false until set, as the field has no initializer.
            get { return _canGNSSSenseUse; }
            set
            {
                // Only a differing value is written; no event follows in either case.
                if(_canGNSSSenseUse!=value)
                {
                    _canGNSSSenseUse = value;
                }
            }
        }
        /// <summary>
        /// 当前工作状态是否可以使用TotalStationsense
        /// </summary>
        public bool CanTotalStationSenseUse
        {
            get { return _canTotalStationSenseUse; }
            set
            {
                if (_canTotalStationSenseUse != value)
                {
                    _canTotalStationSenseUse = value;
                }
            }
        }
        /// <summary>
        /// 当前工作状态是否可以使用ElectricSense
        /// </summary>
        public bool CanElectricSenseUse
        {
            get { return _canElectricSenseUse; }
            set
            {
                if (_canElectricSenseUse != value)
                {
                    _canElectricSenseUse = value;
                }
            }
        }
        /// <summary>
        /// 当前工作状态是否可以使用RoadSense
        /// </summary>
        public bool CanRoadSenseUse
        {
            get { return _canRoadSenseUse; }
            set
            {
                if (_canRoadSenseUse != value)
                {
                    _canRoadSenseUse = value;
                }
            }
        }
        /// <summary>
        /// 当前工作状态是否可以使用GISSense
        /// </summary>
        public bool CanGISSenseUse
        {
            // GIS availability is kept apart from GNSS availability; setting one never changes
            // another flag.
            get { return _canGISSenseUse; }
            set
            {
                if (_canGISSenseUse != value)
                {
                    _canGISSenseUse = value;
                }
            }
        }
    }
}
