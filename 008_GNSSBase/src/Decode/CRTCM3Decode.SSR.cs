/*
 * Decodes RTCM3 SSR correction messages for GPS and GLONASS from a raw frame into per-satellite
 * entries of EpochSSR_T. Each of the six decoders first calls decode_ssr_head, which leaves the
 * bit cursor i at the first satellite. It then checks the expected size against the frame's stated
 * length with ssr_length_ok. Finally it walks the satellites, reading decode_ssr_sat and then the
 * message's own fields in strict bit order. Every field of a satellite is read before its
 * satellite number is range-checked, so an unknown satellite is skipped without losing bit
 * alignment.
 */
using GNSSBase.BaseCls;
using System;

namespace GNSSBase.Decode
{
    /// <summary>
    /// RTCM3 SSR 电文（GPS 1057-1062，GLONASS 1063-1068）。
    /// sys 为 1 (GPS) 或 4 (GLONASS)；改正数按 Constant.Sat2No 卫星号存入 EpochSSR_T；
    /// t0/udi/iod 下标：0 轨道，1 钟差，2 高频钟差，3 URA，4 码偏差。
    /// 返回 10 表示一个SSR历元结束（多电文标志为0），0 表示后面还有电文，-1 表示电文错误。
    /// </summary>
    public partial class CRTCM3Decode
    {
        /* SSR 更新间隔 (s) */
        private static readonly double[] ssrudint = { 1, 2, 5, 10, 15, 30, 60, 120, 240, 300, 600, 900, 1800, 3600, 7200, 10800 };

        /* SSR 码偏差的信号标识 -> 观测码 */
        private static readonly short[] ssrcodes_gps = {
            RTKLIB_TOOLS.CODE_L1C, RTKLIB_TOOLS.CODE_L1P, RTKLIB_TOOLS.CODE_L1W, RTKLIB_TOOLS.CODE_L1Y, RTKLIB_TOOLS.CODE_L1M,
            RTKLIB_TOOLS.CODE_L2C, RTKLIB_TOOLS.CODE_L2D, RTKLIB_TOOLS.CODE_L2S, RTKLIB_TOOLS.CODE_L2L, RTKLIB_TOOLS.CODE_L2X,
            RTKLIB_TOOLS.CODE_L2P, RTKLIB_TOOLS.CODE_L2W, RTKLIB_TOOLS.CODE_L2Y, RTKLIB_TOOLS.CODE_L2M,
            RTKLIB_TOOLS.CODE_L5I, RTKLIB_TOOLS.CODE_L5Q, RTKLIB_TOOLS.CODE_L5X };
        /// <summary>
        /// GLONASS has only four signal identifiers, so in decode_ssr3 any mode of 4 or more is
        /// read but ignored.
        /// </summary>
        private static readonly short[] ssrcodes_glo = {
            RTKLIB_TOOLS.CODE_L1C, RTKLIB_TOOLS.CODE_L1P, RTKLIB_TOOLS.CODE_L2C, RTKLIB_TOOLS.CODE_L2P };

        /// <summary>
        /// 解SSR电文头，返回卫星数；i 移到第一颗卫星
        /// </summary>
        private static int decode_ssr_head(byte[] data, int sys, bool hasDatum, ref int i, out GPStime t0, out double udint, out int sync, out int iod, out int refd)
        {
            // Skips the 24-bit frame header (preamble, reserved bits and the 10-bit length) and
            // the 12-bit message number, so the header fields start at bit 36.
            i = 24 + 12;
            if (sys == 4)
            {
                // GLONASS epochs are a 17-bit time of day, not a time of week, so a week time is
                // rebuilt from GPSWeek and dow and then adjusted with tod by adjday_glot; Math.Max
                // keeps a negative dow at day 0.
                double tod = GetBitUInt64(data, i, 17); i += 17;
                t0 = new GPStime(GPSWeek, Math.Max(dow, 0) * 86400.0 + tod);
                RTKLIB_TOOLS.adjday_glot(ref t0, tod);
            }
            else
            {
                // GPS epochs carry a 20-bit time of week in seconds, used directly with GPSWeek.
                double tow = GetBitUInt64(data, i, 20); i += 20;
                t0 = new GPStime(GPSWeek, tow);
            }
            // A 4-bit index can only be 0..15, which matches the 16 entries of ssrudint; index 5
            // gives 30 s.
            udint = ssrudint[GetBitUInt64(data, i, 4)]; i += 4;
            // Multiple-message flag: 1 means more messages of this epoch follow, which every
            // decoder turns into return 0.
            sync = (int)GetBitUInt64(data, i, 1); i += 1;
            refd = 0;
            // Only decode_ssr1 and decode_ssr4 pass true, so only orbit-carrying messages read the
            // 1-bit datum field; reading it for the others would shift every later field by one
            // bit.
            if (hasDatum)
            {
                refd = (int)GetBitUInt64(data, i, 1); i += 1;
            }
            iod = (int)GetBitUInt64(data, i, 4); i += 4;
            i += 16 + 4; /* 服务商ID, 解ID */
            // A 6-bit count allows 0..63 satellites; with 0 the decoders write nothing and only
            // the return code matters.
            int nsat = (int)GetBitUInt64(data, i, 6); i += 6;
            return nsat;
        }

        /// <summary>
        /// 读卫星号，返回 SSR_Datas 的下标（无效时 0）
        /// </summary>
        private static int decode_ssr_sat(byte[] data, int sys, ref int i)
        {
            // The satellite ID is 5 bits for GLONASS and 6 for GPS, which is why every
            // per-satellite bit count below differs by one between the two systems.
            int np = (sys == 4) ? 5 : 6;
            int prn = (int)GetBitUInt64(data, i, np); i += np;
            return Constant.Sat2No(sys == 4 ? Constant.glosysm : Constant.gpssysm, prn);
        }

        private static bool ssr_length_ok(byte[] data, int i)
        {
            // Bits 14..23 hold the payload length in bytes, and the payload starts after the
            // 24-bit header; for a 100-byte payload a cursor may end at bit 824 at most.
            int msglen = (int)GetBitUInt64(data, 14, 10);
            return i <= 24 + msglen * 8;
        }

        /* 轨道改正 1057/1063 */
        private static int decode_ssr1(byte[] data, int sys, ref EpochSSR_T ssr)
        {
            GPStime t0; double udint; int sync, iod, refd;
            int i = 0;
            int nsat = decode_ssr_head(data, sys, true, ref i, out t0, out udint, out sync, out iod, out refd);
            // The whole message is checked up front: 135 bits per GPS satellite (6 ID + 8 IODE +
            // 62 orbit delta + 59 orbit rate) and 134 per GLONASS satellite.
            if (!ssr_length_ok(data, i + nsat * ((sys == 4) ? 134 : 135))) return -1;
            for (int j = 0; j < nsat; j++)
            {
                int sat = decode_ssr_sat(data, sys, ref i);
                int iode = (int)GetBitUInt64(data, i, 8); i += 8;
                double[] deph = new double[3], ddeph = new double[3];
                // Radial delta is in 0.1 mm and along/cross-track in 0.4 mm, so a raw radial value
                // of 1000 gives 0.1 m; the rates below scale by 1E-6 and 4E-6.
                deph[0] = GetBitInt64(data, i, 22) * 1E-4; i += 22;
                deph[1] = GetBitInt64(data, i, 20) * 4E-4; i += 20;
                deph[2] = GetBitInt64(data, i, 20) * 4E-4; i += 20;
                ddeph[0] = GetBitInt64(data, i, 21) * 1E-6; i += 21;
                ddeph[1] = GetBitInt64(data, i, 19) * 4E-6; i += 19;
                ddeph[2] = GetBitInt64(data, i, 19) * 4E-6; i += 19;
                // The range check comes only after all fields of this satellite are read, so
                // skipping an unknown satellite keeps i aligned for the next one.
                if (sat <= 0 || sat >= ssr.SSR_Datas.Length) continue;
                SSR_T s = ssr.SSR_Datas[sat];
                // Slot 0 of t0/udi/iod is the orbit slot; update is set for every satellite this
                // message writes.
                s.t0[0] = t0.Clone(); s.udi[0] = udint; s.iod[0] = iod;
                s.iode = iode; s.refd = refd;
                Array.Copy(deph, s.deph, 3);
                Array.Copy(ddeph, s.ddeph, 3);
                s.update = 1;
            }
            return sync == 1 ? 0 : 10;
        }

        /* 钟差改正 1058/1064 */
        private static int decode_ssr2(byte[] data, int sys, ref EpochSSR_T ssr)
        {
            GPStime t0; double udint; int sync, iod, refd;
            int i = 0;
            int nsat = decode_ssr_head(data, sys, false, ref i, out t0, out udint, out sync, out iod, out refd);
            // Three clock terms take 22 + 21 + 27 = 70 bits, plus the ID: 76 bits per GPS
            // satellite and 75 per GLONASS satellite.
            if (!ssr_length_ok(data, i + nsat * ((sys == 4) ? 75 : 76))) return -1;
            for (int j = 0; j < nsat; j++)
            {
                int sat = decode_ssr_sat(data, sys, ref i);
                double[] dclk = new double[3];
                // Scales are 0.1 mm, 0.001 mm and 0.00002 mm; a raw first term of -500 gives -0.05
                // m.
                dclk[0] = GetBitInt64(data, i, 22) * 1E-4; i += 22;
                dclk[1] = GetBitInt64(data, i, 21) * 1E-6; i += 21;
                dclk[2] = GetBitInt64(data, i, 27) * 2E-8; i += 27;
                if (sat <= 0 || sat >= ssr.SSR_Datas.Length) continue;
                SSR_T s = ssr.SSR_Datas[sat];
                // Slot 1 is the clock slot; orbit fields, iode and refd keep their earlier values.
                s.t0[1] = t0.Clone(); s.udi[1] = udint; s.iod[1] = iod;
                Array.Copy(dclk, s.dclk, 3);
                s.update = 1;
            }
            return sync == 1 ? 0 : 10;
        }

        /* 码偏差 1059/1065 */
        private static int decode_ssr3(byte[] data, int sys, ref EpochSSR_T ssr)
        {
            GPStime t0; double udint; int sync, iod, refd;
            int i = 0;
            int nsat = decode_ssr_head(data, sys, false, ref i, out t0, out udint, out sync, out iod, out refd);
            short[] codes = (sys == 4) ? ssrcodes_glo : ssrcodes_gps;
            for (int j = 0; j < nsat; j++)
            {
                // Code-bias records vary in length, so the check runs in two steps: first the ID
                // plus the 5-bit count, then 19 bits (5-bit mode, 14-bit bias) per bias once nbias
                // is known.
                if (!ssr_length_ok(data, i + ((sys == 4) ? 10 : 11))) return -1;
                int sat = decode_ssr_sat(data, sys, ref i);
                int nbias = (int)GetBitUInt64(data, i, 5); i += 5;
                if (!ssr_length_ok(data, i + nbias * 19)) return -1;
                // A fresh zeroed array per satellite means any code absent from this message ends
                // up 0 in s.cbias after the copy instead of keeping an older value.
                double[] cbias = new double[RTKLIB_TOOLS.MAXCODE];
                for (int k = 0; k < nbias; k++)
                {
                    int mode = (int)GetBitUInt64(data, i, 5); i += 5;
                    double bias = GetBitInt64(data, i, 14) * 0.01; i += 14;
                    // The observation code minus one is the cbias index; bias is in 1 cm units, so
                    // raw 250 gives 2.5 m.
                    if (mode < codes.Length) cbias[codes[mode] - 1] = bias;
                }
                if (sat <= 0 || sat >= ssr.SSR_Datas.Length) continue;
                SSR_T s = ssr.SSR_Datas[sat];
                s.t0[4] = t0.Clone(); s.udi[4] = udint; s.iod[4] = iod;
                Array.Copy(cbias, s.cbias, Math.Min(cbias.Length, s.cbias.Length));
                s.update = 1;
            }
            return sync == 1 ? 0 : 10;
        }

        /* 轨道与钟差合并改正 1060/1066 */
        private static int decode_ssr4(byte[] data, int sys, ref EpochSSR_T ssr)
        {
            GPStime t0; double udint; int sync, iod, refd;
            int i = 0;
            int nsat = decode_ssr_head(data, sys, true, ref i, out t0, out udint, out sync, out iod, out refd);
            // A combined record is the orbit layout followed by the clock layout: 135 + 70 = 205
            // bits per GPS satellite and 204 per GLONASS satellite.
            if (!ssr_length_ok(data, i + nsat * ((sys == 4) ? 204 : 205))) return -1;
            for (int j = 0; j < nsat; j++)
            {
                int sat = decode_ssr_sat(data, sys, ref i);
                int iode = (int)GetBitUInt64(data, i, 8); i += 8;
                double[] deph = new double[3], ddeph = new double[3], dclk = new double[3];
                deph[0] = GetBitInt64(data, i, 22) * 1E-4; i += 22;
                deph[1] = GetBitInt64(data, i, 20) * 4E-4; i += 20;
                deph[2] = GetBitInt64(data, i, 20) * 4E-4; i += 20;
                ddeph[0] = GetBitInt64(data, i, 21) * 1E-6; i += 21;
                ddeph[1] = GetBitInt64(data, i, 19) * 4E-6; i += 19;
                ddeph[2] = GetBitInt64(data, i, 19) * 4E-6; i += 19;
                dclk[0] = GetBitInt64(data, i, 22) * 1E-4; i += 22;
                dclk[1] = GetBitInt64(data, i, 21) * 1E-6; i += 21;
                dclk[2] = GetBitInt64(data, i, 27) * 2E-8; i += 27;
                if (sat <= 0 || sat >= ssr.SSR_Datas.Length) continue;
                SSR_T s = ssr.SSR_Datas[sat];
                // The same epoch, interval and IOD go into both orbit slot 0 and clock slot 1.
                s.t0[0] = t0.Clone(); s.udi[0] = udint; s.iod[0] = iod;
                s.t0[1] = t0.Clone(); s.udi[1] = udint; s.iod[1] = iod;
                s.iode = iode; s.refd = refd;
                Array.Copy(deph, s.deph, 3);
                Array.Copy(ddeph, s.ddeph, 3);
                Array.Copy(dclk, s.dclk, 3);
                s.update = 1;
            }
            return sync == 1 ? 0 : 10;
        }

        /* URA 1061/1067 */
        private static int decode_ssr5(byte[] data, int sys, ref EpochSSR_T ssr)
        {
            GPStime t0; double udint; int sync, iod, refd;
            int i = 0;
            int nsat = decode_ssr_head(data, sys, false, ref i, out t0, out udint, out sync, out iod, out refd);
            // Each satellite is only the ID and a 6-bit URA code, 12 bits for GPS and 11 for
            // GLONASS; the code is stored raw, not converted.
            if (!ssr_length_ok(data, i + nsat * ((sys == 4) ? 11 : 12))) return -1;
            for (int j = 0; j < nsat; j++)
            {
                int sat = decode_ssr_sat(data, sys, ref i);
                int ura = (int)GetBitUInt64(data, i, 6); i += 6;
                if (sat <= 0 || sat >= ssr.SSR_Datas.Length) continue;
                SSR_T s = ssr.SSR_Datas[sat];
                // Slot 3 is the URA slot.
                s.t0[3] = t0.Clone(); s.udi[3] = udint; s.iod[3] = iod;
                s.ura = ura;
                s.update = 1;
            }
            return sync == 1 ? 0 : 10;
        }

        /* 高频钟差 1062/1068 */
        private static int decode_ssr6(byte[] data, int sys, ref EpochSSR_T ssr)
        {
            GPStime t0; double udint; int sync, iod, refd;
            int i = 0;
            int nsat = decode_ssr_head(data, sys, false, ref i, out t0, out udint, out sync, out iod, out refd);
            // One 22-bit high-rate clock term per satellite: 28 bits with the GPS ID and 27 with
            // the GLONASS ID.
            if (!ssr_length_ok(data, i + nsat * ((sys == 4) ? 27 : 28))) return -1;
            for (int j = 0; j < nsat; j++)
            {
                int sat = decode_ssr_sat(data, sys, ref i);
                // Same 0.1 mm scale as the first clock term; it goes to hrclk and slot 2, leaving
                // dclk untouched.
                double hrclk = GetBitInt64(data, i, 22) * 1E-4; i += 22;
                if (sat <= 0 || sat >= ssr.SSR_Datas.Length) continue;
                SSR_T s = ssr.SSR_Datas[sat];
                s.t0[2] = t0.Clone(); s.udi[2] = udint; s.iod[2] = iod;
                s.hrclk = hrclk;
                s.update = 1;
            }
            return sync == 1 ? 0 : 10;
        }
    }
}
