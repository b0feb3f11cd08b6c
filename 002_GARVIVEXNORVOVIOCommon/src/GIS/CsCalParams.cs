namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 水平校正参数
    /// </summary>
    public class HAdjustParams
    {
        //东坐标平移
        public double dRx = 0.0;
        //北坐标平移
        public double dRy = 0.0;
        //带间东坐标平移
        public double dTx = 0.0;
        //带间北坐标平移
        public double dTy = 0.0;
        //angle方位角旋转
        public double dRa = 0.0;
        //ppmK，距离比例差
        public double dK = 0.0;
    }

    /// <summary>
    /// 垂直校正参数
    /// </summary>
    public class VAdjustParams
    {
        //面板倾斜改正:面板XY平移改正（X方向，E或者西坐标方向）
        public double dX = 0.0;

        //面板倾斜改正:面板XY平移改正（Y方向，N或者北坐标方向）
        public double dY = 0.0;

        //面板倾斜改正:面板X分量斜率改正(X 坐标方向)
        public double dXSlope = 0.0;

        //面板倾斜改正:面板Y分量斜率改正(Y 坐标方向)
        public double dYSlope = 0.0;

        //高差改正:面板椭球面的高程改正
        public double dH = 0.0;
    }
}
