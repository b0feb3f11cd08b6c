using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;

namespace BriveLio
{
    ///<summary>
    ///数据质检结果数据
    ///</summary>
    [Serializable]
    public class QCResultData
    {
        /// <summary>
        /// Builds 131 entries (up to Galileo E36 at 94 + 36) so svData can be indexed directly by PRN, with index i holding prn i;
        /// entry 0 exists but is only a placeholder.
        /// </summary>
        public QCResultData()
        {
            // Replaces the three-element default with four flags, the last set to 0.
            systemMark = new Int16[] { 1, 1, 1, 0 };
            this.svData = new List<SvData>(131);
            for (int i = 0; i < 131; i++)
            {
                SvData sv = new SvData();
                sv.prn = (short)i;
                svData.Add(sv);
            }
        }

        /// <summary>
        /// Maps errCode to a resource message; any code not handled below yields an empty string.
        /// </summary>
        public string ErrorMsg
        {
            get
            {
                // -7 is the initial errCode, so a result never updated reports unSolved.
                if (errCode == -7)
                {
                    return BriveLio.Properties.Resources.unSolved;
                }
                else if (errCode == 1)
                {
                    // Code 1 passes only when the SNR check also passed; isSNRPassed starts true,
                    // so SNR counts as passed unless set otherwise.
                    if (isSNRPassed)
                        return BriveLio.Properties.Resources.Eligible;
                    else
                        return BriveLio.Properties.Resources.unEligible;
                }
                else if (errCode == -1)//非法站点
                {
                    return BriveLio.Properties.Resources.unEligible;
                }
                else if (errCode == -2)//坐标
                {
                    return BriveLio.Properties.Resources.AppPosnotcorrect;
                }
                else return "";
            }
        }
        
        public short numOfSvsWithNoNav;
        public GPStime StartQCEpochTime = new GPStime();
        public GPStime CurrentQCEpochTime = new GPStime();

        public int numOfPossObsEpoch; //带有可能观测数据的历元数
        public int numOfCompleteObsEpoch; //完整观测的历元数
        public Int32 numOfPossObsAboveZero; //对于天高角截止角之上（截止角 >= 0）的所有卫星观测数据总数
        public Int32 numOfPossObsAboveEM; //对于天高角截止角之上（截止角 >= EM）的所有卫星观测数据总数
        public Int32 numOfCompleteObsAboveEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据完整度总数
        public Int32 numOfMissedObsAboveEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据丢失度总数
        public Int32 greaterEMNumT;    //测站天空大于截止高度角度总数
        public Int32 numOfDelObsAboveEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据删除度总数
        public float dataUseRatio;     //数据使用率
        public Int32 numOfIodSlipBelowEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据IOD周跳总数
        public Int32 numOfIodSlipAboveEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据IOD周跳总数(弧段前5分钟内)
        public float meanRmsMp1;        //MP1均方根值
        public float meanRmsMp2;		 //MP2均方根值
        public float meanRmsMp5;		 //MP5均方根值
        public Int32 numOfIODOrMpSlipBelowEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据IOD周跳或只有一个MP周跳数总数
        public Int32 numOfIODOrMpSlipAboveEM; //对于截止角之上（截止角 >= EM）的所有卫星观测数据IOD周跳或只有一个MP周跳数总数(弧段前5分钟内)
        public double oSlipsRatio;		 //优秀的总周跳数比率

        public List<SvData> svData = new List<SvData>();

        /// <summary>
        /// Starts at -7 so ErrorMsg reads as unsolved until the check sets a result code.
        /// </summary>
        public Int16 errCode = -7;//错误码
        public Boolean isSNRPassed = true;
        public Int16[] systemMark = new Int16[3];
        public SnrInfo snr = new SnrInfo();
    }
}
