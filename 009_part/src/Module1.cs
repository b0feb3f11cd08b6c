internal partial class Module1
{
    /// <summary>
    /// Constellation identifiers are distinct powers of two, so several can be OR-ed into one mask
    /// without overlap, and 0 means no system.
    /// </summary>
    internal const int SYS_GPS = 1;
    internal const int SYS_SBS = 2;
    internal const int SYS_GLO = 4;
    internal const int SYS_GAL = 8;
    internal const int SYS_QZS = 16;
    internal const int SYS_CMP = 32;

    /// <summary>
    /// Maps a global satellite number to its constellation by subtracting each block's size in
    /// turn: 1–32 SYS_GPS, 33–59 SYS_GLO, 60–95 SYS_GAL, 96–102 SYS_QZS, 103–165 SYS_CMP. For
    /// example, 70 minus 32 is 38, and 38 minus 27 is 11, so 70 gives SYS_GAL with in-system number
    /// 11.
    /// </summary>
    internal static unsafe int satsys(int sat, int* prn)
    {
        int sys = 0; int q = 0;
        // Numbers outside 1–165 give system 0 and in-system number 0.
        if (sat <= 0 || 165 < sat)
        {
            q = 0;
        }
        else if (sat <= 32)
        {
            sys = SYS_GPS;
            q = sat;
        }
        else 
        {
            sat -= 32;
            if (sat <= 27)
            {
                    sys = SYS_GLO;
                    q = sat;
            }
            else
            {
                    sat -= 27;
                    if (sat <= 36)
                    {
                        sys = SYS_GAL;
                        q = sat;
                    }
                    else 
                    { 
                        sat -= 36; 
                        if (sat <= 7) 
                        {
                            sys = SYS_QZS;
                            q = sat;
                        }
                        else
                        { 
                            sat -= 7; 
                            if (sat <= 63) 
                            {
                                sys = SYS_CMP; 
                                q = sat; 
                            }
                            else 
                            {
                                q = 0;
                            }
                        }
                    }
            }
        }
        // A null prn lets callers ask only for the system, and the in-system number is then
        // discarded.
        if (prn != null) 
            *prn = q; 
        return sys;
    }

    /// <summary>
    /// Reverses satsys by adding each block's offset to the in-system number. It returns 0 for a
    /// non-positive or out-of-range number or an unknown system, so satno(SYS_GAL, 11) gives 70.
    /// </summary>
    internal static int satno(int sys, int prn)
    {
        if (prn <= 0)
        {
            return 0;
        }
        switch (sys)
        {
            
            case SYS_GPS:
                if (32 < prn)
                {
                    return 0;
                }
                return prn;
            case SYS_SBS:
                // The unsigned cast checks both bounds in one test: a prn below 120 wraps to a
                // huge value, so only 120–138 pass, and they map to 166–184.
                if ((uint)(prn - 120) <= 18u)
                {
                    return prn + 46;
                }
                return 0;
            case SYS_GLO:
                if (27 < prn)
                {
                    return 0;
                }
                return prn + 32;
            case SYS_GAL:
                if (36 < prn)
                {
                    return 0;
                }
                return prn + 59;
            case SYS_QZS:
                if (7 < prn)
                {
                    return 0;
                }
                return prn + 95;
            case SYS_CMP:
                if (63 < prn)
                {
                    return 0;
                }
                return prn + 102;
    
            default:
            break;
        }
        return 0;
    }

    /// <summary>
    /// Any code not listed returns 0, meaning no system, and the value 32 also maps to SYS_GPS.
    /// </summary>
    internal static int code2sys(sbyte code)
    {
        switch (code)
        {
            case 71:
            case 32:
                return SYS_GPS;
            default:
            break;
        }
        if (code == 82)
        {
            return SYS_GLO;
        }
        if (code == 69)
        {
            return SYS_GAL;
        }
        if (code == 74)
        {
            return SYS_QZS;
        }
        return (code == 67) ? SYS_CMP : 0;
    }

}
