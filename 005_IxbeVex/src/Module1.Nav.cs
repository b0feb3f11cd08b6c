/*
 * The engine's C-style helpers: native memory from the C runtime heap (new/delete), GPS time in
 * gtime_t form, the navigation store (growing ephemeris arrays) and satellite positions from
 * broadcast ephemerides with azimuth and elevation seen from a station.
 */
using System;
using System.Runtime.InteropServices;
using GNSSStruct;
using IxbeVex;

internal partial class Module1
{
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe void free(void* ptr);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe void* realloc(void* ptr, ulong size);

	/// <summary>
	/// Allocates a zero-filled block; throws when the heap is exhausted, as operator new does.
	/// </summary>
	internal static unsafe void* @new(ulong size)
	{
		void* p = calloc(1ul, size);
		if (p == null)
		{
			throw new OutOfMemoryException();
		}
		return p;
	}

	internal static unsafe void delete(void* ptr, ulong size)
	{
		if (ptr != null)
		{
			free(ptr);
		}
	}

	/// <summary>
	/// Copies a managed string into a new C string; null stays null.
	/// </summary>
	internal static unsafe sbyte* strdup(string s)
	{
		if (s == null)
		{
			return null;
		}
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
		sbyte* p = (sbyte*)@new((ulong)bytes.Length + 1ul);
		Marshal.Copy(bytes, 0, (IntPtr)p, bytes.Length);
		return p;
	}

	internal static unsafe string str(sbyte* p)
	{
		if (p == null)
		{
			return "";
		}
		int n = 0;
		while (p[n] != 0)
		{
			n++;
		}
		return new string(p, 0, n, System.Text.Encoding.UTF8);
	}

	#region time

	private static readonly DateTime epoch1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	/// <summary>
	/// GPS week 0 starts 1980-01-06; BDS week 0 (2006-01-01) is GPS week 1356 and BDS time runs
	/// 14 s behind GPS time.
	/// </summary>
	internal const long GPST0 = 315964800L;
	internal const int BDT_WEEK0 = 1356;
	internal const double BDT_GPST = 14.0;

	/// <summary>
	/// GPS - UTC in seconds from each UTC date on.
	/// </summary>
	private static readonly int[,] leaps = {
		{2017, 1, 1, 18}, {2015, 7, 1, 17}, {2012, 7, 1, 16}, {2009, 1, 1, 15}, {2006, 1, 1, 14},
		{1999, 1, 1, 13}, {1997, 7, 1, 12}, {1996, 1, 1, 11}, {1994, 7, 1, 10}, {1993, 7, 1, 9},
		{1992, 7, 1, 8}, {1991, 1, 1, 7}, {1990, 1, 1, 6}, {1988, 1, 1, 5}, {1985, 7, 1, 4},
		{1983, 7, 1, 3}, {1982, 7, 1, 2}, {1981, 7, 1, 1}
	};

	internal static unsafe void time2epoch(gtime_t t, double* ep)
	{
		DateTime d = epoch1970.AddSeconds(t.time);
		ep[0] = d.Year;
		ep[1] = d.Month;
		ep[2] = d.Day;
		ep[3] = d.Hour;
		ep[4] = d.Minute;
		ep[5] = d.Second + t.sec;
	}

	internal static gtime_t gpst2time(int week, double sec)
	{
		gtime_t t = new gtime_t();
		// Seconds far outside the week (as from an unset record) are folded into the week count.
		if (sec < -1e9 || 1e9 < sec)
		{
			sec = 0.0;
		}
		double whole = Math.Floor(sec);
		t.time = GPST0 + 604800L * week + (long)whole;
		t.sec = sec - whole;
		return t;
	}

	internal static unsafe double time2gpst(gtime_t t, int* week)
	{
		long sec = t.time - GPST0;
		long w = sec / 604800L;
		if (sec < 0 && sec % 604800L != 0)
		{
			w--;
		}
		if (week != null)
		{
			*week = (int)w;
		}
		return (double)(sec - w * 604800L) + t.sec;
	}

	/// <summary>
	/// BDS week and second of week to a time on the GPS scale.
	/// </summary>
	internal static gtime_t bdt2time(int week, double sec)
	{
		return timeadd(gpst2time(week + BDT_WEEK0, sec), BDT_GPST);
	}

	internal static gtime_t timeadd(gtime_t t, double sec)
	{
		t.sec += sec;
		double whole = Math.Floor(t.sec);
		t.time += (long)whole;
		t.sec -= whole;
		return t;
	}

	internal static double timediff(gtime_t t1, gtime_t t2)
	{
		return (double)(t1.time - t2.time) + t1.sec - t2.sec;
	}

	internal static gtime_t gpst2utc(gtime_t t)
	{
		for (int i = 0; i < leaps.GetLength(0); i++)
		{
			gtime_t tu = timeadd(t, -leaps[i, 3]);
			DateTime from = new DateTime(leaps[i, 0], leaps[i, 1], leaps[i, 2], 0, 0, 0, DateTimeKind.Utc);
			if (tu.time >= (long)(from - epoch1970).TotalSeconds)
			{
				return tu;
			}
		}
		return t;
	}

	#endregion

	#region navigation store

	/// <summary>
	/// Constructs an empty store in place.
	/// </summary>
	internal static unsafe nav_t* ca(nav_t* nav)
	{
		initnavt(nav);
		return nav;
	}

	internal static unsafe void cd(nav_t* nav)
	{
		freenavt(nav);
	}

	internal static unsafe void initnavt(nav_t* nav)
	{
		if (nav == null)
		{
			return;
		}
		nav->n = nav->nmax = 0;
		nav->ng = nav->ngmax = 0;
		nav->eph = null;
		nav->geph = null;
	}

	internal static unsafe void freenavt(nav_t* nav)
	{
		if (nav == null)
		{
			return;
		}
		if (nav->eph != null)
		{
			free(nav->eph);
		}
		if (nav->geph != null)
		{
			free(nav->geph);
		}
		initnavt(nav);
	}

	/// <summary>
	/// Makes room for one more record in a growing array, doubling it when full; false if no
	/// memory is left.
	/// </summary>
	private static unsafe bool grow<T>(ref T* array, ref int nmax, int n, int first) where T : unmanaged
	{
		if (n < nmax)
		{
			return true;
		}
		int size = nmax <= 0 ? first : nmax * 2;
		T* p = (T*)realloc(array, (ulong)size * (ulong)sizeof(T));
		if (p == null)
		{
			return false;
		}
		array = p;
		nmax = size;
		return true;
	}

	/// <summary>
	/// Appends an ephemeris; false for a store that is missing, a record without satellite
	/// number, or no memory.
	/// </summary>
	internal static unsafe bool addEph(nav_t* nav, eph_t eph)
	{
		if (nav == null || eph.sat <= 0 || !grow(ref nav->eph, ref nav->nmax, nav->n, 256))
		{
			return false;
		}
		nav->eph[nav->n++] = eph;
		return true;
	}

	internal static unsafe bool addGloEph(nav_t* nav, geph_t geph)
	{
		if (nav == null || geph.sat <= 0 || !grow(ref nav->geph, ref nav->ngmax, nav->ng, 64))
		{
			return false;
		}
		nav->geph[nav->ng++] = geph;
		return true;
	}

	/// <summary>
	/// Replaces the record of the same satellite and reference time, or appends it.
	/// </summary>
	internal static unsafe bool setEph(nav_t* nav, eph_t eph)
	{
		for (int i = 0; nav != null && i < nav->n; i++)
		{
			if (nav->eph[i].sat == eph.sat && timediff(nav->eph[i].toe, eph.toe) == 0.0)
			{
				nav->eph[i] = eph;
				return true;
			}
		}
		return addEph(nav, eph);
	}

	internal static unsafe bool setGloEph(nav_t* nav, geph_t geph)
	{
		for (int i = 0; nav != null && i < nav->ng; i++)
		{
			if (nav->geph[i].sat == geph.sat && timediff(nav->geph[i].toe, geph.toe) == 0.0)
			{
				nav->geph[i] = geph;
				return true;
			}
		}
		return addGloEph(nav, geph);
	}

	#endregion

	#region satellite position

	private const double GM_GPS = 3.9860050E14;
	private const double GM_GAL = 3.986004418E14;
	private const double GM_CMP = 3.986004418E14;
	private const double OMGE = 7.2921151467E-5;
	private const double OMGE_CMP = 7.292115E-5;
	private const double GM_GLO = 3.9860044E14;
	private const double RE_GLO = 6378136.0;
	private const double J2_GLO = 1.0826257E-3;
	private const double OMGE_GLO = 7.292115E-5;
	private const double TSTEP_GLO = 60.0;
	internal const double RE_WGS84 = 6378137.0;
	internal const double FE_WGS84 = 1.0 / 298.257223563;

	/// <summary>
	/// Satellite position (ECEF, metres) from a Keplerian broadcast ephemeris. BDS GEO satellites
	/// (C01-C05, C59-C63) are rotated from their inertial frame as the BDS interface document
	/// gives.
	/// </summary>
	internal static unsafe void eph2pos(gtime_t time, eph_t* eph, double* rs)
	{
		int sys = 0;
		int prn = satprn_clr.sat2prn(ref sys, eph->sat);
		double mu = sys == SYS_GAL ? GM_GAL : (sys == SYS_CMP ? GM_CMP : GM_GPS);
		double omge = sys == SYS_CMP ? OMGE_CMP : OMGE;
		double A = eph->A > 0.0 ? eph->A : eph->sqrtA * eph->sqrtA;
		double tk = timediff(time, eph->toe);
		double M = eph->M0 + (Math.Sqrt(mu / (A * A * A)) + eph->deln) * tk;
		double E = M, Ek = 0.0;
		for (int n = 0; Math.Abs(E - Ek) > 1E-13 && n < 30; n++)
		{
			Ek = E;
			E -= (E - eph->e * Math.Sin(E) - M) / (1.0 - eph->e * Math.Cos(E));
		}
		double sinE = Math.Sin(E), cosE = Math.Cos(E);
		double u = Math.Atan2(Math.Sqrt(1.0 - eph->e * eph->e) * sinE, cosE - eph->e) + eph->omg;
		double r = A * (1.0 - eph->e * cosE);
		double i = eph->i0 + eph->idot * tk;
		double sin2u = Math.Sin(2.0 * u), cos2u = Math.Cos(2.0 * u);
		u += eph->cus * sin2u + eph->cuc * cos2u;
		r += eph->crs * sin2u + eph->crc * cos2u;
		i += eph->cis * sin2u + eph->cic * cos2u;
		double x = r * Math.Cos(u), y = r * Math.Sin(u), cosi = Math.Cos(i);
		if (sys == SYS_CMP && (prn <= 5 || prn >= 59))
		{
			double O = eph->OMG0 + eph->OMGd * tk - omge * eph->toes;
			double sinO = Math.Sin(O), cosO = Math.Cos(O);
			double xg = x * cosO - y * cosi * sinO;
			double yg = x * sinO + y * cosi * cosO;
			double zg = y * Math.Sin(i);
			double sino = Math.Sin(omge * tk), coso = Math.Cos(omge * tk);
			double sin5 = Math.Sin(-5.0 * Math.PI / 180.0), cos5 = Math.Cos(-5.0 * Math.PI / 180.0);
			rs[0] = xg * coso + yg * sino * cos5 + zg * sino * sin5;
			rs[1] = -xg * sino + yg * coso * cos5 + zg * coso * sin5;
			rs[2] = -yg * sin5 + zg * cos5;
		}
		else
		{
			double O = eph->OMG0 + (eph->OMGd - omge) * tk - omge * eph->toes;
			double sinO = Math.Sin(O), cosO = Math.Cos(O);
			rs[0] = x * cosO - y * cosi * sinO;
			rs[1] = x * sinO + y * cosi * cosO;
			rs[2] = y * Math.Sin(i);
		}
	}

	/// <summary>
	/// Derivative of the GLONASS state (position, velocity) under the PZ-90 central field with
	/// J2, Earth rotation and the broadcast lunisolar acceleration.
	/// </summary>
	private static unsafe void deq(double* x, double* xdot, double* acc)
	{
		double r2 = x[0] * x[0] + x[1] * x[1] + x[2] * x[2];
		double r3 = r2 * Math.Sqrt(r2), omg2 = OMGE_GLO * OMGE_GLO;
		if (r2 <= 0.0)
		{
			for (int k = 0; k < 6; k++)
			{
				xdot[k] = 0.0;
			}
			return;
		}
		double a = 1.5 * J2_GLO * GM_GLO * RE_GLO * RE_GLO / r2 / r3;
		double b = 5.0 * x[2] * x[2] / r2;
		double c = -GM_GLO / r3 - a * (1.0 - b);
		xdot[0] = x[3];
		xdot[1] = x[4];
		xdot[2] = x[5];
		xdot[3] = (c + omg2) * x[0] + 2.0 * OMGE_GLO * x[4] + acc[0];
		xdot[4] = (c + omg2) * x[1] - 2.0 * OMGE_GLO * x[3] + acc[1];
		xdot[5] = (c - 2.0 * a) * x[2] + acc[2];
	}

	/// <summary>
	/// One fourth-order Runge-Kutta step of t seconds.
	/// </summary>
	private static unsafe void glorbit(double t, double* x, double* acc)
	{
		double* k1 = stackalloc double[6];
		double* k2 = stackalloc double[6];
		double* k3 = stackalloc double[6];
		double* k4 = stackalloc double[6];
		double* w = stackalloc double[6];
		deq(x, k1, acc);
		for (int i = 0; i < 6; i++) w[i] = x[i] + k1[i] * t / 2.0;
		deq(w, k2, acc);
		for (int i = 0; i < 6; i++) w[i] = x[i] + k2[i] * t / 2.0;
		deq(w, k3, acc);
		for (int i = 0; i < 6; i++) w[i] = x[i] + k3[i] * t;
		deq(w, k4, acc);
		for (int i = 0; i < 6; i++) x[i] += (k1[i] + 2.0 * k2[i] + 2.0 * k3[i] + k4[i]) * t / 6.0;
	}

	/// <summary>
	/// GLONASS satellite position by integrating the broadcast state from toe to time.
	/// </summary>
	internal static unsafe void geph2pos(gtime_t time, geph_t* geph, double* rs)
	{
		double* x = stackalloc double[6];
		double t = timediff(time, geph->toe);
		for (int i = 0; i < 3; i++)
		{
			x[i] = geph->pos[i];
			x[i + 3] = geph->vel[i];
		}
		for (double tt = t < 0.0 ? -TSTEP_GLO : TSTEP_GLO; Math.Abs(t) > 1E-9; t -= tt)
		{
			if (Math.Abs(t) < TSTEP_GLO)
			{
				tt = t;
			}
			glorbit(tt, x, geph->acc);
		}
		for (int i = 0; i < 3; i++)
		{
			rs[i] = x[i];
		}
	}

	/// <summary>
	/// Geodetic latitude and longitude (rad) and height (m) of an ECEF position.
	/// </summary>
	internal static unsafe void ecef2pos(double* r, double* pos)
	{
		double e2 = FE_WGS84 * (2.0 - FE_WGS84), r2 = r[0] * r[0] + r[1] * r[1];
		double z, zk, v = RE_WGS84, sinp;
		for (z = r[2], zk = 0.0; Math.Abs(z - zk) >= 1E-4;)
		{
			zk = z;
			sinp = z / Math.Sqrt(r2 + z * z);
			v = RE_WGS84 / Math.Sqrt(1.0 - e2 * sinp * sinp);
			z = r[2] + v * e2 * sinp;
		}
		pos[0] = r2 > 1E-12 ? Math.Atan(z / Math.Sqrt(r2)) : (r[2] > 0.0 ? Math.PI / 2.0 : -Math.PI / 2.0);
		pos[1] = r2 > 1E-12 ? Math.Atan2(r[1], r[0]) : 0.0;
		pos[2] = Math.Sqrt(r2 + z * z) - v;
	}

	/// <summary>
	/// Azimuth [0, 2pi) and elevation (rad) of a satellite at rs seen from the station at rr,
	/// whose geodetic position is pos.
	/// </summary>
	internal static unsafe void satazel(double* pos, double* rr, double* rs, double* azel)
	{
		double ex = rs[0] - rr[0], ey = rs[1] - rr[1], ez = rs[2] - rr[2];
		double r = Math.Sqrt(ex * ex + ey * ey + ez * ez);
		double sinp = Math.Sin(pos[0]), cosp = Math.Cos(pos[0]);
		double sinl = Math.Sin(pos[1]), cosl = Math.Cos(pos[1]);
		double e = -sinl * ex + cosl * ey;
		double n = -sinp * cosl * ex - sinp * sinl * ey + cosp * ez;
		double u = cosp * cosl * ex + cosp * sinl * ey + sinp * ez;
		double az = Math.Atan2(e, n);
		azel[0] = az < 0.0 ? az + 2.0 * Math.PI : az;
		azel[1] = r > 0.0 ? Math.Asin(u / r) : 0.0;
	}

	#endregion
}
