/*
 * Groups one epoch's BeiDou observations as an epoch time, an array of CmpObsev records and a
 * satellite count, and serializes them as those three named values.
 */
namespace GNSSBase.BaseCls
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class CmpOneObserv : ISerializable
    {


        #region 数据定义
        /// <summary>
        /// 历元时间
        /// </summary>
        public GPStime Gpstime;

        /// <summary>
        /// obsnum is stored apart from this array's Length and nothing here keeps the two equal, so
        /// code that fills the array must also set obsnum.
        /// </summary>
        public CmpObsev[] CmpObsevN;

        /// <summary>
        /// 卫星个数
        /// </summary>
        public int obsnum;

        #endregion

        #region  构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CmpOneObserv()
        {
            Gpstime = new GPStime();
            // An empty array rather than null lets callers read Length or loop without a null
            // check.
            CmpObsevN = new CmpObsev[0];
            obsnum = 0;
        }

        /// <summary>
        /// 序列化时，用到构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public CmpOneObserv(SerializationInfo info, StreamingContext context)
        {
            this.Gpstime = (GPStime)info.GetValue("Gpstime", typeof(GPStime));
            this.CmpObsevN = (CmpObsev[])info.GetValue("CmpObsevN", typeof(CmpObsev[]));
            this.obsnum = info.GetInt32("obsnum");
        }

        #endregion

        #region ISerializable 成员

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Gpstime", Gpstime);
            info.AddValue("CmpObsevN", CmpObsevN);
            info.AddValue("obsnum", obsnum);
        }

        #endregion
    }
}
