/*
 * Records when one period of lost signal lock starts and ends in two public GPStime fields. Clone
 * returns a new ObsPhase whose epochs are new GPStime objects constructed from the originals
 * rather than shared references.
 */
using System;
using GNSSBase.BaseCls;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    /// <summary>
    /// 失锁起止时间
    /// </summary>
    [Serializable]
    public class ObsPhase
    {
        /// <summary>
        /// 起始时刻
        /// </summary>
        public GPStime epoch0;
        /// <summary>
        /// 结束时刻
        /// </summary>
        public GPStime epoch1;
        /// <summary>
        /// 克隆方法
        /// </summary>
        /// <returns></returns>
        public ObsPhase Clone()
        {
            ObsPhase obs = new ObsPhase();
            obs.epoch0 = new GPStime(epoch0);
            obs.epoch1 = new GPStime(epoch1);
            return obs;
        }
    }
}
