using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.Road.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// This class is the model of roadway or slope point.
    /// </summary>
    public class SlopePoint
    {
        /// <summary>
        /// Name
        /// </summary>
        [Display(Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Start Station type
        /// </summary>
        [Display(Name = "Type")]
        public SlopeType Type { get; set; }

        /// <summary>
        /// Start Station
        /// </summary>
        [Display(Name = "Start Station")]
        public string Start { get; set; }

        /// <summary>
        /// End Station
        /// </summary>
        [Display(Name = "End Station")]
        public string End { get; set; }

        /// <summary>
        /// Constructor for slope pojnt model.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public SlopePoint(string name, SlopeType type, string start, string end)
        {
            this.Name = name;
            this.Type = type;
            this.Start = start;
            this.End = end;
        }
    }
}
