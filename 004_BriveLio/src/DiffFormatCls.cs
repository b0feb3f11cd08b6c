/*
 * Fixed table of seven format name strings, kept in a set order and read by array index.
 */
using BriveLio;

namespace BriveLio
{
    public class DiffFormatCls
    {
        public static string[] dffformatlist = {"CMR", "CMR+", "RTCM2", "RTCM3", "RTCA", "sCMRx",  "RTCM3.2" };
    }
}
