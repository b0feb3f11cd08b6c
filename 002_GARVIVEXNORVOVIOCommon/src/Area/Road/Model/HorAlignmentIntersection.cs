using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// This class is the model of horizontal alignment intersection point.
    /// </summary>
    public class HorAlignmentIntersection
    {
        /// <summary>
        /// Mileage
        /// </summary>
        [Display(Name = "Station")]
        public string Station { get; set; }

        /// <summary>
        /// Mileage type
        /// </summary>
        [Display(Name = "Type")]
        public HorAlignmentIntersectionType Type { get; set; }

        /// <summary>
        /// North position
        /// </summary>
        [Display(Name = "N")]
        public double N { get; set; }

        /// <summary>
        /// East position
        /// </summary>
        [Display(Name = "E")]
        public double E { get; set; }

        /// <summary>
        /// Radius
        /// </summary>
        [Display(Name = "Radius")]
        public double Radius { get; set; }

        /// <summary>
        /// Entering translation curve length
        /// </summary>
        [Display(Name = "Spiral Length(in)")]
        public double SpiralInLength { get; set; }

        /// <summary>
        /// Exiting translation curve length
        /// </summary>
        [Display(Name = "Spiral Length(out)")]
        public double SpiralOutLength { get; set; }

        /// <summary>
        /// Arc length
        /// </summary>
        [Display(Name = "Curve Length")]
        public double CurveLength { get; set; }

        /// <summary>
        /// Entering tangent line length
        /// </summary>
        [Display(Name = "Tangent Length(in)")]
        public double TangentInLength { get; set; }

        /// <summary>
        /// Exiting tangent line length
        /// </summary>
        [Display(Name = "Tangent Length(out)")]
        public double TangentOutLength { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="n"></param>
        /// <param name="e"></param>
        /// <param name="type"></param>
        /// <param name="radius"></param>
        /// <param name="spiralInLen"></param>
        /// <param name="spiralOutLen"></param>
        /// <param name="curveLen"></param>
        /// <param name="tangentInLen"></param>
        /// <param name="tangentOutLen"></param>
        /// <param name="station"></param>
        public HorAlignmentIntersection(double n, double e, HorAlignmentIntersectionType type, double radius,
            double spiralInLen, double spiralOutLen, double curveLen,
            double tangentInLen, double tangentOutLen, string station)
        {
            this.N = n;
            this.E = e;
            this.Type = type;
            this.Radius = radius;
            this.SpiralInLength = spiralInLen;
            this.SpiralOutLength = spiralOutLen;
            this.CurveLength = curveLen;
            this.TangentInLength = tangentInLen;
            this.TangentOutLength = tangentOutLen;
            this.Station = station;
        }
    }
}
