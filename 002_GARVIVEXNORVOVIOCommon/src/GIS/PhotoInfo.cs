/*
 * Mutable value type holding photo watermark settings. PhotoAlign uses 0, 1 or 2 for left, center
 * or right, and assigning the struct copies every field.
 */
namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 照片水印叠合信息
    /// </summary>
    public struct PhotoInfo
    {
        public bool IsPrintWatermark;

        //照片私有信息
        public string PhotoPrefix;
        public string PhotoUserDef;
        public string PhotoFieldName;
        public int PhotoAlign;        //0:Left 1:Center 2:Right
        public int PhotoFontSize;
        public int PhotoFontColor;
    }
}
