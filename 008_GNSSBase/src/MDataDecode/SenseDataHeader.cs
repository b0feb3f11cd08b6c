namespace GNSSBase.MDataDecode
{
    //灌入并记录的数据
    public struct SenseDataHeader
    {
        public string   obsType  ;//采集类型 传感器/大气压力/对流层/气象站/水位站等
        public string   vender   ;//厂家
        public string   senseType;//传感器型号
        public double   accuracy ;//传感器精度
        public double   X        ;//测点X坐标
        public double   Y        ;//测点Y坐标
        public double   Z        ;//测点Z坐标
        public double   H        ;//测点高度
    }

}
