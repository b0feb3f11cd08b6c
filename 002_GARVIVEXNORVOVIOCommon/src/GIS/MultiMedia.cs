/*
 * Describes one media item attached to a feature: its name, kind, file path and, for photos, a
 * loaded image.
 */
using static GARVIVEX.NORVOVIO.Common.Enums;
using System.Windows.Media;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class MultiMedia
    {
        public ImageSource ImageUri { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }

        public MultiMediaType Type { get; set; }
    }
}
