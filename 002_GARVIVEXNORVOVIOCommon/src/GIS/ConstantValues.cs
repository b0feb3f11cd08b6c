/*
 * Holds shared string constants for GIS work: zero-valued degree-minute-second texts used as
 * defaults for longitude, latitude and an angle without a hemisphere, default false and scale
 * values, and the tag keys that name projection parameters.
 */
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    public class ConstantValues
    {
        /// <summary>
        /// Each DMS default has three degree digits and eight decimal places of seconds; only the
        /// longitude and latitude forms end with a hemisphere letter.
        /// </summary>
        public const string DefaultDMSLongtitude = "000°00'00.00000000\"E";

        public const string DefaultDMSLatitude = "000°00'00.00000000\"N";

        public const string DefaultDMSStrign = "000°00'00.00000000\"";

        public const string DefaultFalse = "0";

        public const string DefaultScale = "1";

        public const string TagAvgLat = "tag_avgLat";

        public const string TagAzimuth = "tag_azimuth";

        public const string TagCentralMerdian = "tag_lon0";

        public const string TagFalseEasting = "tag_east0";

        public const string TagFalseNorthing = "tag_north0";

        public const string TagLam1 = "tag_lam1";

        public const string TagLam2 = "tag_lam2";

        public const string TagOriginLatitude = "tag_lat0";

        public const string TagProjHeight = "tag_projHeight";

        public const string TagScale = "tag_scale";

        public const string TagStdLat1 = "tag_stdLat1";

        public const string TagStdLat2 = "tag_stdLat2";
    }
}
