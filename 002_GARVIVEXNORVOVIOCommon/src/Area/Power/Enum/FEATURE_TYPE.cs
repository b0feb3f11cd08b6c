using System;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Enum
{
    /// <summary>
    /// 要素类型
    /// </summary>
    public enum FEATURE_TYPE
    {
        UNKNOWN = 0,      // 未知
        ZSTAKE = 1000,             // 直线桩
        JSTAKE = 1001,             // 转角桩

        COMMON = 1002,             // 一般测点
        DANGER = 1003,            // 危险点
        WINDBIASE = 1004,         // 风偏点
        SIDELINE = 1005,          // 边导线
        TEMP = 1006,              // 临时点    
        HILL = 1007,              // 山    
        POLE = 1008,            // 杆体
        TOWER = 1009,           // 塔体
        WELL = 1010,            // 井
        TREE = 1011,            // 树
        TOMB = 1012,            // 坟墓
        POWERLINE = 2000,         // 电力线路    
        V220 = 2001,             // 220电压
        V380 = 2002,            // 380电压
        V10K = 2003,             // 10kV电压
        V35K = 2004,             // 35kV电压
        V110K = 2005,              // 110kV电压
        V220K = 2006,              // 220kV电压
        COMM = 2007,            // 通讯    
        COMML1 = 2008,          // 通讯1级
        COMML2 = 2009,          // 通讯2级
        COMML3 = 2010,          // 通讯3级
        COMML4 = 2011,          // 通讯4级    
        VAC500K = 2012,         // 交流500kV
        VDC500K = 2013,         // 直流500kV
        V66K = 2014,             // 66kV电压
        V154K = 2015,            // 154kV电压
        V330K = 2016,            // 330kV电压
        OPTICCABLE = 2017,      // 光纤
        ELECTCABLE = 2018,      // 电缆
        TRAMCABLE = 2019,       // 转接柜
        RAILCABLE = 2020,       // 轨道
        LIGHTCURRENT = 2021,       // 弱电
        STREETLIGHT = 2022,       // 路灯

        UGDELECCABLE = 2023,  //地埋电力电缆
        UGDCOMM = 2024,  //地埋通信电缆
        UGDPIPE = 2025,  //地面供水管线
        UGDOPTCABLE = 2026,  //地埋光缆
        TREELINE = 3000,          // 行树
        WALL = 3001,             // 围墙
        PIPELINE = 3002,           // 上水管线
        ROPEWAY = 3003,           // 消防管线
        FERRYSLOT = 3004,          // 渡槽
        SPECIALPIPE = 3005,          // 特殊管道
        FRUITTREE = 3006,          // 果树
        TOMBS = 3007,          // 墓地
        ECONOMYFOREST = 3008,     // 经济林
        SLOPE = 3009,          // 坡
        RIDGE = 3010,          // 垄
        BALK = 3011,          // 田埂
        BANK = 3012,          // 沟岸
        WAY = 3013,          // 小路
        RAILWAY = 3014,          // 铁路
        STDBIGROAD = 3015,          // 标准大车路
        NSTDBIGROAD = 3016,          // 非标准大车路
        ROAD = 3017,           // 公路
        ROADL1 = 3018,          // 公路1级            
        ROADL2 = 3019,          // 公路2级           
        ROADL3 = 3020,          // 公路3级            
        ROADL4 = 3021,          // 公路4级

        HIGHWAY = 3022,          // 高速公路

        OGDPIPELINE = 3023,          // 架空水管线

        DAM = 3024,          // 堤坝

        NRWRAILWAY = 3025,          // 窄轨铁路

        ELECRAILWAY = 3026,          // 电气化铁路

        TRAMWAY = 3027,          // 有轨电车

        WIDERIDGE = 3028,          // 宽垄

        CHANNEL = 3029,          // 渠道

        DDITCH = 3030,          // 暗沟

        DITCH = 3031,          // 沟

        DEEPDITCH = 3032,          // 深沟

        RIVER = 3033,          // 河

        CANAL = 3034,          // 运河

        DRYDITCH = 3035,          // 干沟

        DITCHCANAL = 3036,          // 沟/渠

        LONGRIVER = 3037,          // 河流(长图裁截断面)

        LARGERIVER = 3038,          // 河流(宽图裁截断面)

        SECTION = 3999,          // 断面线         
        POND = 4000,             // 池塘
        LAKE = 4001,             // 湖泊
        SMALLLAKE = 4002,             // 小湖泊  
        HOUSE = 4003,             // 房屋
        TENT = 4004,             // 窝棚
        CITIZENHOUSE = 4005,             // 城镇
        BRICKHOUSE = 4006,             // 砖瓦房
        STORAGE = 4007,             // 仓储房
        FOUNDATION = 4008,             // 房屋基础
        FARMLAND = 4009,             // 农场

        NOTED_ACROSS_FEATURE = 11000,             // 标注

        YIDIANCE_LU_DENG = 11001,             // 一垫层路灯
        YIDIANCE_FANGD_DENG = 11002,             // 一垫层防眩灯

        DONKNOW = 11003,             // 二垫层未知物
        ERDIANCE_LU_DENG = 11004,             // 二垫层路灯
        ERDIANCE_FANG_DENG = 11005,             // 二垫层防眩灯

        SANDIANCE_FANG = 11006,             // 三垫层 防眩灯
        AUXILIARY_POINT = 11007,              // 辅助点
        SECTIONPOINT = 11008,             // 断面控制点位
        CustomPoint = 110000,            // 用户自定义点
        CustomLine = 120000,            // 用户自定义线
        CustomPolygon = 140000,            // 用户自定义多边形
    }

    public enum POINT_TYPE_MATTER
    {
        ZSTAKE = FEATURE_TYPE.ZSTAKE,                        //直线桩
        JSTAKE = FEATURE_TYPE.JSTAKE,                        //转角桩  
        NOTED_ACROSS_FEATURE = FEATURE_TYPE.YIDIANCE_LU_DENG,   // 标注点
        YIDIANCE_LU_DENG = FEATURE_TYPE.YIDIANCE_FANGD_DENG,   // 一垫层路灯
        YIDIANCE_FANGD_DENG = FEATURE_TYPE.DONKNOW, // 一垫层防眩灯
        ERDIANCE_LU_DENG = FEATURE_TYPE.ERDIANCE_LU_DENG,   // 二垫层路灯
        ERDIANCE_FANG_DENG = FEATURE_TYPE.ERDIANCE_FANG_DENG, // 二垫层防眩灯
        SANDIANCE_FANG = FEATURE_TYPE.SANDIANCE_FANG,  // 三垫层 防眩灯
        AUXILIARY_POINT = FEATURE_TYPE.AUXILIARY_POINT,  // 辅助点
    }
}
