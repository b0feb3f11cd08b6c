using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// This class is the model of vertical alignment element.
    /// </summary>
    public class VerAlignment
    {
        /// <summary>
        /// Mileage
        /// </summary>
        [Display(Name = "Station")]
        public string Station { get; set; }

        /// <summary>
        /// Elevation
        /// </summary>
        [Display(Name = "Height")]
        public double Height { get; set; }

        /// <summary>
        /// Vertical curve radius
        /// </summary>
        [Display(Name = "Radius")]
        public double Radius { get; set; }

        /// <summary>
        /// Entering gradient
        /// </summary>
        [Display(Name = "In")]
        public string In { get; set; }

        /// <summary>
        /// Exiting gradient
        /// </summary>
        [Display(Name = "Out")]
        public string Out { get; set; }

        /// <summary>
        /// The tangent length of vertical curve at entering
        /// </summary>
        [Display(Name = "Tangent In")]
        public double TangentIn { get; set; }

        /// <summary>
        /// The tangent length of vertical curve at exiting
        /// </summary>
        [Display(Name = "Tangent Out")]
        public double TangentOut { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="station"></param>
        /// <param name="height"></param>
        /// <param name="radius"></param>
        /// <param name="IN"></param>
        /// <param name="OUT"></param>
        /// <param name="tangentIn"></param>
        /// <param name="tangentOut"></param>
        public VerAlignment(string station, double height, double radius, string IN, string OUT,
            double tangentIn, double tangentOut)
        {
            this.Station = station;
            this.Height = height;
            this.Radius = radius;
            this.In = IN;
            this.Out = OUT;
            this.TangentIn = tangentIn;
            this.TangentOut = tangentOut;
        }
    }
}
