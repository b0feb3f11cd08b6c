using System;
using GARVIVEX.NORVOVIO.Common;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 投影坐标系统管理
    /// </summary>
    public class PrjCoordinateSystemManagerBase
    {
        /// <summary>
        /// 投影坐标系统管理对象
        /// </summary>
        public static IPrjCoordinateSystemManager Object = null;
    }
}
