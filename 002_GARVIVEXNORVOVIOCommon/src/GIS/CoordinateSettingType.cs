/*
 * How the project's coordinate system was set (GISConfig.CoordinateSettingType; -1 not set yet):
 * geographic only, a projection, a projection with a seven-parameter datum shift, or a projection
 * with a local four-parameter conversion.
 */
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public enum CoordinateSettingType
    {
        Geographic = 0,
        Projection = 1,
        PlaneAdjust = 2,
        FourParamAdjust = 3
    }
}
