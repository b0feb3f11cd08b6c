/*
 * Names the reference points an antenna height is measured to.
 */
namespace ManagerUtility
{
    public enum AntSurveyMethod
    {
        UNKNOWN = 0x0,
        VERTICAL = 0x1,
        PHASECENTER = 0x2,
        SLANT = 0x3,
    };
}
