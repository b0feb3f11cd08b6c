/*
 * Holds parsed RTCM header fields as ulong, with the Z-count stored as a float.
 */
namespace GNSSBase.Decode
{
    public struct RTCM_HEADER
    {
        public ulong iType;
        public ulong iStationID;
        public float fZCount;
        public ulong iSequence;
        public ulong iMsgLength;
        public ulong iHealth;
    }

}
