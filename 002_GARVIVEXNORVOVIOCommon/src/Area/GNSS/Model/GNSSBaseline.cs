/*
 * A GNSS baseline and a repeated baseline of the post-processing module, as the property window
 * shows them. Their content comes from the GNSS processing module, which is not part of this code.
 */
namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class GNSSBaseline
    {
    }

    public class GNSSRepeateBaseline
    {
    }
}
