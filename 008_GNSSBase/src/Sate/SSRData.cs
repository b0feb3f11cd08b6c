/*
 * Keeps one process-wide EpochSSR_T holding the newest correction data per entry, and both
 * PutinSSR and GetEphData work on it only while holding the static lock ssrroot. PutinSSR merges
 * an incoming epoch one field group at a time. GetEphData copies the stored values into a new
 * EpochSSR_T under the same lock, so a reader doesn't see a half-applied merge.
 */
using GNSSBase.BaseCls;

namespace GNSSBase.Sate
{
    public class SSRData
    {
        static object ssrroot = new object();
        static EpochSSR_T ssrs = new EpochSSR_T();

        /// <summary>
        /// 将实时获得的SSR数据存入SSRData类中
        /// </summary>
        /// <param name="ssr"></param>
        public static void PutinSSR(EpochSSR_T ssr)
        {
            lock (ssrroot)
            {
                // Entries are matched by index, so the incoming SSR_Datas must not be longer than
                // the stored one. Only entries flagged update == 1 are merged, and here the stored
                // flag is set but never cleared.
                for (int i = 0; i < ssr.SSR_Datas.Length; i++)
                {
                   
                    if (ssr.SSR_Datas[i].update == 1)
                    { 
                        ssrs.SSR_Datas[i].update = 1;

                        // Each group (index 0 with iode, deph and ddeph; index 1 with dclk; index
                        // 4 with cbias) is replaced only when nothing is stored for it yet or the
                        // incoming t0 compares later. An older or repeated epoch therefore leaves
                        // that group unchanged while the others may still update.
                        if (ssrs.SSR_Datas[i].t0[0] == null ||
                            ssr.SSR_Datas[i].t0[0] > ssrs.SSR_Datas[i].t0[0])
                        {
                            ssrs.SSR_Datas[i].t0[0] = ssr.SSR_Datas[i].t0[0];
                            ssrs.SSR_Datas[i].udi[0] = ssr.SSR_Datas[i].udi[0];
                            ssrs.SSR_Datas[i].iod[0] = ssr.SSR_Datas[i].iod[0];
                            ssrs.SSR_Datas[i].iode = ssr.SSR_Datas[i].iode;
                            for (int k = 0; k < 3; k++)
                            {
                                ssrs.SSR_Datas[i].deph[k] = ssr.SSR_Datas[i].deph[k];
                                ssrs.SSR_Datas[i].ddeph[k] = ssr.SSR_Datas[i].ddeph[k];
                            }
                        }
                        if (ssrs.SSR_Datas[i].t0[1] == null ||
                            ssr.SSR_Datas[i].t0[1] > ssrs.SSR_Datas[i].t0[1])
                        {
                            ssrs.SSR_Datas[i].t0[1] = ssr.SSR_Datas[i].t0[1];
                            ssrs.SSR_Datas[i].udi[1] = ssr.SSR_Datas[i].udi[1];
                            ssrs.SSR_Datas[i].iod[1] = ssr.SSR_Datas[i].iod[1];
                            for (int k = 0; k < 3; k++)
                            {
                                ssrs.SSR_Datas[i].dclk[k] = ssr.SSR_Datas[i].dclk[k];
                            }
                        }
                        if (ssrs.SSR_Datas[i].t0[4] == null ||
                            ssr.SSR_Datas[i].t0[4] > ssrs.SSR_Datas[i].t0[4])
                        {
                            ssrs.SSR_Datas[i].t0[4] = ssr.SSR_Datas[i].t0[4];
                            ssrs.SSR_Datas[i].udi[4] = ssr.SSR_Datas[i].udi[4];
                            ssrs.SSR_Datas[i].iod[4] = ssr.SSR_Datas[i].iod[4];
                            // Copies 58 cbias entries, so both arrays must hold at least that
                            // many.
                            for (int k = 0; k < 58; k++)
                            {
                                ssrs.SSR_Datas[i].cbias[k] = ssr.SSR_Datas[i].cbias[k];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得星历数据
        /// </summary>
        /// <returns></returns>
        public static EpochSSR_T GetEphData()
        {
            // Fills the new instance while holding the lock. It covers the same t0, udi and iod
            // indexes (0, 1 and 4) and fields as PutinSSR, plus the update flag.
            EpochSSR_T ssr = new EpochSSR_T();

            lock (ssrroot)
            {
            for (int i = 0; i < ssrs.SSR_Datas.Length; i ++)
            {
                ssr.SSR_Datas[i].t0[0] = ssrs.SSR_Datas[i].t0[0];
                ssr.SSR_Datas[i].udi[0] = ssrs.SSR_Datas[i].udi[0];
                ssr.SSR_Datas[i].iod[0] = ssrs.SSR_Datas[i].iod[0];
                ssr.SSR_Datas[i].iode = ssrs.SSR_Datas[i].iode;
                for (int k = 0;k < 3;k ++)
                {
                    ssr.SSR_Datas[i].deph[k] = ssrs.SSR_Datas[i].deph[k];
                    ssr.SSR_Datas[i].ddeph[k] = ssrs.SSR_Datas[i].ddeph[k];
                }
                ssr.SSR_Datas[i].t0[1] = ssrs.SSR_Datas[i].t0[1];
                ssr.SSR_Datas[i].udi[1] = ssrs.SSR_Datas[i].udi[1];
                ssr.SSR_Datas[i].iod[1] = ssrs.SSR_Datas[i].iod[1];
                for (int k = 0;k < 3;k ++)
                {
                    ssr.SSR_Datas[i].dclk[k] = ssrs.SSR_Datas[i].dclk[k];
                }
                ssr.SSR_Datas[i].t0[4] = ssrs.SSR_Datas[i].t0[4];
                ssr.SSR_Datas[i].udi[4] = ssrs.SSR_Datas[i].udi[4];
                ssr.SSR_Datas[i].iod[4] = ssrs.SSR_Datas[i].iod[4];
                for (int k = 0;k < 58;k ++)
                {
                    ssr.SSR_Datas[i].cbias[k] = ssrs.SSR_Datas[i].cbias[k];
                }
                ssr.SSR_Datas[i].update = ssrs.SSR_Datas[i].update;
            }
            }

            return ssr;
        }
        public static void ClearEphData()
        {

        }
    }
}
