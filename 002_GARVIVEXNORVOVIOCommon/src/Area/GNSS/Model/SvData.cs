/*
 * Collects quality statistics for one satellite. It holds the satellite number, the mean and RMS
 * multipath for L1, L2 and L5, and a count of static-state results. It also counts DELES events
 * and cycle slips relative to the EM threshold, and actual versus possible observations per band.
 * SNR values are kept in a separate list for each band. Every field is public and starts at zero
 * or empty, except prn, which starts at -1.
 */
using System;
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class SvData
    {
        //SvData对象类
        public Int16 prn = -1; //北斗包含卫星号为0的实际存在的数据，以此在排序的时候给其留足空间

        //平均值
        public double meanMp1 = 0;
        public double meanMp2 = 0;
        public double meanMp5 = 0;

        //静止状态下计算结果
        public Int64 mpStaticNum = 0;

        //均方根
        public float mp1Rms = 0;
        public float mp2Rms = 0;
        public float mp5Rms = 0;

        //可能出现DELES的数量
        public int numOfPossEM = 0;
        //完整DELES的数量
        public int numOfCompleteEM = 0; 
        //删除DELES的数量
        public int numOfDeletedEM = 0; 
        //有DELES但是大于周跳阈值不足以构成最短周跳
        public int greaterEMNum = 0;
        //超过EM阈值处发生周跳的数量
        public int numOfSlipsAboveEM = 0; 
        //低于EM阈值处周跳的数量
        public int numOfSlipBelowEM = 0;
        //实际接收的L1观测值
        public int numOfActualL1 = 0;
        //可能实际接收L1观测值
        public int numOfPossL1 = 0;
        //实际接收的L2观测值
        public int numOfActualL2 = 0;
        //可能实际接收的L2观测值
        public int numOfPossL2 = 0; 
        //实际接收的L5观测值
        public int numOfActualL5 = 0;
        //可能实际接收的L5观测值
        public int numOfPossL5 = 0;

        //存储信噪比
        public List<double> snrL1 = new List<double>();
        public List<double> snrL2 = new List<double>();
        public List<double> snrL5 = new List<double>();
    }
}
