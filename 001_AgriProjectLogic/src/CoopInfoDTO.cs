namespace AgriProject.Logic
{
    /// <summary>
    /// 合作社地图统计类
    /// </summary>
    public class CoopInfoDTO
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 父级编号
        /// </summary>
        public int parentid { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 中心点坐标X
        /// </summary>
        public string centerX { get; set; }
        /// <summary>
        /// 中心点坐标Y
        /// </summary>
        public string centerY { get; set; }
        /// <summary>
        /// 机器总数
        /// </summary>
        public int allcount { get; set; }
        /// <summary>
        /// 机器在线数
        /// </summary>
        public int onlinecount { get; set; }
        /// <summary>
        /// 机器离线数
        /// </summary>
        public int offlinecount { get; set; }
    }
}
