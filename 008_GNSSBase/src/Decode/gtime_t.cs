namespace GNSSBase.Decode
{
    /// <summary>
    /// 时间结构体。秒
    /// </summary>
    public struct gtime_t
    {
        public long time; /* time (s) expressed by standard time_t */
        public double sec; /* fraction of second under 1 s */
    }
}
