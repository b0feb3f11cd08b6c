using System;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Enum
{
    /// <summary>
    /// 要素分类编目
    /// </summary>
    public enum FEATURE_CATEGORY
    {
        FC_UNKNOWN = -1,          // 未知
        FC_ROAD = 0,              // 道路
        FC_RIVER = 1,             // 河流
        FC_POND = 2,              // 池塘
        FC_RIDGE = 3,             // 垄       
        FC_HOM = 4,               // 荒草地              
        FC_HOUSE = 5,             // 房屋                   
        FC_ACROSS = 6,            // 跨越物              
        FC_OTHER = 7,             // 象控类              
    }

}
