using System.Runtime.InteropServices;

namespace BriveLio
{
    #region DEV_BROADCAST_HDR
    /// <summary>
    /// 结构体，广播消息头
    /// </summary>
    internal struct DEV_BROADCAST_HDR
    {
        /// <summary>
        /// Fields follow the layout of the Windows device-broadcast header, so their order must not
        /// change.
        /// </summary>
        public uint dbch_size;
        public uint dbch_devicetype;
        public uint dbch_reserved;
    } 
    #endregion

    #region DEV_BROADCAST_PORT_Fixed
    /// <summary>
    /// 结构体，端口信息
    /// </summary>
    internal struct DEV_BROADCAST_PORT_Fixed
    {
        public uint dbcp_size;
        public uint dbcp_devicetype;
        public uint dbcp_reserved;
    } 
    #endregion

    #region COPYDATASTRUCT
    public struct COPYDATASTRUCT
    {
        public System.IntPtr dwData;    // Any value the sender chooses.  
        public int cbData;    // The count of bytes in the message.  
        /// <summary>
        /// lpData is marshalled as a UTF-16 string; cbData should match its byte length, including
        /// the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpData;   // The address of the message.  
    } 
    #endregion
}
