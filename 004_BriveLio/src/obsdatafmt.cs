/*
 * Holds antenna description data and records of carrier-phase interruptions. Antenna keeps
 * physical dimensions and, separately for GPS, GLONASS and BeiDou, lists of phase-centre offsets,
 * variations and nested azimuth variations. It also converts an antenna height between
 * phase-centre, vertical and slant references. ObsPhase marks one interval by a start and an end
 * GPStime, and SatObsPhase groups such intervals per satellite, with one list per carrier. All
 * three classes are marked Serializable, so every field they hold must be serializable too.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GNSSBase.BaseCls;
using GNSSBase.Sate;
using GNSSBase.Position;
using IxbeVex;
using System.Xml.Serialization;

namespace BriveLio
{
    [Serializable()]
    public class Antenna
    {

        /// <summary>
        /// Allocated with six elements; the ValidFrom and ValidUntil setters replace the array
        /// reference with whatever array is given.
        /// </summary>
        private double[] validFrom = new double[6];
        private double[] validUntil = new double[6];

        private int sat;
        private int satSys;
        private bool isReadOnly;
        private double zenith0;
        private double dZenith;
        private double zenith;  //antenna's zenith
        private double dAzimuth;
        private string type;  //antenna measurement type
        private string code;  //antenna model name
        private string description; //antenna description
        private string manufacturer;    //antenna's manufacturer
        private double radius;          //antenna's radius
        private double toPhase;         //antenna's height to phase centre
        private double toBottom;        //distance from bottom to base of antenna

        /// <summary>
        /// Each system has the same trio of offsets, variations and nested azimuth variations, all
        /// starting as empty lists rather than null.
        /// </summary>
        private List<double> offGPS = new List<double>();    //all antenna phase centre offsets
        private List<double> varGPS = new List<double>();    //all antenna phase centre variations
        private List<List<double>> varGPSAzi = new List<List<double>>();

        private List<double> offGLO = new List<double>();    //all antenna phase centre offsets
        private List<double> varGLO = new List<double>();    //all antenna phase centre variations
        private List<List<double>> varGLOAzi = new List<List<double>>();

        private List<double> offBDS = new List<double>();    //all antenna phase centre offsets
        private List<double> varBDS = new List<double>();    //all antenna phase centre variations
        private List<List<double>> varBDSAzi = new List<List<double>>();

        public int Sat
        {
            get { return sat; }
            set { sat = value; }
        }
        public int SatSys
        {
            get { return satSys; }
            set { satSys = value; }
        }
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }
        public double Zenith0
        {
            get { return zenith0; }
            set { zenith0 = value; }   
        }
        public double DZenith
        {
            get { return dZenith; }
            set { dZenith = value; }    
        }

        public double Zenith
        {
            get { return zenith; }
            set { zenith = value; }
        }
        public double DAzimuth
        {
            get { return dAzimuth; }
            set { dAzimuth = value; }
        }

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public string Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        public double ToPhase
        {
            get { return toPhase; }
            set { toPhase = value; }
        }
        public double ToBottom
        {
            get { return toBottom; }
            set { toBottom = value; }
        }

        /// <summary>
        /// The getter hands out the array itself, so changing an element changes this antenna.
        /// </summary>
        public double[] ValidFrom
        {
            get { return validFrom; }
            set { validFrom = value; }
        }
        public double[] ValidUntil
        {
            get { return validUntil; }
            set { validUntil = value; }
        }

        /// <summary>
        /// These list properties return the live lists, so callers adding to them modify this
        /// antenna directly.
        /// </summary>
        public List<double> OffGPS
        {
            get { return offGPS; }
            set { offGPS = value; }
        }
        public List<double> VarGPS
        {
            get { return varGPS; }
            set { varGPS = value; }
        }
        public List<List<double>> VarGPSAzi
        {
            get { return varGPSAzi; }
            set { varGPSAzi = value; }
        }

        public List<double> OffGLO
        {
            get { return offGLO; }
            set { offGLO = value; }
        }
        public List<double> VarGLO
        {
            get { return varGLO; }
            set { varGLO = value; }
        }
        public List<List<double>> VarGLOAzi
        {
            get { return varGLOAzi; }
            set { varGLOAzi = value; }
        }

        public List<double> OffBDS
        {
            get { return offBDS; }
            set { offBDS = value; }
        }
        public List<double> VarBDS
        {
            get { return varBDS; }
            set { varBDS = value; }
        }
        public List<List<double>> VarBDSAzi
        {
            get { return varBDSAzi; }
            set { varBDSAzi = value; }
        }

        /// <summary>
        /// Treats the slant reading as the hypotenuse of a right triangle whose other leg is
        /// radius. Its vertical leg d sits toBottom above the vertical reference and toPhase below
        /// the phase centre, so phase centre minus vertical always equals toPhase plus toBottom.
        /// Equal references, or pairs not handled below, return height unchanged.
        /// </summary>
        public double GetAntennaHeight(double height, AntSurveyMethod measureto, AntSurveyMethod reduceto)
        {
            double newheight = height;
            double d = 0;
            if (measureto == AntSurveyMethod.PHASECENTER)
            {
                if (reduceto == AntSurveyMethod.VERTICAL)
                {
                    // Example: a phase-centre height of 1.5 with toPhase 0.06 and toBottom 0.04
                    // gives a vertical height of 1.40.
                    newheight = height - toPhase - toBottom;
                }
                else if (reduceto == AntSurveyMethod.SLANT)
                {
                    // Example: a phase-centre height of 0.76 with toPhase 0.06 gives d 0.70, and
                    // with radius 0.24 the slant is 0.74.
                    d = height - toPhase;
                    newheight = Math.Sqrt(d * d + radius * radius);
                }
            }
            else if (measureto == AntSurveyMethod.VERTICAL)
            {
                if (reduceto == AntSurveyMethod.PHASECENTER)
                {
                    newheight = height + toBottom + toPhase;
                }
                else if (reduceto == AntSurveyMethod.SLANT)
                {
                    // Example: a vertical height of 0.25 with toBottom 0.05 gives d 0.30, and with
                    // radius 0.40 the slant is 0.50.
                    d = height + toBottom;
                    newheight = Math.Sqrt(d * d + radius * radius);
                }
            }
            else if (measureto == AntSurveyMethod.SLANT)
            {
                // Example: a slant of 0.50 with radius 0.40 gives d 0.30. A slant shorter than the
                // radius makes the root NaN, so d becomes 0 and the result is just toPhase or
                // minus toBottom.
                d = Math.Sqrt(height * height - radius * radius);
                if (double.IsNaN(d))
                    d = 0;
                if (reduceto == AntSurveyMethod.PHASECENTER)
                {
                    newheight = d + toPhase;
                }
                else if (reduceto == AntSurveyMethod.VERTICAL)
                {
                    newheight = d - toBottom;
                }
            }
            return newheight;
        }

        /// <summary>
        /// Averages the third value of each group of three in offGPS, at indices 2, 5, 8 and so on,
        /// and ignores any leftover past the last full group. Example: 0, 0, 0.06, 0, 0, 0.08 gives
        /// n 2 and 0.07. With fewer than three values it returns 0.
        /// </summary>
        private double CalPhaseCenterHeight()
        {
            double h = 0;
            int i, n = offGPS.Count / 3;
            for (i = 0; i < n; i++)
            {
                h += offGPS[i * 3 + 2];
            }
            if (n > 0)
                h /= n;
            return h;
        }
    }

    [Serializable()]
    public class ObsPhase      //周跳的范围
    {
        public GPStime epoch0;  //开始产生周跳的历元。
        public GPStime epoch1;  //重新连续观测的历元。如果未重新连续观测，则是数据文件的最末端。
        /// <summary>
        /// Builds new GPStime instances from this one's epochs instead of reusing the references,
        /// so the clone's epoch fields are separate objects.
        /// </summary>
        public ObsPhase Clone()
        {
            ObsPhase phase = new ObsPhase();
            phase.epoch0 = new GPStime(this.epoch0);
            phase.epoch1 = new GPStime(this.epoch1);
            return phase;
        }
    }

    [Serializable()]
    public class SatObsPhase //每颗卫星的冷启动情况
    {
        /// <summary>
        /// Each of the six carrier lists below holds ObsPhase intervals in the order they were
        /// added and starts empty.
        /// </summary>
        public short prn;
        public short satSys;
        public List<ObsPhase> L1s = new List<ObsPhase>();  //可以连续两次冷启动。
        public List<ObsPhase> L2s = new List<ObsPhase>();  //可以连续两次冷启动。
        public List<ObsPhase> L5s = new List<ObsPhase>();  //可以连续两次冷启动。
        public List<ObsPhase> L7s = new List<ObsPhase>();  //可以连续两次冷启动。
        public List<ObsPhase> L8s = new List<ObsPhase>();  //可以连续两次冷启动。
        public List<ObsPhase> L6s = new List<ObsPhase>();  //可以连续两次冷启动。
    }
}
