/*
 * Holds projection parameters as text. Each angle property starts as a zero value in a fixed
 * degree, minute and second layout, and its setter accepts a new string only when its length
 * equals the stored one, silently ignoring any other. Offsets, scale and height are free-form
 * strings with numeric defaults.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common
{
    public class ProjectionNew
    {
        /// <summary>
        /// Type has no default and stays null until set; every other property starts non-null.
        /// </summary>
        private string _type;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The default is 20 characters long, and because only values of equal length are accepted,
        /// every later value keeps that length.
        /// </summary>
        private string _projectionCentralMeridian = "000°00'00.00000000\"E";

        public string ProjectionCentralMeridian
        {
          
            get { return _projectionCentralMeridian; }
            set {
                // Only the length is compared, so any 20-character string such as
                // 123°45'06.78900000"E is taken while 120°E, at 5 characters, is dropped; a null
                // value throws NullReferenceException on value.Length.
                if (value.Length.Equals(_projectionCentralMeridian.Length))
                {
                    _projectionCentralMeridian = value;
                }
            }
        }
        /// <summary>
        /// False easting, false northing, scale and height have no length check and accept any
        /// string, including null.
        /// </summary>
        private string _projectionFalseEast = "0";

        public string ProjectionFalseEast
        {
            get { return _projectionFalseEast; }
            set { _projectionFalseEast = value; }
        }
        private string _projectionFalseNorth = "0";

        public string ProjectionFalseNorth
        {
            get { return _projectionFalseNorth; }
            set { _projectionFalseNorth = value; }
        }
        private string _projectionScale = "1";

        public string ProjectionScale
        {
            get { return _projectionScale; }
            set { _projectionScale = value; }
        }
        /// <summary>
        /// Both standard parallels use the same 20-character layout and length rule as the central
        /// meridian.
        /// </summary>
        private string _projectionStdParallel1 = "000°00'00.00000000\"N";

        public string ProjectionStdParallel1
        {
            get { return _projectionStdParallel1; }
            set {
                if (value.Length.Equals(_projectionStdParallel1.Length))
                {
                    _projectionStdParallel1 = value;
                }
            }
        }

        private string _projectionStdParallel2 = "000°00'00.00000000\"N";

        public string ProjectionStdParallel2
        {
            get { return _projectionStdParallel2; }
            set {
                if (value.Length.Equals(_projectionStdParallel2.Length))
                {
                    _projectionStdParallel2 = value;
                }
            }
        }

        private string _projectionLam1 = "000°00'00.00000000\"E";

        public string ProjectionLam1
        {
            get { return _projectionLam1; }
            set {
                if (value.Length.Equals(_projectionLam1.Length))
                {
                    _projectionLam1 = value;
                }
            }
        }

        private string _projectionLam2 = "000°00'00.00000000\"E";

        public string ProjectionLam2
        {
            get { return _projectionLam2; }
            set {
                if (value.Length.Equals(_projectionLam2.Length))
                {
                    _projectionLam2 = value;
                }
            }
        }
        private string _projectionHeight = "0";

        public string ProjectionHeight
        {
            get { return _projectionHeight; }
            set { _projectionHeight = value; }
        }

        private string _projectionOriginalLat = "000°00'00.00000000\"N";

        public string ProjectionOriginalLat
        {
            get { return _projectionOriginalLat; }
            set {
                if (value.Length.Equals(_projectionOriginalLat.Length))
                {
                    _projectionOriginalLat = value;
                }
            }
        }
        /// <summary>
        /// The azimuth default has no hemisphere letter, so it is 19 characters long and only
        /// 19-character values are accepted.
        /// </summary>
        private string _projectionAzimuth = "000°00'00.00000000\"";

        public string ProjectionAzimuth
        {
            get { return _projectionAzimuth; }
            set {
                if (value.Length.Equals(_projectionAzimuth.Length))
                {
                    _projectionAzimuth = value;
                }
            }
        }
        /// <summary>
        /// Same length rule as the other angles: a value written with fewer decimal places is
        /// ignored rather than reformatted.
        /// </summary>
        private string _projectionAverageLat = "000°00'00.00000000\"N";

        public string ProjectionAverageLat
        {
            get { return _projectionAverageLat; }
            set {
                if (value.Length.Equals(_projectionAverageLat.Length))
                {
                    _projectionAverageLat = value;
                }
            }
        }
    }
}
