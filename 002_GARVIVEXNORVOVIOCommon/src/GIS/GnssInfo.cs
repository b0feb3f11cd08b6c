/*
 * One GNSS position of a track (a GNSS_POINT row): geodetic and plane coordinates, precision,
 * motion, solution type, satellite counts and time.
 */
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class GnssInfo
    {
        public double Index { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double East { get; set; }
        public double North { get; set; }
        public double Height { get; set; }
        public double HDop { get; set; }
        public double VDop { get; set; }
        public double HRMS { get; set; }
        public double VRMS { get; set; }
        public double Course { get; set; }
        public double Speed { get; set; }
        public int PosType { get; set; }
        public int StaUseCount { get; set; }
        public int StaCount { get; set; }
        public string Time { get; set; }
    }
}
