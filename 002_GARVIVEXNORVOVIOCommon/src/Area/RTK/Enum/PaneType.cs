using System;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Enum
{
    public enum PaneType
    {
        /// <summary>
        /// 常规工具面
        /// </summary>
        Normal,
        
        /// <summary>
        /// 受限的工具面
        /// </summary>
        Restricted,
    }
}
