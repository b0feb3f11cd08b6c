namespace GNSSBase.BaseCls
{
    /// <summary>
    /// 系统序号 (int 常量), 与 Constant.gpssysm..qzssysm 相同
    /// </summary>
    public static class SSys
    {
        public const int GPS = 0, GLO = 1, CMP = 2, GAL = 3, SBS = 4, QZS = 5;
    }

    /// <summary>
    /// 系统序号 (枚举), 与 Constant.gpssysm..qzssysm 相同
    /// </summary>
    public enum NaviSys
    {
        GPS = 0, GLO, CMP, GAL, SBS, QZS
    }
}
