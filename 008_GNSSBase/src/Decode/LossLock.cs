namespace GNSSBase.Decode
{
    /// <summary>
    /// 失锁标记 (RINEX LLI 位)
    /// </summary>
    public enum LOSS_LOCK
    {
        LOSS_LOCK_NO = 0,
        LOSS_LOCK = 1,
        HALF_CYCLE = 2
    }

    /// <summary>
    /// 观测值数组中的频点下标
    /// </summary>
    public static class channelindex
    {
        public const int idx0 = 0, idx1 = 1, idx2 = 2, idx3 = 3, idx4 = 4, idx5 = 5;
    }
}
