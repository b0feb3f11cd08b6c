using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.Road.Model
{
    /// <summary>
    /// This class is the model of standcard section.
    /// </summary>
    public class StandardSection
    {
        /// <summary>
        /// Name
        /// </summary>
        [Display(Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Analog evel to the section dimensions
        /// </summary>
        [Display(Name = "Width")]
        public double Width { get; set; }

        /// <summary>
        /// Edge slope percentage
        /// </summary>
        [Display(Name = "Slope")]
        public string Slope { get; set; }

        /// <summary>
        /// To ensure surface water flow along the sudden change in elevation
        /// </summary>
        [Display(Name = "Height Diff")]
        public double HeightDiff { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="width"></param>
        /// <param name="slope"></param>
        /// <param name="diff"></param>
        public StandardSection(string name, double width, string slope, double diff)
        {
            this.Name = name;
            this.Width = width;
            this.Slope = slope;
            this.HeightDiff = diff;
        }
    }
}
