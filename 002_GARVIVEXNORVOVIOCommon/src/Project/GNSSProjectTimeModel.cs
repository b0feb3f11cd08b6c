/*
 * Plain XML-serialized pair of strings: TimeType defaulting to "GPSW" and TimeZone defaulting to
 * "08:00". Neither value is parsed or validated here, and no change notification is raised.
 */
using System.Xml.Serialization;

namespace GARVIVEX.NORVOVIO.Common.Project
{
    /// <summary>
    /// GNSS时间属性
    /// </summary>
    public class GNSSProjectTimeModel
    {
        private string _timeType = "GPSW";
        private string _timeZone = "08:00";

        /// <summary>
        /// 时间类型
        /// </summary>
        [XmlElement("TimeType")]
        public string TimeType
        {
            get { return _timeType; }
            set { _timeType = value; }
        }

        /// <summary>
        /// 时区
        /// </summary>
        [XmlElement("TimeZone")]
        public string TimeZone
        {
            get { return _timeZone; }
            // Any string, including null, is stored as given.
            set { _timeZone = value; }
        } 
    }
}
