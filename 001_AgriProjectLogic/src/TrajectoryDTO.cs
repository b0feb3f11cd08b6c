/*
 * Holds one recorded track point for a machine and terminal, with position strings, speeds, depth,
 * tool and work flags, and has no behaviour, so callers fill each property directly.
 */
using System;

namespace AgriProject.Logic
{
    //轨迹数据传输类
    public class TrajectoryDTO
    {
        public int? id { get; set; }

        public int? machineid { get; set; }

        public string terminalid { get; set; }

        public int? workid { get; set; }

        /// <summary>
        /// Unlike the nullable fields, crttime, height and deepth always hold a value, so an unset
        /// point reads as DateTime.MinValue and zero rather than as missing.
        /// </summary>
        public DateTime crttime { get; set; }

        public string curpoint { get; set; }

        public string bdpoint { get; set; }

        public decimal height { get; set; }

        public string direction { get; set; }

        public decimal? speed { get; set; }

        public decimal? rspeed { get; set; }

        public decimal? rspeedext { get; set; }

        public string simulation { get; set; }

        public string switchsize { get; set; }

        public decimal deepth { get; set; }

        public string ablineid { get; set; }

        public short? ctlway { get; set; }

        public string tool { get; set; }

        public string rfid { get; set; }

        public short? workflag { get; set; }

        public short? state { get; set; }
    }
}
