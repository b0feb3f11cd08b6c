/*
 * Holds an elevation calibration entirely as text: six fit coefficients A to F, an origin north
 * and east pair, north and east slopes and a constant. Every property is a plain get and set over
 * its own string field, with no parsing or validation.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public class ElevationCalibrationNew
    {
        /// <summary>
        /// The six VerFit fields keep exactly what is assigned, including null or non-numeric text,
        /// so any conversion to numbers has to happen in the caller.
        /// </summary>
        private string verFitA;

        public string VerFitA
        {
            get { return verFitA; }
            set { verFitA = value; }
        }
        private string verFitB;

        public string VerFitB
        {
            get { return verFitB; }
            set { verFitB = value; }
        }
        private string verFitC;

        public string VerFitC
        {
            get { return verFitC; }
            set { verFitC = value; }
        }
        private string verFitD;

        public string VerFitD
        {
            get { return verFitD; }
            set { verFitD = value; }
        }
        private string verFitE;

        public string VerFitE
        {
            get { return verFitE; }
            set { verFitE = value; }
        }
        private string verFitF;

        public string VerFitF
        {
            get { return verFitF; }
            set { verFitF = value; }
        }
        /// <summary>
        /// The origin pair and the two slopes are separate strings, and nothing in this class keeps
        /// them consistent with the fit coefficients.
        /// </summary>
        private string verOriginalNorth;

        public string VerOriginalNorth
        {
            get { return verOriginalNorth; }
            set { verOriginalNorth = value; }
        }
        private string verOriginalEast;

        public string VerOriginalEast
        {
            get { return verOriginalEast; }
            set { verOriginalEast = value; }
        }
        private string verNorthSlope;

        public string VerNorthSlope
        {
            get { return verNorthSlope; }
            set { verNorthSlope = value; }
        }
        private string verEastSlope;

        public string VerEastSlope
        {
            get { return verEastSlope; }
            set { verEastSlope = value; }
        }
        /// <summary>
        /// Starts null like every field here, because no defaults are assigned.
        /// </summary>
        private string verConstant;

        public string VerConstant
        {
            get { return verConstant; }
            set { verConstant = value; }
        }
    }
}
