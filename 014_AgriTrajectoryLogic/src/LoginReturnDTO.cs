/*
 * Plain data holder pairing a DateTime with a terminal id string.
 */
using System;

namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 终端登录的应答: 服务器时间与终端id
    /// </summary>
    public class LoginReturnDTO
    {
        public DateTime time { get; set; }

        public string terminalid { get; set; }
    }
}
