/*
 * Holds one antenna model's descriptive data and converts a measured antenna height between
 * phase-center, vertical and slant reference methods. Every value lives in a private field behind
 * a plain get/set property. List and array fields start out empty rather than null, so they stay
 * non-null unless a caller assigns null. GetAntennaHeight reads radius, toPhase and toBottom, so
 * those must be set before its result means anything.
 */
using System;
using System.Collections.Generic;

namespace ManagerUtility
{
    [Serializable]
    public class Antenna
    {
        public int Sat { get { return sat; } set { sat = value; } }
        public int SatSys { get { return satSys; } set { satSys = value; } }
        public bool IsReadOnly { get { return isReadOnly; } set { isReadOnly = value; } }

        public double Zenith0 { get { return zenith0; } set { zenith0 = value; } }
        public double DZenith { get { return dZenith; } set { dZenith = value; } }
        public double Zenith { get { return zenith; } set { zenith = value; } }
        public double DAzimuth { get { return dAzimuth; } set { dAzimuth = value; } }

        public string Type { get { return type; } set { type = value; } }
        public string Code { get { return code; } set { code = value; } }
        public string Description { get { return description; } set { description = value; } }
        public string Manufacturer { get { return manufacturer; } set { manufacturer = value; } }
        public double Radius { get { return radius; } set { radius = value; } }
        public double ToPhase { get { return toPhase; } set { toPhase = value; } }
        public double ToBottom { get { return toBottom; } set { toBottom = value; } }
        /// <summary>
        /// ValidFrom and ValidUntil start as six-element arrays of zeros, but a setter can replace
        /// either with an array of any length.
        /// </summary>
        public double[] ValidFrom { get { return validFrom; } set { validFrom = value; } }
        public double[] ValidUntil { get { return validUntil; } set { validUntil = value; } }
        /// <summary>
        /// CalPhaseCenterHeight reads this list in groups of three and uses the third value of each
        /// group.
        /// </summary>
        public List<double> OffGPS
        {
            get { return offGPS; }
            set { offGPS = value; }

        }

        public List<double> VarGPS { get { return varGPS; } set { varGPS = value; } }
        public List<List<double>> VarGPSAzi { get { return varGPSAzi; } set { varGPSAzi = value; } }


        public List<double> OffGLO { get { return offGLO; } set { offGLO = value; } }
        public List<double> VarGLO { get { return varGLO; } set { varGLO = value; } }
        public List<List<double>> VarGLOAzi { get { return varGLOAzi; } set { varGLOAzi = value; } }



        public List<double> OffBDS { get { return offBDS; } set { offBDS = value; } }
        public List<double> VarBDS { get { return varBDS; } set { varBDS = value; } }
        public List<List<double>> VarBDSAzi { get { return varBDSAzi; } set { varBDSAzi = value; } }

        /// <summary>
        /// Converts height from the measureto method to the reduceto method. When the two methods
        /// are equal, or the pairing has no branch, height is returned unchanged.
        /// </summary>
        public double GetAntennaHeight(double height, AntSurveyMethod measureto, AntSurveyMethod reduceto)
        {
            double ret = height;
            double h2 = 0;
            if (measureto == AntSurveyMethod.PHASECENTER)
            {
                if (reduceto == AntSurveyMethod.VERTICAL)
                {
                    // Example: height 1.80, toPhase 0.06 and toBottom 0.04 give 1.70.
                    ret = height - toPhase-toBottom;
                }
                else if (reduceto == AntSurveyMethod.SLANT)
                {
                    h2 = height - toPhase;
                    // The radius is the horizontal leg of a right triangle whose vertical leg is
                    // h2.
                    ret = Math.Sqrt(h2 * h2 + radius * radius);
                }

            }
            else if (measureto == AntSurveyMethod.VERTICAL)
            {
                if (reduceto == AntSurveyMethod.PHASECENTER)
                {
                    ret = height + toBottom+toPhase;
                }
                else if (reduceto == AntSurveyMethod.SLANT)
                {
                    h2 = height + toBottom;
                    // Example: height 1.5 and toBottom 0.1 give h2 1.6, and with radius 0.3 the
                    // result is sqrt(2.56 + 0.09), about 1.628.
                    ret = Math.Sqrt(h2 * h2 + radius * radius);
                }
            }
            else if (measureto == AntSurveyMethod.SLANT)
            {
                // Recovers the vertical leg from the slant length, so slant 0.5 with radius 0.3
                // gives 0.4.
                h2 = Math.Sqrt(height * height - radius * radius);
                // A slant shorter than the radius makes the square root NaN, so h2 becomes 0 and
                // the result is just +toPhase or -toBottom.
                if (double.IsNaN(h2)) {
                    h2 = 0;
                }
                if (reduceto == AntSurveyMethod.PHASECENTER)
                {
                    ret = h2 + toPhase;
                }
                else if (reduceto == AntSurveyMethod.VERTICAL)
                {
                    ret = h2 - toBottom;
                }
            }
            return ret;
        }

        /// <summary>
        /// Averages the third value of each full group of three in offGPS and ignores any trailing
        /// partial group, so seven values count as two groups. An empty list returns 0 instead of
        /// dividing by zero.
        /// </summary>
        private double CalPhaseCenterHeight()
        {
            double ret = 0;
            int offsetCount = offGPS.Count / 3;
            for (int i = 0; i < offsetCount; ++i)
            {
                ret += offGPS[i * 3 + 2];
            }
            if (offsetCount > 0)
            {
                ret /= offsetCount;
            }
            return ret;
        }

        private string type;
        private string code;
        private string description;
        private string manufacturer;
        private double radius;
        private double toPhase;
        private double toBottom;
        /// <summary>
        /// sat, satSys and the zenith and dAzimuth values default to 0. Unlike Receiver, no setter
        /// here checks isReadOnly.
        /// </summary>
        private int sat = 0;
        private int satSys = 0;
        private bool isReadOnly = false;
        private double zenith0 = 0, dZenith = 0, zenith = 0, dAzimuth = 0;
        private double[] validFrom = new double[6];
        private double[] validUntil = new double[6];
        private List<double> offGPS = new List<double>();
        private List<double> varGPS = new List<double>();
        private List<List<double>> varGPSAzi = new List<List<double>>();
        private List<double> offGLO = new List<double>();
        private List<double> varGLO = new List<double>();
        private List<List<double>> varGLOAzi = new List<List<double>>();

        private List<double> offBDS = new List<double>();
        private List<double> varBDS = new List<double>();
        private List<List<double>> varBDSAzi = new List<List<double>>();
    }
}
