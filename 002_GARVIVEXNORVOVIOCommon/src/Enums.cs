/*
 * Declares AzimuthType, naming the North, South and Grid references as 0, 1 and 2.
 */
namespace GARVIVEX.NORVOVIO.Common
{
    public partial class Enums
    {
        /// <summary>
        /// 方位角类型
        /// </summary>
        public enum AzimuthType
        {
            North = 0,

            South = 1,

            Grid = 2
        }
    }

}
