/*
 * Pairs a DMS magnitude with its own ±1 sign, shown as N or S, so a latitude can be set and read
 * as direction-suffixed text, signed decimal degrees or signed radians. Numeric setters store the
 * absolute value in the DMS and keep the sign here.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class Latitude
    {
        private int _signal;

        private DMS _dmsValue;

        public Latitude()
        {
            _signal = 1;
            _dmsValue = new DMS();
        }

        public string DMSStringWithDirection
        {
            get
            {
                // e.g. 30°30' south reads "030°30'00.00000000\"S".
                return _dmsValue.DMSString + SignalToLatitutdeDirection(_signal);
            }
            set
            {
                try
                {
                    // The direction is the single character after the closing quote, and the last
                    // character is dropped before DMS parsing. The sign changes only after that
                    // parse succeeds, and any error is logged and swallowed.
                    string direction = value.Substring(value.IndexOf("\"") + 1, 1);
                    int signal = LatitutdeDirectionToSignal(direction);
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
            get
            {
                return _signal * _dmsValue.DString;
            }
            set
            {
                // A negative value gives S; the DMS receives only the magnitude.
                this._signal = LatitutdeDirectionToSignal(GetLatitudeDirection(value));
                this._dmsValue.DString = Math.Abs(value);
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
                _signal = LatitutdeDirectionToSignal(GetLatitudeDirection(value));
                _dmsValue.Rad = Math.Abs(value);
            }
        }

        private int LatitutdeDirectionToSignal(string text)
        {
            int sign = 1;
            // Anything without S, including N or an empty string, maps to +1.
            if (text.ToUpper().Contains("S"))
            {
                sign = -1;
            }
            else if (text.ToUpper().Contains("N"))
            {
                sign = 1;
            }
            return sign;
        }

        private string SignalToLatitutdeDirection(int sign)
        {
            // Returns an empty string for any sign other than ±1.
            string direction = "";
            if (sign == 1)
            {
                direction = "N";
            }
            else if (sign == -1)
            {
                direction = "S";
            }
            return direction;
        }

        private string GetLatitudeDirection(double rad)
        {
            // Zero counts as north.
            return rad < 0 ? "S" : "N";
        }
    }
}
