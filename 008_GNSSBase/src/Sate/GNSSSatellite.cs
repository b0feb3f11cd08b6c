/*
 * Computes where a satellite was when it sent its signal, in Earth-fixed coordinates, together
 * with its clock offset and the matching IODE and TGD values. Constant.GetSatSys picks a branch
 * for each system code. Each branch turns sv into the number that its ephemeris class expects and
 * can try PreciseSatellite first when isUseSp3Eph is set. If that fails it falls back to the
 * broadcast classes. Every branch then rotates the position about the z axis by the Earth's turn
 * during the signal's travel time. GetGnssSatePosition works back from a measured pseudorange and
 * also estimates the receiver clock, while GetGnssSatePosition2 has no pseudorange and finds the
 * travel time from the receiver-to-satellite distance.
 */
using System;
using GNSSBase.BaseCls;
using GNSSBase.Position;

namespace GNSSBase.Sate
{
    /// <summary>
    /// Stateless static facade: all shared state is the two public static fields below plus
    /// whatever ephemeris stores live in Satellite, GloSatellite, CmpSatellite, GalSatellite and
    /// PreciseSatellite, so setting either field affects every later call from any caller.
    /// </summary>
    public class GNSSSatellite
    {
        /// <summary>
        /// When true, cases 0, 1, 3 and 5 try PreciseSatellite before broadcast data; a failed
        /// precise lookup does not return false but drops through to the broadcast path of the same
        /// case.
        /// </summary>
        public static bool isUseSp3Eph = false;
        /// <summary>
        /// Passed unchanged as the first argument of every broadcast clock and position call on
        /// Satellite, CmpSatellite and GalSatellite; the GloSatellite calls do not take it.
        /// </summary>
        public static int Softrunmode = 1;
        /// <summary>
        /// Forwards to Satellite; only Satellite is touched here, not GloSatellite, CmpSatellite,
        /// GalSatellite or PreciseSatellite.
        /// </summary>
        public static void ClearEphData() => Satellite.ClearEphData();
        /// <summary>
        /// Forwards a NavData record to Satellite; the position methods below can only succeed on
        /// the broadcast path for satellites whose data was put in this way beforehand.
        /// </summary>
        public static void PutinBroadcastEphemeris(NavData bd) => Satellite.PutinBroadcastEphemeris(bd);
        /// <summary>
        /// Ps is the pseudorange in metres; epochtime minus Ps/C gives the approximate transmit
        /// time. flag is only forwarded to CmpSatellite. Returns false when the broadcast clock or
        /// GLONASS clock for the satellite cannot be found, and true once satePos is set.
        /// </summary>
        public static bool GetGnssSatePosition(int sv, GPStime epochtime, SpatialPosition rovPos, double Ps, int flag,
            out SpatialPosition satePos, out double sateClk, out double rovClk, out short channel, out int iode, out double tgd)
        {
            // Every out value gets a default first, so a false return still leaves all outputs
            // assigned, as C# requires.
            satePos = new SpatialPosition();
            rovClk = 0;
            // -99 stays in channel for every case except 1, where GloSatellite fills it.
            channel = -99;
            iode = 0;
            tgd = 0;
            sateClk = 0;

            // The branches are 0, 1, 2, 3 and 5. The code divides sv by subtracting 33, 61 or 125
            // for cases 1, 2 and 3, while cases 0 and 5 pass sv unchanged.
            switch (Constant.GetSatSys(sv))
            {
                case 0:
                    // Case 0 uses sv directly as the number given to both PreciseSatellite and
                    // Satellite.
                    int prn = sv;
                    SpatialPosition p0 = new SpatialPosition();
                    // calculate satellite position
                    if (isUseSp3Eph)
                    {
                        // Clock first, at the uncorrected transmit time epochtime - Ps/C. The
                        // offset it returns is then subtracted as well, so the position is
                        // evaluated at the transmit time in system time. Example: Ps = 21,000,000
                        // m and C ≈ 3e8 m/s give about 0.07 s; a clock offset of 1e-4 s moves the
                        // epoch a further 0.0001 s back.
                        if (PreciseSatellite.GetPreciseClk(epochtime - (Ps / Constant.C), prn, out sateClk))
                        {
                            // This second call overwrites sateClk with the value at the corrected
                            // epoch, and that value is what rovClk and the sateClk output carry.
                            if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - (Ps / Constant.C + sateClk), prn, out p0, out sateClk))
                            {
                                SpatialPosition p0dot;
                                double eisqre = 0;
                                // Here the broadcast result only supplies iode and tgd: its
                                // position goes into p0dot and its clock into eisqre, and neither
                                // is read afterwards.
                                Satellite.GetPositionBRDC(Softrunmode,
                                    epochtime - (Ps / Constant.C + sateClk), prn,
                                    out p0dot, out eisqre, out iode, out tgd);

                                // consider the signal R(e) transmission time
                                // R(e).dot=we*y/C, R(e) x, y, z coordinate
                                SpatialPosition satePos0 = new SpatialPosition();
                                // Geometric range from receiver to satellite, measured in the
                                // Earth-fixed frame at the satellite's transmit-time position,
                                // before the rotation below.
                                double distance0 = SpatialPosition.Distance(rovPos, p0);
                                // From Ps = distance + C*(rovClk - sateClk). Example: Ps
                                // 22,000,300 m, distance 22,000,000 m, C ≈ 3e8 m/s give 300/3e8 =
                                // 1e-6 s, and sateClk is added to that.
                                rovClk = (Ps - distance0) / Constant.C + sateClk;
                                // The rotation below turns the frame about z by we*travelTime. x'
                                // = cos·x + sin·y and y' = -sin·x + cos·y give the transmit-time
                                // position in the frame as it is at reception. Example: if the
                                // angle is 5e-6 rad and y is 2e7 m, x grows by about 100 m.
                                double travelTime = distance0 / Constant.C;
                                // for the rotation of the Earth
                                satePos0.x = Math.Cos(Constant.we * travelTime) * p0.x
                                    + Math.Sin(Constant.we * travelTime) * p0.y;
                                satePos0.y = -1 * Math.Sin(Constant.we * travelTime) * p0.x
                                    + Math.Cos(Constant.we * travelTime) * p0.y;
                                // z is unchanged because the rotation axis is the z axis.
                                satePos0.z = p0.z;
                                // A copy of satePos0 is returned in satePos.
                                satePos = satePos0.Clone();
                                return true;
                            }
                        }
                    }

                    // Broadcast clock lookup at the uncorrected transmit time. Its success alone
                    // decides the return value for this case: the position call below is made
                    // without checking its result.
                    if (Satellite.GetClockBRDC(Softrunmode, epochtime - (Ps / Constant.C), prn, out sateClk))
                    {
                        // The position call writes sateClk again, at the clock-corrected epoch, so
                        // the value from GetClockBRDC is only used to choose this epoch.
                        Satellite.GetPositionBRDC(Softrunmode,
                             epochtime - (Ps / Constant.C + sateClk), prn, out p0, out sateClk, out iode, out tgd);
                        // consider the signal transmission time
                        SpatialPosition satePos0 = new SpatialPosition();
                        // Same range, receiver-clock and travel-time steps as on the precise path,
                        // now using the broadcast position p0.
                        double distance0 = SpatialPosition.Distance(rovPos, p0);
                        rovClk = (Ps - distance0) / Constant.C + sateClk;
                        double travelTime = distance0 / Constant.C;
                        // for the rotation of the Earth 
                        satePos0.x = Math.Cos(Constant.we * travelTime) * p0.x
                            + Math.Sin(Constant.we * travelTime) * p0.y;
                        satePos0.y = -1 * Math.Sin(Constant.we * travelTime) * p0.x
                            + Math.Cos(Constant.we * travelTime) * p0.y;
                        satePos0.z = p0.z;
                        satePos = satePos0.Clone();
                        return true;
                    }
                    else
                        return false;
                case 1:
                    // Broadcast calls in this case take sv - 33, but the PreciseSatellite lookups
                    // below take the full sv.
                    int prnGlo = sv - 33;
                    SpatialPosition p1 = new SpatialPosition();
                    // calculate satellite position
                    if (isUseSp3Eph)
                    {
                        // Precise clock and position for this case are keyed by the full sv,
                        // unlike prnGlo used with GloSatellite.
                        if (PreciseSatellite.GetPreciseClk(epochtime - (Ps / Constant.C), sv, out sateClk))
                        {
                            if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - ((Ps / Constant.C) + sateClk), sv, out p1, out sateClk))
                            {
                                SpatialPosition p1dot;
                                double eisqre = 0;
                                // Only iode and channel are kept from this broadcast call, and
                                // channel is replaced right after. The position and clock go into
                                // p1dot and eisqre and are not read.
                                GloSatellite.GetGloSatPosInPZ90(prnGlo,
                                    epochtime - ((Ps / Constant.C) + sateClk), out p1dot, out eisqre, out channel, out iode);
                                // The channel comes from GloSatellite.GetChannel rather than from
                                // the position call above.
                                channel = (short)GloSatellite.GetChannel(prnGlo);

                                // consider the signal R(e) transmission time
                                // R(e).dot=we*y/C, R(e) x, y, z coordinate
                                SpatialPosition satePos1 = new SpatialPosition();
                                double distance1 = SpatialPosition.Distance(rovPos, p1);
                                rovClk = (Ps - distance1) / Constant.C + sateClk;
                                double travelTime = distance1 / Constant.C;
                                //for the rotation of the Earth
                                satePos1.x = Math.Cos(Constant.we * travelTime) * p1.x
                                    + Math.Sin(Constant.we * travelTime) * p1.y;
                                satePos1.y = -1 * Math.Sin(Constant.we * travelTime) * p1.x
                                    + Math.Cos(Constant.we * travelTime) * p1.y;
                                satePos1.z = p1.z;
                                // The precise path returns this rotated position without the PZ-90
                                // to WGS-84 conversion that the broadcast path below applies.
                                satePos = satePos1.Clone();
                                return true;
                            }
                        }
                    }

                    // GLONASS clock lookup also fills channel. A false here returns false even
                    // though channel may already have been written.
                    if (GloSatellite.GetGloSatClock(prnGlo, epochtime - (Ps / Constant.C), out sateClk, out channel))
                    {
                        // Position in PZ-90 at the clock-corrected epoch. It overwrites sateClk,
                        // channel and iode, and its return value is not checked.
                        GloSatellite.GetGloSatPosInPZ90(prnGlo,
                             epochtime - (Ps / Constant.C + sateClk), out p1, out sateClk, out channel, out iode);
                        // consider the signal transmission time
                        SpatialPosition satePos1 = new SpatialPosition();
                        double distance1 = SpatialPosition.Distance(rovPos, p1);
                        rovClk = (Ps - distance1) / Constant.C + sateClk;
                        double travelTime = distance1 / Constant.C;
                        // for the rotation of the Earth 
                        satePos1.x = Math.Cos(Constant.we * travelTime) * p1.x
                            + Math.Sin(Constant.we * travelTime) * p1.y;
                        satePos1.y = -1 * Math.Sin(Constant.we * travelTime) * p1.x
                            + Math.Cos(Constant.we * travelTime) * p1.y;
                        satePos1.z = p1.z;

                        //Convert from PZ-90 to WGS-84, 20121114
                        SpatialPosition satePos2 = new SpatialPosition();
                        // Transform applied to each axis: translate by (-0.47, -0.51, -2) m, scale
                        // by 1.000000022, and apply the small rotation terms 1.728e-06 (x-y) and
                        // 5e-09 / 1.2e-08 (z terms). It is applied after the Earth-rotation step,
                        // to the already rotated coordinates.
                        satePos2.x = -0.47 + 1.000000022 * (satePos1.x - 1.728e-06 * satePos1.y - 5e-09 * satePos1.z);
                        satePos2.y = -0.51 + 1.000000022 * (1.728e-06 * satePos1.x + satePos1.y - 1.2e-08 * satePos1.z);
                        satePos2.z = -2 + 1.000000022 * (5e-09 * satePos1.x + 1.2e-08 * satePos1.y + satePos1.z);
                        // Only this converted position is returned. satePos1 is in the broadcast
                        // ephemeris frame and is not exposed.
                        satePos = satePos2.Clone();
                        return true;
                    }
                    else
                        return false;
                case 2:
                    // Case 2 has no PreciseSatellite branch, so isUseSp3Eph does not change its
                    // result.
                    int prnCmp = sv - 61;
                    SpatialPosition p2 = new SpatialPosition();
                    // Only the CmpSatellite calls take flag. The overloads without flag pass 0.
                    if (CmpSatellite.GetClockBRDC(Softrunmode, epochtime - (Ps / Constant.C), prnCmp, out sateClk))
                    {
                        // As in the other broadcast paths, the position call also overwrites
                        // sateClk and its return value is not checked.
                        CmpSatellite.GetPositionBRDC(Softrunmode,
                             epochtime - (Ps / Constant.C + sateClk), prnCmp, flag, out p2, out sateClk, out iode, out tgd);
                        // consider the signal transmission time
                        SpatialPosition satePos2 = new SpatialPosition();
                        double distance2 = SpatialPosition.Distance(rovPos, p2);
                        rovClk = (Ps - distance2) / Constant.C + sateClk;
                        double travelTime = distance2 / Constant.C;
                        // for the rotation of the Earth  
                        satePos2.x = Math.Cos(Constant.we * travelTime) * p2.x
                            + Math.Sin(Constant.we * travelTime) * p2.y;
                        satePos2.y = -1 * Math.Sin(Constant.we * travelTime) * p2.x
                            + Math.Cos(Constant.we * travelTime) * p2.y;
                        satePos2.z = p2.z;
                        satePos = satePos2.Clone();
                        return true;
                    }
                    else
                        return false;
                case 3://GAL
                    // Galileo broadcast lookups use sv - 125, while the precise lookups below keep
                    // the full sv.
                    int prnGal = sv - 125;
                    SpatialPosition p3 = new SpatialPosition();
                    // calculate satellite position
                    if (isUseSp3Eph)
                    {
                        // Same two-step precise clock and position sequence as case 0, keyed by
                        // sv.
                        if (PreciseSatellite.GetPreciseClk(epochtime - (Ps / Constant.C), sv, out sateClk))
                        {
                            //sp3eph
                            if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - (Ps / Constant.C + sateClk), sv, out p3, out sateClk))
                            {
                                SpatialPosition p3dot;
                                double eisqre = 0;
                                // Only iode and tgd are kept from this broadcast call. Its
                                // position and clock go into unused locals.
                                GalSatellite.GetPositionBRDC(Softrunmode,
                                    epochtime - (Ps / Constant.C + sateClk), prnGal,
                                    out p3dot, out eisqre, out iode, out tgd);

                                // consider the signal R(e) transmission time
                                // R(e).dot=we*y/C, R(e) x, y, z coordinate
                                SpatialPosition satePos3 = new SpatialPosition();
                                double distance3 = SpatialPosition.Distance(rovPos, p3);
                                rovClk = (Ps - distance3) / Constant.C + sateClk;
                                double travelTime = distance3 / Constant.C;
                                //for the rotation of the Earth 
                                satePos3.x = Math.Cos(Constant.we * travelTime) * p3.x
                                    + Math.Sin(Constant.we * travelTime) * p3.y;
                                satePos3.y = -1 * Math.Sin(Constant.we * travelTime) * p3.x
                                    + Math.Cos(Constant.we * travelTime) * p3.y;
                                satePos3.z = p3.z;
                                satePos = satePos3.Clone();
                                return true;
                            }
                        }
                    }

                    // Broadcast fallback for case 3, reached when isUseSp3Eph is false or when
                    // either precise call fails.
                    if (GalSatellite.GetClockBRDC(Softrunmode, epochtime - (Ps / Constant.C), prnGal, out sateClk))
                    {
                        GalSatellite.GetPositionBRDC(Softrunmode,
                             epochtime - (Ps / Constant.C + sateClk), prnGal, out p3, out sateClk, out iode, out tgd);
                        // consider the signal transmission time
                        SpatialPosition satePos3 = new SpatialPosition();
                        double distance3 = SpatialPosition.Distance(rovPos, p3);
                        rovClk = (Ps - distance3) / Constant.C + sateClk;
                        double travelTime = distance3 / Constant.C;
                        // for the rotation of the Earth 
                        satePos3.x = Math.Cos(Constant.we * travelTime) * p3.x
                            + Math.Sin(Constant.we * travelTime) * p3.y;
                        satePos3.y = -1 * Math.Sin(Constant.we * travelTime) * p3.x
                            + Math.Cos(Constant.we * travelTime) * p3.y;
                        satePos3.z = p3.z;
                        satePos = satePos3.Clone();
                        return true;
                    }
                    else
                        return false;
                case 5:
                    // Case 5 passes sv unchanged to both PreciseSatellite and Satellite, the same
                    // classes case 0 uses.
                    int prnQzss = sv;
                    SpatialPosition p5 = new SpatialPosition();
                    // calculate satellite position
                    if (isUseSp3Eph)
                    {
                        // Same precise sequence as case 0. A failure falls through to Satellite's
                        // broadcast data below.
                        if (PreciseSatellite.GetPreciseClk(epochtime - (Ps / Constant.C), prnQzss, out sateClk))
                        {
                            if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - (Ps / Constant.C + sateClk), prnQzss, out p5, out sateClk))
                            {
                                SpatialPosition p0dot;
                                double eisqre = 0;
                                // Called only for iode and tgd. Its position and clock outputs are
                                // discarded.
                                Satellite.GetPositionBRDC(Softrunmode,
                                    epochtime - (Ps / Constant.C + sateClk), prnQzss,
                                    out p0dot, out eisqre, out iode, out tgd);

                                // consider the signal R(e) transmission time
                                // R(e).dot=we*y/C, R(e) x, y, z coordinate
                                SpatialPosition satePos0 = new SpatialPosition();
                                double distance0 = SpatialPosition.Distance(rovPos, p5);
                                rovClk = (Ps - distance0) / Constant.C + sateClk;
                                double travelTime = distance0 / Constant.C;
                                // for the rotation of the Earth
                                satePos0.x = Math.Cos(Constant.we * travelTime) * p5.x
                                    + Math.Sin(Constant.we * travelTime) * p5.y;
                                satePos0.y = -1 * Math.Sin(Constant.we * travelTime) * p5.x
                                    + Math.Cos(Constant.we * travelTime) * p5.y;
                                satePos0.z = p5.z;
                                satePos = satePos0.Clone();
                                return true;
                            }
                        }
                    }

                    // Broadcast path for case 5, identical in steps to case 0.
                    if (Satellite.GetClockBRDC(Softrunmode, epochtime - (Ps / Constant.C), prnQzss, out sateClk))
                    {
                        Satellite.GetPositionBRDC(Softrunmode,
                             epochtime - (Ps / Constant.C + sateClk), prnQzss, out p5, out sateClk, out iode, out tgd);
                        // consider the signal transmission time
                        SpatialPosition satePos0 = new SpatialPosition();
                        double distance0 = SpatialPosition.Distance(rovPos, p5);
                        rovClk = (Ps - distance0) / Constant.C + sateClk;
                        double travelTime = distance0 / Constant.C;
                        // for the rotation of the Earth 
                        satePos0.x = Math.Cos(Constant.we * travelTime) * p5.x
                            + Math.Sin(Constant.we * travelTime) * p5.y;
                        satePos0.y = -1 * Math.Sin(Constant.we * travelTime) * p5.x
                            + Math.Cos(Constant.we * travelTime) * p5.y;
                        satePos0.z = p5.z;
                        satePos = satePos0.Clone();
                        return true;
                    }
                    else
                        return false;
                default:
                    return true;

            }

        }


        /// <summary>
        /// Overload for callers that have no flag; it forwards with flag 0, so only CmpSatellite
        /// sees a difference.
        /// </summary>
        public static bool GetGnssSatePosition(int sv, GPStime epochtime, SpatialPosition rovPos, double Ps,
           out SpatialPosition satePos, out double sateClk, out double rovClk, out short channel, out int iode, out double tgd)
        {
            return GetGnssSatePosition(sv, epochtime, rovPos, Ps, 0, out satePos, out sateClk, out rovClk, out channel, out iode, out tgd);
        }

        /// <summary>
        /// Variant without a pseudorange. It takes a first position at epochtime - 0.076 s, uses
        /// that range to set the transmit epoch, evaluates the position again, then applies the
        /// Earth rotation using the new range. rovClk is always returned as 0. sateClk is written
        /// by the position calls but never subtracted from the epoch. Cases 1, 2 and 3 have no
        /// precise path.
        /// </summary>
        public static bool GetGnssSatePosition2(int sv, GPStime epochtime, SpatialPosition rovPos, int flag,
           out SpatialPosition satePos, out double sateClk, out double rovClk, out short channel, out int iode, out double tgd)
        {
            satePos = new SpatialPosition();
            rovClk = 0;
            channel = -99;
            iode = 0;
            tgd = 0;
            // All outputs get defaults before the switch, as in GetGnssSatePosition, so a false
            // return still leaves them assigned.
            sateClk = 0;

            switch (Constant.GetSatSys(sv))
            {
                case 0:
                    int prn = sv;
                    SpatialPosition p0 = new SpatialPosition();
                    // calculate satellite position
                    if (isUseSp3Eph)
                    {
                        // First evaluation at a fixed 0.076 s before epochtime. Only its range is
                        // used, to set the epoch of the second evaluation.
                        if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - 0.076, prn, out p0, out sateClk))
                        {
                            double distance0 = SpatialPosition.Distance(rovPos, p0);
                            // rovClk is zero here and is added to the travel time below, so the
                            // epoch only moves back by distance0 / C.
                            rovClk = 0;
                            // Second evaluation at the travel-time-corrected epoch. If it fails,
                            // control falls through to the broadcast path rather than returning
                            // false. Example: a range of 21,000 km and C ≈ 3e8 m/s give an epoch
                            // about 0.07 s before epochtime.
                            if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - (distance0 / Constant.C + rovClk),
                                prn, out p0, out sateClk))
                            {
                                SpatialPosition satePos0 = new SpatialPosition();
                                // The range is recomputed from the refined position, so the
                                // Earth-rotation angle uses the updated travel time.
                                distance0 = SpatialPosition.Distance(rovPos, p0);
                                double travelTime = distance0 / Constant.C;
                                // for the rotation of the Earth
                                satePos0.x = Math.Cos(Constant.we * travelTime) * p0.x
                                    + Math.Sin(Constant.we * travelTime) * p0.y;
                                satePos0.y = -1 * Math.Sin(Constant.we * travelTime) * p0.x
                                    + Math.Cos(Constant.we * travelTime) * p0.y;
                                satePos0.z = p0.z;
                                satePos = satePos0.Clone();
                                // On this precise path iode and tgd stay 0, since no broadcast
                                // call fills them.
                                return true;
                            }
                        }
                    }

                    // Only the first broadcast evaluation decides the return value. The second
                    // call's result is not checked.
                    if (Satellite.GetPositionBRDC(Softrunmode, epochtime - 0.076, prn, out p0, out sateClk, out iode, out tgd))
                    {
                        // consider the signal transmission time
                        double distance0 = SpatialPosition.Distance(rovPos, p0);
                        rovClk = 0;
                        // Overwrites p0, sateClk, iode and tgd with values at the corrected epoch.
                        Satellite.GetPositionBRDC(Softrunmode, epochtime - (distance0 / Constant.C + rovClk), prn,
                            out p0, out sateClk, out iode, out tgd);
                        SpatialPosition satePos0 = new SpatialPosition();
                        // Same two-pass scheme as the precise path: recompute the range, then
                        // rotate by we times the new travel time.
                        distance0 = SpatialPosition.Distance(rovPos, p0);
                        double travelTime = distance0 / Constant.C;
                        // for the rotation of the Earth 
                        satePos0.x = Math.Cos(Constant.we * travelTime) * p0.x
                            + Math.Sin(Constant.we * travelTime) * p0.y;
                        satePos0.y = -1 * Math.Sin(Constant.we * travelTime) * p0.x
                            + Math.Cos(Constant.we * travelTime) * p0.y;
                        satePos0.z = p0.z;
                        satePos = satePos0.Clone();
                        return true;
                    }
                    else
                        return false;
                case 1:
                    // GloSatellite takes sv - 33. Here there is no precise branch, even when
                    // isUseSp3Eph is set.
                    int prnGlo = sv - 33;
                    SpatialPosition p1 = new SpatialPosition();
                    // calculate satellite position
                    if (GloSatellite.GetGloSatPosInPZ90(prnGlo, epochtime - 0.076, out p1, out sateClk, out channel, out iode))
                    {
                        // consider the signal transmission time
                        double distance1 = SpatialPosition.Distance(rovPos, p1);
                        // rovClk is zero here, so only the geometric travel time moves the epoch
                        // of the second evaluation.
                        rovClk = 0;
                        // Second evaluation overwrites p1, sateClk, channel and iode. Its return
                        // value is not checked.
                        GloSatellite.GetGloSatPosInPZ90(prnGlo, epochtime - (distance1 / Constant.C + rovClk), out p1,
                            out sateClk, out channel, out iode);
                        SpatialPosition satePos1 = new SpatialPosition();
                        distance1 = SpatialPosition.Distance(rovPos, p1);
                        double travelTime = distance1 / Constant.C;
                        // for the rotation of the Earth 
                        satePos1.x = Math.Cos(Constant.we * travelTime) * p1.x
                            + Math.Sin(Constant.we * travelTime) * p1.y;
                        satePos1.y = -1 * Math.Sin(Constant.we * travelTime) * p1.x
                            + Math.Cos(Constant.we * travelTime) * p1.y;
                        satePos1.z = p1.z;

                        //convert from PZ-90 to WGS-84, 20121114
                        SpatialPosition satePos2 = new SpatialPosition();
                        // Same PZ-90 to WGS-84 transform as in GetGnssSatePosition, applied after
                        // the Earth rotation.
                        satePos2.x = -0.47 + 1.000000022 * (satePos1.x - 1.728e-06 * satePos1.y - 5e-09 * satePos1.z);
                        satePos2.y = -0.51 + 1.000000022 * (1.728e-06 * satePos1.x + satePos1.y - 1.2e-08 * satePos1.z);
                        satePos2.z = -2 + 1.000000022 * (5e-09 * satePos1.x + 1.2e-08 * satePos1.y + satePos1.z);
                        satePos = satePos2.Clone();
                        return true;
                    }
                    else
                        return false;
                case 2:
                    int prnCmp = sv - 61;
                    SpatialPosition p2 = new SpatialPosition();
                    // CmpSatellite gets flag and sv - 61. The first call at epochtime - 0.076
                    // alone decides success.
                    if (CmpSatellite.GetPositionBRDC(Softrunmode, epochtime - 0.076, prnCmp, flag, out p2, out sateClk, out iode, out tgd))
                    {
                        // consider the signal transmission time
                        SpatialPosition satePos2 = new SpatialPosition();
                        double distance2 = SpatialPosition.Distance(rovPos, p2);
                        // rovClk is set to zero here, so only the geometric travel time moves the
                        // epoch.
                        rovClk = 0;
                        CmpSatellite.GetPositionBRDC(Softrunmode, epochtime - (distance2 / Constant.C + rovClk), prnCmp, flag,
                            out p2, out sateClk, out iode, out tgd);
                        // The range is recomputed after the second evaluation, so the rotation
                        // angle uses the refined travel time.
                        distance2 = SpatialPosition.Distance(rovPos, p2);
                        double travelTime = distance2 / Constant.C;
                        // for the rotation of the Earth  
                        satePos2.x = Math.Cos(Constant.we * travelTime) * p2.x
                            + Math.Sin(Constant.we * travelTime) * p2.y;
                        satePos2.y = -1 * Math.Sin(Constant.we * travelTime) * p2.x
                            + Math.Cos(Constant.we * travelTime) * p2.y;
                        satePos2.z = p2.z;
                        satePos = satePos2.Clone();
                        return true;
                    }
                    else
                        return false;
                case 3://GAL
                    int prnGal = sv - 125;
                    SpatialPosition p3 = new SpatialPosition();
                    // GalSatellite gets sv - 125. The first call at epochtime - 0.076 alone
                    // decides the return value, and no precise path is tried here.
                    if (GalSatellite.GetPositionBRDC(Softrunmode, epochtime - 0.076, prnGal, out p3, out sateClk, out iode, out tgd))
                    {
                        // consider the signal transmission time
                        double distance3 = SpatialPosition.Distance(rovPos, p3);
                        rovClk = 0;
                        GalSatellite.GetPositionBRDC(Softrunmode, epochtime - (distance3 / Constant.C + rovClk), prnGal,
                            out p3, out sateClk, out iode, out tgd);
                        SpatialPosition satePos3 = new SpatialPosition();
                        distance3 = SpatialPosition.Distance(rovPos, p3);
                        double travelTime = distance3 / Constant.C;
                        // for the rotation of the Earth 
                        satePos3.x = Math.Cos(Constant.we * travelTime) * p3.x
                            + Math.Sin(Constant.we * travelTime) * p3.y;
                        satePos3.y = -1 * Math.Sin(Constant.we * travelTime) * p3.x
                            + Math.Cos(Constant.we * travelTime) * p3.y;
                        satePos3.z = p3.z;
                        satePos = satePos3.Clone();
                        return true;
                    }
                    else
                        return false;
                case 5:
                    int prnQzss = sv;
                    SpatialPosition p5 = new SpatialPosition();
                    // calculate satellite position
                    if (isUseSp3Eph)
                    {
                        // Case 5 repeats case 0's precise two-pass sequence with sv unchanged. A
                        // failure at either step falls through to Satellite's broadcast data.
                        if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - 0.076, prnQzss, out p5, out sateClk))
                        {
                            double distance5 = SpatialPosition.Distance(rovPos, p5);
                            rovClk = 0;
                            if (PreciseSatellite.GetPrecisePositionAndClk(epochtime - (distance5 / Constant.C + rovClk),
                                prnQzss, out p5, out sateClk))
                            {
                                SpatialPosition satePos5 = new SpatialPosition();
                                // The range is recomputed from the refined position before the
                                // rotation angle is formed.
                                distance5 = SpatialPosition.Distance(rovPos, p5);
                                double travelTime = distance5 / Constant.C;
                                // for the rotation of the Earth
                                satePos5.x = Math.Cos(Constant.we * travelTime) * p5.x
                                    + Math.Sin(Constant.we * travelTime) * p5.y;
                                satePos5.y = -1 * Math.Sin(Constant.we * travelTime) * p5.x
                                    + Math.Cos(Constant.we * travelTime) * p5.y;
                                satePos5.z = p5.z;
                                satePos = satePos5.Clone();
                                // As in case 0, iode and tgd stay 0 on this precise path.
                                return true;
                            }
                        }
                    }

                    // Broadcast fallback with the same two-pass light-time scheme as case 0.
                    if (Satellite.GetPositionBRDC(Softrunmode, epochtime - 0.076, prnQzss, out p5, out sateClk, out iode, out tgd))
                    {
                        // consider the signal transmission time
                        double distance5 = SpatialPosition.Distance(rovPos, p5);
                        rovClk = 0;
                        // Second pass overwrites p5, sateClk, iode and tgd. Its return value is
                        // not checked.
                        Satellite.GetPositionBRDC(Softrunmode, epochtime - (distance5 / Constant.C + rovClk), prnQzss,
                            out p5, out sateClk, out iode, out tgd);
                        SpatialPosition satePos5 = new SpatialPosition();
                        distance5 = SpatialPosition.Distance(rovPos, p5);
                        double travelTime = distance5 / Constant.C;
                        // for the rotation of the Earth 
                        satePos5.x = Math.Cos(Constant.we * travelTime) * p5.x
                            + Math.Sin(Constant.we * travelTime) * p5.y;
                        satePos5.y = -1 * Math.Sin(Constant.we * travelTime) * p5.x
                            + Math.Cos(Constant.we * travelTime) * p5.y;
                        satePos5.z = p5.z;
                        satePos = satePos5.Clone();
                        return true;
                    }
                    else
                        return false;
                default:
                    return true;

            }
        }

        /// <summary>
        /// Overload without flag; it forwards with flag 0 to the variant above.
        /// </summary>
        public static bool GetGnssSatePosition2(int sv, GPStime epochtime, SpatialPosition rovPos,
           out SpatialPosition satePos, out double sateClk, out double rovClk, out short channel, out int iode, out double tgd)
        {
            return GetGnssSatePosition2(sv, epochtime, rovPos, 0, out satePos, out sateClk, out rovClk, out channel, out iode, out tgd);
        }
    }
}
