/*
 * Carries one position fix as a coordinate string with its timestamp, machine number and terminal
 * identifier, all set through the constructor and still writable afterwards.
 */
using System;

namespace AgriProject.Logic
{
    //坐标序列
    public class CoordQueueDTO
    {
        /// <summary>
        /// 坐标
        /// </summary>
        public string coord { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime time { get; set; }
        /// <summary>
        /// 机器ID
        /// </summary>
        public int mid { get; set; }
        /// <summary>
        /// 终端ID
        /// </summary>
        public string termid { get; set; }
        /// <summary>
        /// id
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CoordQueueDTO(string coord, DateTime time, int mid,string termid,int id)
        {
            // Arguments map by position: coordinate, time, machine number, terminal identifier,
            // then id, so swapping the two int arguments still compiles.
            this.coord = coord;
            this.time = time;
            this.mid = mid;
            this.termid = termid;
            this.id = id;
        }
    }
}
