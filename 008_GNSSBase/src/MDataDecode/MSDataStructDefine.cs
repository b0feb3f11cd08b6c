namespace GNSSBase.MDataDecode
{
    public struct MDataStruct
    {
        public ushort   gpsWeek       ;
        public uint     gpsSecond     ;
        public string   msgId         ; //信息 ID ---$MET
        public string   mDataString   ; //以waypoint 定义的传感器数据
    }

    public enum  MSenseType
    { 
        WUSH,
        ZZ11A
    }


    public struct BaseTypeMData
    {
        public ushort gpsWeek;
        public uint   gpsSecond;
        public string msgId  ;       //信息 ID ---$MET
        public string PRID   ;//气压传感器 ID;          
        public string TDID   ;//温度传感器 ID;         
        public string HRID   ;//湿度传感器 ID;          
        public double PR     ;//大气压力,以 Pa 为单位 
        public double TD     ;//气温，以 Hz 为单位    
        public double HR     ;//相对湿度，百分比       
        public double ZW     ;//天顶总对流层潮湿延迟     
        public double ZD     ;//天顶对流层干静力学延迟， 
        public double ZT     ;//天顶对流层总延迟        
        public double WD     ;//风向                 
        public double WS     ;//风速                 
        public double RI     ;//降雨强度               
        public double HI     ;//极端冰雹强度           

    }

}
