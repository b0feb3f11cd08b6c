/*
 * Holds an angle as separate degree, minute and second magnitudes plus a ±1 sign, and converts it
 * between a "ddd°mm'ss.ssssssss\"" text form, decimal degrees, radians and total seconds. Numeric
 * setters rebuild all four fields through LevelDown or the SecString split, and getters recombine
 * them. Because the sign is kept apart from the magnitudes, a value such as -0°30' keeps its
 * direction.
 */
using System;
using System.Windows.Forms;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class DMS
    {
        private double _degree;
        private double _minute;
        private double _second;
        /// <summary>
        /// ±1 multiplier; the three magnitude fields carry no direction.
        /// </summary>
        private int _signal;

        public DMS()
        {
            _degree = 0.0;
            _minute = 0.0;
            _second = 0.0;
            _signal = 1;
        }

        /// <summary>
        /// 将度分秒转为“--度--分--.--秒”的格式
        /// </summary>
        public string DMSString {
            get
            {
                // Magnitudes only, with no sign; e.g. 5°3'7.25" reads "005°03'07.25000000\"".
                return Math.Abs(_degree).ToString("000") + "°" + Math.Abs(_minute).ToString("00") + "'" + Math.Abs(Math.Round(_second, 8)).ToString("00.00000000") + "\"";
            }
            set
            {
                // The sign comes only from a leading minus. Degrees and minutes must be integer
                // text and seconds a double, cut between the °, ' and " marks. A missing mark or a
                // bad number throws, possibly after earlier fields were already overwritten.
                this._signal = value.TrimStart().StartsWith("-") ? -1 : 1;
                this._degree = Math.Abs(int.Parse(value.Substring(0, value.IndexOf("°"))));
                this._minute = int.Parse(value.Substring(value.IndexOf("°") + 1, value.IndexOf("'") - value.IndexOf("°") - 1));
                this._second = double.Parse(value.Substring(value.IndexOf("'") + 1, value.IndexOf("\"") - value.IndexOf("'") - 1));
            }
        }

        /// <summary>
        /// 转换成DD的形式
        /// </summary>
        public double DString { get { return LevelUp(); } set { LevelDown(value); } }

        /// <summary>
        /// 按照当前度的正负转换成DD的形式
        /// </summary>
        public double DStringWithSignal { get { return _signal * LevelUp(); } set { LevelDown(value); } }

        /// <summary>
        /// 度分秒转弧度，按正负计算
        /// </summary>
        public double Rad
        {
            get
            {
                // Signed sum in degrees, scaled by π/180; e.g. 30°30' with sign -1 gives about
                // -0.5323.
                return _signal * (_degree + _minute / 60.0 + _second / 3600.0) * Math.PI / 180.0;
            }
            set
            {
                // LevelDown splits the degrees and takes the sign from them.
                double degrees = value * 180.0 / Math.PI;
                LevelDown(degrees);
            }
        }

        /// <summary>
        /// 度分秒转秒
        /// </summary>
        public double SecString
        {
            get
            {
                // Signed total; e.g. 1°2'5.5" gives 3725.5.
                return _signal * (_degree * 60.0 * 60.0 + _minute * 60.0 + _second);
            }

            set
            {
                // Each branch splits the magnitude by truncation and sets the sign from the branch
                // taken; 3725.5 yields 1°2'5.5", and -90 yields 0°1'30" with sign -1.
                if (value >= 0.0)
                {
                    if (value >= 3600.0)
                    {
                        this._degree = Math.Truncate(value / (60.0 * 60.0));
                        this._minute = Math.Truncate((value - (this._degree * 60.0 * 60.0)) / 60.0);
                        this._second = value - (this._degree * 60.0 * 60.0) - (this._minute * 60.0);
                        this._signal = 1;
                    }
                    else if (value >= 60.0)
                    {
                        _degree = 0.0;
                        _minute = Math.Truncate(value / 60.0);
                        _second = value - (this._minute * 60.0);
                        _signal = 1;
                    }
                    else
                    {
                        this._degree = 0.0;
                        this._minute = 0.0;
                        this._second = value;
                        this._signal = 1;
                    }
                }
                else
                {
                    if (Math.Abs(value) >= 3600.0)
                    {
                        this._degree = Math.Truncate(Math.Abs(value) / (60.0 * 60.0));
                        this._minute = Math.Truncate((Math.Abs(value) - (this._degree * 60.0 * 60.0)) / 60.0);
                        this._second = Math.Abs(value) - (this._degree * 60.0 * 60.0) - (this._minute * 60.0);
                        this._signal = -1;
                    }
                    else if (Math.Abs(value) >= 60.0)
                    {
                        this._degree = 0.0;
                        this._minute = Math.Truncate(Math.Abs(value) / 60.0);
                        this._second = Math.Abs(value) - (this._minute * 60.0);
                        this._signal = -1;
                    }
                    else
                    {
                        this._degree = 0.0;
                        this._minute = 0.0;
                        this._second = Math.Abs(value);
                        this._signal = -1;
                    }
                }
            }
        }

        /// <summary>
        /// 转换成DD的形式，数值为绝对值
        /// </summary>
        /// <returns></returns>
        private double LevelUp()
        {
            // The caller applies the sign; e.g. 30°30'45" gives 30 + 0.5 + 0.0125 = 30.5125.
            return Math.Abs(_degree) + (Math.Abs(_minute) / 60.0) + Math.Abs(_second) / 3600.0;
        }

        /// <summary>
        /// 转换为DMS形式
        /// </summary>
        private void LevelDown(double DD)
        {
            // The sign is read from the first character of DD's decimal text; the Decimal
            // conversion throws for NaN, infinities and values outside the decimal range.
            _signal = DoubleToString(DD).Substring(0, 1).Contains("-") ? -1 : 1;
            //对DD取整得到度
            _degree = Math.Truncate(Math.Abs(DD));
            //将DD的小数部分乘以60取整得到分
            _minute = Math.Abs(Math.Truncate((Math.Abs(DD) - _degree) * 60));
            //将DD的小数部分乘以60后的小数部分乘以60得到秒
            _second = Math.Abs(60 * (60 * (Math.Abs(DD) - _degree) - _minute));
            // For 30.5125 the steps give 30°, trunc(30.75)=30' and 45". Seconds that float error
            // leaves within 1e-8 of 60 are carried into the minute, and a minute reaching 60 is
            // carried into the degree.
            if (Math.Round(Math.Abs(_second - 60.0), 8) < 0.00000001)
            {
                _minute += 1.0;
                _second = 0.0;
            }
            if (_minute >= 60.0)
            {
                _degree += 1.0;
                _minute -= 60.0;
            }
        }

        /// <summary>
        /// 将Double转为非科学计数法的String
        /// </summary>
        private string DoubleToString(Double d)
        {
            // Decimal text has no exponent, so a small negative such as -1E-05 still starts with
            // '-' ("-0.00001").
            Decimal dNew = new Decimal(d);
            return dNew.ToString();
        }
    }
}
