/*
 * Pairs a DMS magnitude with its own ±1 sign, shown as E or W, so a longitude can be set and read
 * as direction-suffixed text, signed decimal degrees or signed radians. Numeric setters store the
 * absolute value in the DMS and keep the sign here.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class Longitude
    {
        private int _signal;
        private DMS _dmsValue;
        public Longitude()
        {
            _signal = 1;
            _dmsValue = new DMS();
        }

        public string DMSStringWithDirection
        {
            get
            {
                // e.g. 120°15' west reads "120°15'00.00000000\"W".
                return _dmsValue.DMSString + SignalToLongitutdeDirection(_signal);
            }
            set
            {
                try
                {
                    // The direction is the single character after the closing quote, and the last
                    // character is dropped before DMS parsing. The sign changes only after that
                    // parse succeeds, and any error is logged and swallowed.
                    string direction = value.Substring(value.IndexOf("\"") + 1, 1);
                    int signal = LongitutdeDirectionToSignal(direction);
                    _dmsValue.DMSString = value.Substring(0, value.Length - 1);
                    _signal = signal;
                }
                catch (Exception e)
                {
                    System.AppBase.Log.Error(e.Message);
                }
            }
        }

        public double DStringWithSignal
        {
            set
            {
                // A negative value gives W; the DMS receives only the magnitude.
                this._signal = LongitutdeDirectionToSignal(GetLongitudeDirection(value));
                this._dmsValue.DString = Math.Abs(value);
            }
            get
            {
                return _signal * _dmsValue.DString;
            }
        }

        public double Rad
        {
            get
            {
                return _signal * _dmsValue.Rad;
            }
            set
            {
                this._signal = LongitutdeDirectionToSignal(GetLongitudeDirection(value));
                this._dmsValue.Rad = Math.Abs(value);
            }
        }

        private int LongitutdeDirectionToSignal(string text)
        {
            int sign = 1;
            // Anything without W, including E or an empty string, maps to +1.
            if (text.ToUpper().Contains("W"))
            {
                sign = -1;
            }
            else if (text.ToUpper().Contains("E"))
            {
                sign = 1;
            }
            return sign;
        }

        private string SignalToLongitutdeDirection(int sign)
        {
            // Returns an empty string for any sign other than ±1.
            string direction = "";
            if (sign == 1)
            {
                direction = "E";
            }
            else if (sign == -1)
            {
                direction = "W";
            }
            return direction;
        }

        private string GetLongitudeDirection(double rad)
        {
            // Zero counts as east.
            return rad < 0 ? "W" : "E";
        }

    }
}
