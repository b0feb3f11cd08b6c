/*
 * Holds a fixed 213-slot observation buffer (a GPStime stamp, MGNSSObsev entries and two double
 * arrays) plus a 213 by 6 grid of prev and rollovers values. ResetObs clears the slots and time,
 * and Init also zeros the grid.
 */
using GNSSBase.BaseCls;

namespace GNSSBase.Decode
{  
    public class ObsType
    {
        /// <summary>
        /// Codes run consecutively: typeNone is 0 and each typeK equals K plus one.
        /// </summary>
        public const int typeNone = 0;
        public const int type0 = 1;
        public const int type1 = 2;
        public const int type2 = 3;
        public const int type3 = 4;
        public const int type4 = 5;
        public const int type5 = 6;
        public const int type6 = 7;
        public const int type7 = 8;
        public const int type8 = 9;
    }

    public class ObsBuf
    {
        public int n;
        public GPStime gt = new GPStime();
        public MGNSSObsev[] mgnssobs = new MGNSSObsev[213];
        public double[] prCA = new double[213];
        public double[] dpCA = new double[213];

        public uint[,] prev = new uint[213, 6];             /* 前一个码伪距 */
        public long[,] rollovers = new long[213, 6];        /* 计数器值溢出预计检测数 */

        public ObsBuf()
        {
            for (int i = 0; i < 213; i++)
            {
                // Every slot gets an instance here, so ResetObs can call Reset on each one without
                // a null check.
                mgnssobs[i] = new MGNSSObsev();
            }
        }


        public void Init()
        {
            ResetObs();
            for (int i = 0; i < 213; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    prev[i, j] = 0;
                    rollovers[i, j] = 0;
                }
            }
        }

        /// <summary>
        /// Leaves prev and rollovers untouched, so their contents carry across calls; only Init
        /// clears them.
        /// </summary>
        public void ResetObs()
        {
            n = 0;
            gt.Clear();
            for (int i = 0; i < 213; i++)
            {
                prCA[i] = dpCA[i] = 0;
                mgnssobs[i].Reset();
            }
        }
    }
}
