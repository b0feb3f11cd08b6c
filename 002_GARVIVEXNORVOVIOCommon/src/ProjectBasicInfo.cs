/*
 * Plain holder for a project's name, projection zone number, field and office work times and
 * operators, and azimuth type. Each setter writes only when the value differs, and nothing else
 * happens on change. Unset times stay at DateTime's default and the azimuth at its enum's zero
 * value until assigned.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common
{
    public class ProjectBasicInfo
    {
        private string _name;
        private int    _zone;
        private DateTime _outterTime;
        private string _outterOperator;
        private DateTime _innerTime;
        private string _innerOperator;
        private Enums.AzimuthType _azimuth;

        /// <summary>
        /// Filled in by the path-based NORVOVIOProject constructors with the extension-less project
        /// name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// 投影分带带号
        /// </summary>
        public int Zone
        {
            get { return _zone; }
            set
            {
                if (_zone != value)
                {
                    _zone = value;
                }
            }
        }

        /// <summary>
        /// 外业时间
        /// </summary>
        public DateTime OutterTime
        {
            get { return _outterTime; }
            set
            {
                if (_outterTime != value)
                {
                    _outterTime = value;
                }
            }
        }

        /// <summary>
        /// 外业操作者
        /// </summary>
        public string OutterOperator
        {
            get { return _outterOperator; }
            set
            {
                if (_outterOperator != value)
                {
                    _outterOperator = value;
                }
            }
        }

        /// <summary>
        ///  内业时间
        /// </summary>
        public DateTime InnerTime
        {
            get { return _innerTime; }
            set
            {
                if (_innerTime != value)
                {
                    _innerTime = value;
                }
            }
        }

        /// <summary>
        /// 内业操作者
        /// </summary>
        public string InnerOperator
        {
            get { return _innerOperator; }
            set
            {
                if (_innerOperator != value)
                {
                    _innerOperator = value;
                }
            }
        }

        public Enums.AzimuthType Azimuth
        {
            get { return _azimuth; }
            set
            {
                if (_azimuth != value)
                {
                    _azimuth = value;
                }
            }
        }
    }
}
