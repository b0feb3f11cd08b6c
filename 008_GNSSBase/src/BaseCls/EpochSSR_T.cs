using System;

namespace GNSSBase.BaseCls
{
    /// <summary>
    /// 一颗卫星的SSR改正 (0 轨道, 1 钟差, 2 高频钟差, 3 URA, 4 码偏差, 5 相位偏差)
    /// </summary>
    public class SSR_T
    {
        public GPStime[] t0 = new GPStime[6];   /* 参考时刻, null 未设置 */
        public double[] udi = new double[6];     /* 更新间隔 s */
        public int[] iod = new int[6];           /* SSR IOD */
        public int iode;                         /* 星历 IODE */
        public int ura;                          /* URA 指标 */
        public int refd;                         /* 参考基准 0 ITRF, 1 区域 */
        public double[] deph = new double[3];    /* 轨道改正 径向/切向/法向 m */
        public double[] ddeph = new double[3];   /* 轨道改正速率 m/s */
        public double[] dclk = new double[3];    /* 钟差改正多项式 m, m/s, m/s^2 */
        public double hrclk;                     /* 高频钟差 m */
        public double[] cbias = new double[58];  /* 码偏差 m, 按观测码编号 */
        public int update;                       /* 1 已更新 */
    }

    /// <summary>
    /// 一个历元所有卫星的SSR改正, 按卫星号(Constant.Sat2No)存放
    /// </summary>
    public class EpochSSR_T
    {
        public SSR_T[] SSR_Datas;

        public EpochSSR_T()
        {
            SSR_Datas = new SSR_T[Constant.GNSSTotalNumber];
            for (int i = 0; i < SSR_Datas.Length; i++)
                SSR_Datas[i] = new SSR_T();
        }
    }
}
