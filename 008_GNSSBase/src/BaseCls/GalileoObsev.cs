/*
 * Holds one Galileo satellite's observations, stored per frequency slot, and orders them by prn so
 * that sorting a list of these puts the satellites in number order.
 */
using System;

namespace GNSSBase.BaseCls
{
    /// <summary>
    /// 一颗Galileo卫星的观测值, 下标为频点: 0 E1, 1 E5a, 2 E5b, 3 E5(a+b), 4 E6
    /// </summary>
    [Serializable]
    public class GalileoObsev : IComparable
    {
        public int prn;
        public double[] L;      /* 载波相位 周 */
        public double[] P;      /* 伪距 m */
        public double[] S;      /* 信噪比 */
        public double[] D;      /* 多普勒 Hz */
        public int[] code;      /* RTKLIB 观测码 */
        public int[] LLI;       /* 失锁标记 */

        public GalileoObsev()
        {
            // Every array gets Constant.NFREQ_GAL slots. A frequency index is valid only below
            // that count.
            L = new double[Constant.NFREQ_GAL];
            P = new double[Constant.NFREQ_GAL];
            S = new double[Constant.NFREQ_GAL];
            D = new double[Constant.NFREQ_GAL];
            code = new int[Constant.NFREQ_GAL];
            LLI = new int[Constant.NFREQ_GAL];
        }

        public int CompareTo(object obj)//IComparable
        {
            // Comparing with anything other than a GalileoObsev throws NotImplementedException,
            // and so does comparing with null, since the is test fails for null.
            if (obj is GalileoObsev)
            {
                return this.prn.CompareTo((obj as GalileoObsev).prn);
            }
            else
                throw new System.NotImplementedException();
        }
    }
}
