namespace BriveLio
{
    /// <summary>
    /// 天空图统计
    /// 在质检界面,统计卫星的多径与信噪比,然后绘制SkyPlotDialog窗体
    /// </summary>
    public enum SkyPlotFor
    {
        /// <summary>
        /// Values count up from zero, so SKY_FOR_MP is 1; persisted or compared integers depend on
        /// this order.
        /// </summary>
        SKY_FOR_SNR=0,  //统计各个卫星的SNR
        SKY_FOR_MP      //统计各个卫星的MP
    };

    /// <summary>
    /// 表名类型
    /// 用于写入Sql语句时,指定需要生成的表名格式
    /// 目前可能写入的表名有三种格式
    /// QCResult+数据质检人员姓名+质检日期 -->QCRESULT_AUTOCHECK_TABLE
    /// QCResult+数据质检人员姓名 -->QCRESULT_TABLE
    /// HistoryAutoCheck+质检软件版本号+RINEX版本+-->AUTOCHECK_TABLE
    /// </summary>
    public enum SqlTableType
    {
        /// <summary>
        /// Explicit zero start makes QCRESULT_TABLE 1 and AUTOCHECK_TABLE 2; inserting members
        /// shifts them.
        /// </summary>
        QCRESULT_AUTOCHECK_TABLE=0,
        QCRESULT_TABLE,
        AUTOCHECK_TABLE 
    
    };
}
