namespace AgriProject.Logic
{
    /// <summary>
    /// 局域地理信息统计类
    /// </summary>
    public class OrgInfoDTO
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
        /// 栏目编号
        /// </summary>
        public string fullid { get; set; }
        /// <summary>
        /// 栏目名
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 中心点坐标X
        /// </summary>
        public string centerX { get; set; }
        /// <summary>
        /// 中心点坐标Y
        /// </summary>
        public string centerY { get; set; }
        /// <summary>
        /// 边界点
        /// </summary>
        public string boundary { get; set; }
        /// <summary>
        /// 边界点展示
        /// </summary>
        public string boundaryview { get; set; }
        /// <summary>
        /// 公司数量
        /// </summary>
        public int coopcount { get; set; }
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
        /// <summary>
        /// 任务面积
        /// </summary>
        public decimal taskarea { get; set; }
        /// <summary>
        /// 作业面积
        /// </summary>
        public decimal workarea { get; set; }
    }
}
