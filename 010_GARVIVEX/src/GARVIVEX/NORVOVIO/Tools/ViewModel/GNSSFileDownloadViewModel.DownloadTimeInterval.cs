/*
 * The rest of GnssFileDownloadViewModel: putting the chosen dates in order when the fixed date
 * range mode is picked, so that the day list runs from the earlier to the later day.
 */
using System;

namespace GARVIVEX.NORVOVIO.Tools.ViewModel
{
    public partial class GnssFileDownloadViewModel
    {
        /// <summary>
        /// 获取下载时间范围（按日，起始不晚于结束）
        /// </summary>
        private void GetDownloadTimeInterval()
        {
            DateTime begin = _beginDate.Date;
            DateTime end = _endDate.Date;
            _beginDate = begin <= end ? begin : end;
            _endDate = begin <= end ? end : begin;
            OnPropertyChanged("BeginDate");
            OnPropertyChanged("EndDate");
        }
    }
}
