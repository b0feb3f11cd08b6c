/*
 * Allocates matrices from the C runtime heap and converts GPS time to UTC calendar fields or a
 * weekday index. Memory from malloc and calloc lies outside the garbage-collected heap, so it
 * stays allocated until it is freed through the C runtime.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* malloc(ulong size);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* calloc(ulong count, ulong size);

    /// <summary>
    /// Returns null when either dimension is zero or negative, and the contents are left
    /// uninitialized.
    /// </summary>
    internal static unsafe double* mat(int n, int m)
    {
        return (n > 0 && m > 0 ? (double*)malloc((ulong)n * (ulong)m * sizeof(double)) : null);
    }

    ///<summary>
    /// Create a zero-initialized matrix
    ///</summary>
    internal static unsafe double* zeros(int n, int m)
    {
        if (n > 0 && m > 0)
        {
            return (double*)calloc(sizeof(double), (ulong)(n * m));
        }
        else
            return null;
    }

    internal static unsafe int* imat(int n, int m)
    {
        return (n > 0 && m > 0 ? (int*)malloc((ulong)n * (ulong)m * sizeof(int)) : null);
    }

    internal static unsafe void gpstime_utc2epoch(GNSSStruct.gtime_t t, double* ep)
    {
        time2epoch(gpst2utc(t), ep);
    }

    /// <summary>
    /// Gives the day index counted from the week's start, so 200000 s divided by 86400 truncates to
    /// 2. The week argument is not used.
    /// </summary>
    internal static int gpst2dow(int week, double sec)
    {
        return (int)(sec / 86400d);
    }

}
