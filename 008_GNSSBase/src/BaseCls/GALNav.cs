using System;

namespace GNSSBase.BaseCls
{
    /// <summary>
    /// Galileo广播星历 (字段与NavData一致, TGD为BGD E1/E5a 与 E1/E5b)
    /// </summary>
    [Serializable]
    public class GALNav
    {
        public GPStime referenceTime;   /*参考时刻 GPST*/
        public double lToc;             /* 时钟数据集时刻（s） */
        public long lWeek;
        public ulong ulPRN;

        public double dAf0;      /* 卫星钟差（s）*/
        public double dAf1;      /* 卫星钟速(s/s)*/
        public double dAf2;      /* 卫星钟漂(s/s^2)*/

        public int iIODE;
        public double dCrs;            /* （m）*/
        public double dDlta_N;         /* （rad /s）*/
        public double dM0;             /* （rad）*/
        public double dCuc;            /* （rad）*/
        public double dE;              /* 偏心率*/
        public double dCus;            /* （rad）*/
        public double dSqr_A;          /* （m^1/2）*/
        public double lToe;            /* 星历数据集时刻（s）*/
        public double dCic;            /* （rad）*/
        public double dOmega;          /*（rad）*/
        public double dCis;            /* （rad）*/
        public double dI;              /* 轨道倾角（rad）*/
        public double dCrc;            /*（m）*/
        public double dW;              /* （rad）*/
        public double dOmegaDot;       /*升交点赤经变化率（rad/s）*/
        public double dIdot;           /* 轨道倾角变化率（rad/s）*/

        public int iL2;
        public ulong ulRefWeek;
        public int iL2p;

        public double dSatPrec;        /* SISA（m）*/
        public int iSatHealth;
        /// <summary>
        /// BGD E1/E5a, BGD E1/E5b (s)
        /// </summary>
        public double[] dTGD = new double[2];
        public double dIODC;
        /// <summary>
        /// 电文发射时刻 GPST s
        /// </summary>
        public double tom;
        /// <summary>
        /// 数据来源 (RINEX: 0x102/0x201/0x204/0x205, F/NAV 或 I/NAV)
        /// </summary>
        public int dataSource;
        public int NavType;

        public GALNav()
        {
        }
    }
}
