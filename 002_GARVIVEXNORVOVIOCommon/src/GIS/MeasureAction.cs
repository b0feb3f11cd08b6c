namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 量测类型
    /// </summary>
    public enum MeasureAction
    {
        None,           // 取消量测
        PtsTracking,    // 量测距离
        AreaTracking,   // 量测面积
        AngleTracking,  // 量测角度
        PtLineTracking  // 量测点线垂距
    }
}
