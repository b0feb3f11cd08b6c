using System;
using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// The class is model of station equation.
    /// </summary>
    public class StationEquation
    {
        /// <summary>
        /// Type of station Equation
        /// </summary>
        [Display(Name = "Type")]
        public StationEquationType Type { get; set; }

        /// <summary>
        /// Station before modifying
        /// </summary>
        [Display(Name = "Before")]
        public string Before { get; set; }

        /// <summary>
        /// Station after modifying
        /// </summary>
        [Display(Name = "After")]
        public string After { get; set; }

        /// <summary>
        /// Mileage length difference caused by mileage
        /// </summary>
        [Display(Name = "Diff")]
        public double Diff { get; set; }

        /// <summary>
        /// Constuctor
        /// </summary>
        /// <param name="type"></param>
        /// <param name="before"></param>
        /// <param name="after"></param>
        /// <param name="diff"></param>
        public StationEquation(StationEquationType type, string before, string after, double diff)
        {
            this.Type = type;
            this.Before = before;
            this.After = after;
            this.Diff = diff;
        }
    }
}
