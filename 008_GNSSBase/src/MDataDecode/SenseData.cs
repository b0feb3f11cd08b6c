namespace GNSSBase.MDataDecode
{
    public struct SenseData
    {
        public string dataType  ;//数据内容：Ch1 UTC Day Min Sec Msec
        public string   senseID ;// 传感器ID
        public string msgId     ; //信息ID
        public double  data     ;//数据内容
    }
}
