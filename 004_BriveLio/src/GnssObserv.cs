/*
 * Holds the observation data for one satellite: values in fields numbered by band, with its PRN,
 * clock value, position, elevation, azimuth and channel. EpochGnssObserv groups these records
 * under one epoch time.
 */
using GNSSBase.BaseCls;
using GNSSBase.Position;

namespace BriveLio
{
    public class GnssObserv
    {
        public double C1;
        public double D1;
        public double D2;
        public double D5;
        public double D7;
        public double D8;
        public double D6;
        public double L1;
        public double L2;
        public double L5;
        public double L7;
        public double L8;
        public double L6;
        public double P1;
        public double P2;
        public double P5;
        public double P7;
        public double P8;
        public double P6;
        public short Prn;
        public double S1;
        public double S2;
        public double S5;
        public double S7;
        public double S8;
        public double S6;
        public double satClk;
        public SpatialPosition satXYZ;
        public double Ele;
        public double Azi;
        public short channel;
    }

    public class EpochGnssObserv
    {
        public GPStime epochTime;
        public int obsnum;
        /// <summary>
        /// Holds one record per satellite in the epoch; obsnum is set separately from this array.
        /// </summary>
        public GnssObserv[] GnssObservN;
    }
}
