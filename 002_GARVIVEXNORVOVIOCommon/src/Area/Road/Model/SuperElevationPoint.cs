using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// This class is the model of superelevation alianment point.
    /// </summary>
    public class SuperElevationPoint
    {
        /// <summary>
        /// Mileage
        /// </summary>
        [Display(Name = "Mileage")]
        public string Mileage { get; set; }

        /// <summary>
        /// Superelevation Info.
        /// </summary>
        [Display(Name = "Slope(%)")]
        public double Slope { get; set; }

        /// <summary>
        /// Elements change type
        /// </summary>
        [Display(Name = "Vary Type")]
        public StandardSectionElementVaryType Type { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="station"></param>
        /// <param name="slope"></param>
        /// <param name="type"></param>
        public SuperElevationPoint(string station, double slope, StandardSectionElementVaryType type)
        {
            this.Mileage = station;
            this.Slope = slope;
            this.Type = type;
        }
    }
}
