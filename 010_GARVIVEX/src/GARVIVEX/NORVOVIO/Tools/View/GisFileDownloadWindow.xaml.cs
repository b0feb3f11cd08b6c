/*
 * The GIS download window that App opens for "-name gis". Nothing in the code base gives it a view
 * model or any download logic, so it is an empty window.
 */
namespace GARVIVEX.NORVOVIO.Tools.View
{
    public partial class GisFileDownloadWindow
    {
        public GisFileDownloadWindow()
        {
            InitializeComponent();
        }
    }
}
