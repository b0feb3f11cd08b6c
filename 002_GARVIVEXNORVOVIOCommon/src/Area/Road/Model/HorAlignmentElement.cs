using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// This class is the model of horizontal alignment element.
    /// </summary>
    public class HorAlignmentElement
    {
        /// <summary>
        /// Mileage
        /// </summary>
        [Display(Name = "Station")]
        public string Station { get; set; }

        /// <summary>
        /// Mileage Type
        /// </summary>
        [Display(Name = "Type")]
        public HorAlignmentElementType Type { get; set; }

        /// <summary>
        /// North direction
        /// </summary>
        [Display(Name = "N")]
        public double N { get; set; }

        /// <summary>
        /// East direction
        /// </summary>
        [Display(Name = "E")]
        public double E { get; set; }

        /// <summary>
        /// Start radius
        /// </summary>
        [Display(Name = "Start Radius")]
        public double StartRadius { get; set; }

        /// <summary>
        /// End radius
        /// </summary>
        [Display(Name = "End Radius")]
        public double EndRadius { get; set; }

        /// <summary>
        /// Direction angle
        /// </summary>
        [Display(Name = "Azimuth")]
        public string Azimuth { get; set; }

        /// <summary>
        /// Length
        /// </summary>
        [Display(Name = "Length")]
        public double Length { get; set; }

        /// <summary>
        /// Deflection Type
        /// </summary>
        [Display(Name = "Deflection")]
        public DeflectionType Deflection { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type"></param>
        /// <param name="station"></param>
        /// <param name="startRadius"></param>
        /// <param name="endRadius"></param>
        /// <param name="azimuth"></param>
        /// <param name="length"></param>
        /// <param name="n"></param>
        /// <param name="e"></param>
        /// <param name="deflection"></param>
        public HorAlignmentElement(HorAlignmentElementType type, string station, double startRadius, double endRadius, string azimuth, double length, double n, double e, DeflectionType deflection)
        {
            this.Type = type;
            this.Station = station;
            this.StartRadius = startRadius;
            this.EndRadius = endRadius;
            this.Azimuth = azimuth;
            this.Length = length;
            this.N = n;
            this.E = e;
            this.Deflection = deflection;
        }
    }
}
