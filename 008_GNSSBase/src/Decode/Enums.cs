/*
 * Declares the log severity, observation kind and internal message-type enumerations.
 */
namespace GNSSBase.Decode
{
    /// <summary>
    ///日志级别，目前定义为3级即可
    /// </summary>
    public enum LOG_LEVEL
    {
        /// <summary>
        /// INFO starts at 1, so WARNING is 2 and ERROR is 3. A default value of 0 matches no
        /// member.
        /// </summary>
        INFO = 1,
        WARNING,
        ERROR
    }

    /// <summary>
    /// 观测值类型
    /// </summary>
    public enum MiscellType
    {
        PSEU = 0,//伪距
        PHASE,   //相位
        DOPPLER, //多普勒
        SNR      //信噪比
    }

    internal enum TOPConMsgType
    {
        GE = 0,
        NE,
        SI,
        NN,
        RD,
        RT,
        ET,
        GT,
        NT,
        TO,
        GO,
        RC,
        R2,
        PC,
        P2,
        P2R,
        CP,
        P2P,
        R1,
        P1R,
        EC,
        CE,
        E2,
        P2E
    }

}
