namespace GARVIVEX.NORVOVIO.Common
{
    public class Enums
    {
        /// <summary>
        /// 方位角类型
        /// </summary>
        public enum AzimuthType
        {
            North = 0,

            South = 1
        }
    }

}
