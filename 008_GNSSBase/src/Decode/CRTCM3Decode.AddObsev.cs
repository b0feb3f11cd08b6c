/*
 * Merges per-satellite observation records for QZSS, Galileo and BeiDou into a list, alongside the
 * GPS, SBAS and GLONASS overloads of addObsevN in the core part of this class. Each overload first
 * drops an incoming record whose every value is near zero (magnitude below 0.01). It then looks
 * for an entry with the same satellite number. On a match it fills only the fields of that entry
 * that are still near zero, so the first nonzero value seen for a field wins and later ones are
 * ignored. With no match the record is appended, so several partial records for one satellite end
 * up as one combined entry.
 */
using GNSSBase.BaseCls;
using System;
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    public partial class CRTCM3Decode
    {
        /// <summary>
        /// The rejection test names the same twenty fields that the merge below fills, so a field
        /// added to one place must also be added to the other.
        /// </summary>
        private static void addObsevN(List<QzsObsev> list, QzsObsev one)
        {
            if (Math.Abs(one.L1) < 0.01 && Math.Abs(one.L1P) < 0.01 && Math.Abs(one.L2) < 0.01 && Math.Abs(one.L5) < 0.01
                && Math.Abs(one.L6) < 0.01
                && Math.Abs(one.C1) < 0.01 && Math.Abs(one.P1) < 0.01
               && Math.Abs(one.P2) < 0.01 && Math.Abs(one.P5) < 0.01 && Math.Abs(one.P6) < 0.01
               && Math.Abs(one.D1) < 0.01 && Math.Abs(one.D1P) < 0.01
               && Math.Abs(one.D2) < 0.01 && Math.Abs(one.D5) < 0.01 && Math.Abs(one.D6) < 0.01
              && Math.Abs(one.S1) < 0.01 && Math.Abs(one.S1P) < 0.01 && Math.Abs(one.S2) < 0.01 && Math.Abs(one.S5) < 0.01
              && Math.Abs(one.S6) < 0.01)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                // Only the first entry with this Prn is merged, because the return below ends the
                // search; a second entry with the same Prn is never touched.
                if (list[i].Prn == one.Prn)
                {
                    // Worked case: an entry with L1 = 0 and P1 = 2.2e7, merged with a record
                    // holding L1 = 1.1e8 and P1 = 2.3e7, ends with L1 = 1.1e8 and P1 = 2.2e7,
                    // since only the empty field is overwritten.
                    if (Math.Abs(list[i].L1) < 0.01)
                        list[i].L1 = one.L1;

                    if (Math.Abs(list[i].L1P) < 0.01)
                        list[i].L1P = one.L1P;

                    if (Math.Abs(list[i].L2) < 0.01)
                        list[i].L2 = one.L2;

                    if (Math.Abs(list[i].L5) < 0.01)
                        list[i].L5 = one.L5;

                    if (Math.Abs(list[i].L6) < 0.01)
                        list[i].L6 = one.L6;


                    if (Math.Abs(list[i].C1) < 0.01)
                        list[i].C1 = one.C1;


                    if (Math.Abs(list[i].P1) < 0.01)
                        list[i].P1 = one.P1;

                    if (Math.Abs(list[i].P2) < 0.01)
                        list[i].P2 = one.P2;

                    if (Math.Abs(list[i].P5) < 0.01)
                        list[i].P5 = one.P5;

                    if (Math.Abs(list[i].P6) < 0.01)
                        list[i].P6 = one.P6;

                    if (Math.Abs(list[i].D1) < 0.01)
                        list[i].D1 = one.D1;

                    if (Math.Abs(list[i].D1P) < 0.01)
                        list[i].D1P = one.D1P;

                    if (Math.Abs(list[i].D2) < 0.01)
                        list[i].D2 = one.D2;

                    if (Math.Abs(list[i].D5) < 0.01)
                        list[i].D5 = one.D5;

                    if (Math.Abs(list[i].D6) < 0.01)
                        list[i].D6 = one.D6;

                    if (Math.Abs(list[i].S1) < 0.01)
                        list[i].S1 = one.S1;

                    if (Math.Abs(list[i].S1P) < 0.01)
                        list[i].S1P = one.S1P;

                    if (Math.Abs(list[i].S2) < 0.01)
                        list[i].S2 = one.S2;

                    if (Math.Abs(list[i].S5) < 0.01)
                        list[i].S5 = one.S5;

                    if (Math.Abs(list[i].S6) < 0.01)
                        list[i].S6 = one.S6;

                    return;
                }
            }

            // No entry for this satellite yet, so this record becomes the entry and later records
            // for the same Prn merge into it.
            list.Add(one);
        }
        /// <summary>
        /// The Galileo overload works on the value arrays L, P, S and D and the integer array code,
        /// all indexed 0 to 5; each must hold at least six elements, or the loops throw
        /// IndexOutOfRangeException.
        /// </summary>
        private static void addObsevN(List<GalileoObsev> list, GalileoObsev one)
        {
            bool valid = false;
            // The record is kept once any value in any of the six slots exceeds 0.01 in magnitude;
            // the breaks only end the scan early and do not change the outcome.
            for (int j = 0; j < 6; j++)
            {
                if (Math.Abs(one.L[j]) > 0.01)
                {
                    valid = true;
                    break;
                }

                if (Math.Abs(one.P[j]) > 0.01)
                {
                    valid = true;
                    break;
                }

                if (Math.Abs(one.S[j]) > 0.01)
                {
                    valid = true;
                    break;
                }

                if (Math.Abs(one.D[j]) > 0.01)
                {
                    valid = true;
                    break;
                }
            }

            if (!valid) return;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].prn == one.prn)
                {
                    // Each slot is merged on its own. A code slot is replaced only while it equals
                    // 0, whether or not the values in that slot were replaced.
                    for (int j = 0; j < 6; j++)
                    {
                        if (Math.Abs(list[i].L[j]) < 0.01)
                            list[i].L[j] = one.L[j];

                        if (Math.Abs(list[i].P[j]) < 0.01)
                            list[i].P[j] = one.P[j];

                        if (Math.Abs(list[i].S[j]) < 0.01)
                            list[i].S[j] = one.S[j];

                        if (Math.Abs(list[i].D[j]) < 0.01)
                            list[i].D[j] = one.D[j];

                        if (list[i].code[j] == 0)
                            list[i].code[j] = one.code[j];
                    }
                    return;
                }
            }

            list.Add(one);
        }
        /// <summary>
        /// The BeiDou overload follows the QZSS pattern, adding the B1C, B2a, B2b and B2 groups;
        /// the rejection test and the merge each name the same twenty-nine fields.
        /// </summary>
        private static void addObsevN(List<CmpObsev> list, CmpObsev one)
        {
            if (Math.Abs(one.L1) < 0.01 && Math.Abs(one.L2) < 0.01 && Math.Abs(one.L5) < 0.01
               && Math.Abs(one.C1) < 0.01 && Math.Abs(one.P1) < 0.01
              && Math.Abs(one.P2) < 0.01 && Math.Abs(one.P5) < 0.01
              && Math.Abs(one.D1) < 0.01
              && Math.Abs(one.D2) < 0.01 && Math.Abs(one.D5) < 0.01
             && Math.Abs(one.S1) < 0.01 && Math.Abs(one.S2) < 0.01 && Math.Abs(one.S5) < 0.01
             && Math.Abs(one.P1_B1C) < 0.01 && Math.Abs(one.P2_B2a) < 0.01 && Math.Abs(one.P2_B2b) < 0.01 && Math.Abs(one.P2_B2) < 0.01
             && Math.Abs(one.L1_B1C) < 0.01 && Math.Abs(one.L2_B2a) < 0.01 && Math.Abs(one.L2_B2b) < 0.01 && Math.Abs(one.L2_B2) < 0.01
             && Math.Abs(one.D1_B1C) < 0.01 && Math.Abs(one.D2_B2a) < 0.01 && Math.Abs(one.D2_B2b) < 0.01 && Math.Abs(one.D2_B2) < 0.01
             && Math.Abs(one.S1_B1C) < 0.01 && Math.Abs(one.S2_B2a) < 0.01 && Math.Abs(one.S2_B2b) < 0.01 && Math.Abs(one.S2_B2) < 0.01)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Prn == one.Prn)
                {
                    if (Math.Abs(list[i].L1) < 0.01)
                        list[i].L1 = one.L1;

                    if (Math.Abs(list[i].L2) < 0.01)
                        list[i].L2 = one.L2;

                    if (Math.Abs(list[i].L5) < 0.01)
                        list[i].L5 = one.L5;

                    if (Math.Abs(list[i].C1) < 0.01)
                        list[i].C1 = one.C1;

                    if (Math.Abs(list[i].P1) < 0.01)
                        list[i].P1 = one.P1;

                    if (Math.Abs(list[i].P2) < 0.01)
                        list[i].P2 = one.P2;

                    if (Math.Abs(list[i].P5) < 0.01)
                        list[i].P5 = one.P5;

                    if (Math.Abs(list[i].D1) < 0.01)
                        list[i].D1 = one.D1;

                    if (Math.Abs(list[i].D2) < 0.01)
                        list[i].D2 = one.D2;

                    if (Math.Abs(list[i].D5) < 0.01)
                        list[i].D5 = one.D5;

                    if (Math.Abs(list[i].S1) < 0.01)
                        list[i].S1 = one.S1;

                    if (Math.Abs(list[i].S2) < 0.01)
                        list[i].S2 = one.S2;

                    if (Math.Abs(list[i].S5) < 0.01)
                        list[i].S5 = one.S5;


                    // The signal groups use the same fill-only-empty rule, so a record carrying
                    // only these signals still completes an entry first built from the plain
                    // bands.
                    if (Math.Abs(list[i].P1_B1C) < 0.01)
                        list[i].P1_B1C = one.P1_B1C;

                    if (Math.Abs(list[i].P2_B2a) < 0.01)
                        list[i].P2_B2a = one.P2_B2a;

                    if (Math.Abs(list[i].P2_B2b) < 0.01)
                        list[i].P2_B2b = one.P2_B2b;

                    if (Math.Abs(list[i].P2_B2) < 0.01)
                        list[i].P2_B2 = one.P2_B2;

                    if (Math.Abs(list[i].L1_B1C) < 0.01)
                        list[i].L1_B1C = one.L1_B1C;

                    if (Math.Abs(list[i].L2_B2a) < 0.01)
                        list[i].L2_B2a = one.L2_B2a;

                    if (Math.Abs(list[i].L2_B2b) < 0.01)
                        list[i].L2_B2b = one.L2_B2b;

                    if (Math.Abs(list[i].L2_B2) < 0.01)
                        list[i].L2_B2 = one.L2_B2;

                    if (Math.Abs(list[i].D1_B1C) < 0.01)
                        list[i].D1_B1C = one.D1_B1C;

                    if (Math.Abs(list[i].D2_B2a) < 0.01)
                        list[i].D2_B2a = one.D2_B2a;

                    if (Math.Abs(list[i].D2_B2b) < 0.01)
                        list[i].D2_B2b = one.D2_B2b;

                    if (Math.Abs(list[i].D2_B2) < 0.01)
                        list[i].D2_B2 = one.D2_B2;

                    if (Math.Abs(list[i].S1_B1C) < 0.01)
                        list[i].S1_B1C = one.S1_B1C;

                    if (Math.Abs(list[i].S2_B2a) < 0.01)
                        list[i].S2_B2a = one.S2_B2a;

                    if (Math.Abs(list[i].S2_B2b) < 0.01)
                        list[i].S2_B2b = one.S2_B2b;

                    if (Math.Abs(list[i].S2_B2) < 0.01)
                        list[i].S2_B2 = one.S2_B2;
                    return;
                }
            }

            // Entries keep the order in which their satellites were first seen.
            list.Add(one);
        }
    }
}
