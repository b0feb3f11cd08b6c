/*
 * Holds decoding state only as public fields with no methods, so any code using an instance reads
 * and updates these values directly.
 */
using System.Collections;

namespace GNSSBase.Decode
{
    //轉譯 Trimble rt27 rt17 的資料格式

    public class TrimbleFormat
    {
        public int totalPage;
        public int currentPage;
        public int reply;
        public int countOfPage;
        public int countOfFrame;
        public int lengthOfPage;
        public int lengthOfFrame;
        public int pageCount;
        public int checksum;
        public ArrayList headArray = new ArrayList();
        /// <summary>
        /// Always eight elements, so indexes outside 0 to 7 throw.
        /// </summary>
        public int[] queueArray = new int[8];
        /// <summary>
        /// Starts at 1, not the zero default of the other counters.
        /// </summary>
        public int rt27totalpagesblock = 1;
        public int rt27currentpageblock;
        public int rt27replycount;
        /// <summary>
        /// Starts at -1 rather than zero.
        /// </summary>
        public int rt27reply = -1;
    }
}
