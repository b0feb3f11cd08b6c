using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// The class is model of widening element.
    /// </summary>
    public class WideningElement
    {
        /// <summary>
        /// Mileage
        /// </summary>
        [Display(Name = "Mileage")]
        public string Mileage { get; set; }

        /// <summary>
        /// Add width
        /// </summary>
        [Display(Name = "Width")]
        public double Width { get; set; }

        /// <summary>
        /// Add width to the type of change
        /// </summary>
        [Display(Name = "Vary Type")]
        public StandardSectionElementVaryType Type { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="station"></param>
        /// <param name="width"></param>
        /// <param name="type"></param>
        public WideningElement(string station, double width, StandardSectionElementVaryType type)
        {
            this.Mileage = station;
            this.Width = width;
            this.Type = type;
        }
    }
}
