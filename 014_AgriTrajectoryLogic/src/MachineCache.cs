namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 农机的轨迹库与 socket 服务器缓存(CacheHelper.MachineCache, 键 "Machine_" + 终端id)
    /// </summary>
    public class MachineCache
    {
        /// <summary>
        /// 农机id
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 轨迹库 T_MachineDBServer.id
        /// </summary>
        public int dbservid { get; set; }

        /// <summary>
        /// 轨迹库连接字符串
        /// </summary>
        public string msrvctnstring { get; set; }

        /// <summary>
        /// socket 服务器 T_TrajectoryServer.id
        /// </summary>
        public int socketservid { get; set; }

        public string socketip { get; set; }

        public int? socketport { get; set; }
    }
}
