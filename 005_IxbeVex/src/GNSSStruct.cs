/*
 * The engine's native GNSS records: a time, broadcast ephemerides (Keplerian and GLONASS), the
 * navigation store and one epoch of observations. Each has the size its wrapper allocates, and the
 * field a wrapper reads at offset zero stays the first field.
 */
using System.Runtime.InteropServices;

namespace GNSSStruct
{
	/// <summary>
	/// Whole seconds since 1970-01-01 in time plus the fraction in sec (16 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	public struct gtime_t
	{
		public long time;
		public double sec;
	}

	/// <summary>
	/// GPS, BDS or Galileo broadcast ephemeris (320 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 320)]
	public unsafe struct eph_t
	{
		public int sat;
		public int iode;
		public int iodc;
		public int sva;
		public int svh;
		public int week;
		public int code;
		public int flag;
		public gtime_t toe;
		public gtime_t toc;
		public gtime_t ttr;
		public double A;
		public double e;
		public double i0;
		public double OMG0;
		public double omg;
		public double M0;
		public double deln;
		public double OMGd;
		public double idot;
		public double crc;
		public double crs;
		public double cuc;
		public double cus;
		public double cic;
		public double cis;
		public double toes;
		public double fit;
		public double f0;
		public double f1;
		public double f2;
		public fixed double tgd[4];
		public double sqrtA;
		public double tocs;
	}

	/// <summary>
	/// GLONASS broadcast ephemeris: position, velocity and lunisolar acceleration in metres at
	/// toe (152 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 152)]
	public unsafe struct geph_t
	{
		public int sat;
		public int iode;
		public int frq;
		public int svh;
		public int sva;
		public int age;
		public gtime_t toe;
		public gtime_t tof;
		public fixed double pos[3];
		public fixed double vel[3];
		public fixed double acc[3];
		public double taun;
		public double gamn;
		public double dtaun;
	}

	/// <summary>
	/// The navigation store (231024 bytes): growing arrays of ephemerides allocated from the C
	/// runtime heap.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 231024)]
	public unsafe struct nav_t
	{
		public int n;
		public int nmax;
		public int ng;
		public int ngmax;
		public eph_t* eph;
		public geph_t* geph;
	}

	/// <summary>
	/// One satellite's observation at one epoch (224 bytes). Slots 0, 1 and 2 are the first,
	/// second and fifth frequency; L in cycles, P in metres, SNR in dB-Hz.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 224)]
	public unsafe struct obsd_t
	{
		public gtime_t time;
		public byte sat;
		public byte rcv;
		public fixed byte SNR[6];
		public fixed byte LLI[6];
		public fixed byte code[6];
		public fixed double L[6];
		public fixed double P[6];
		public fixed float D[6];
	}

	/// <summary>
	/// One epoch: n observations in data (14344 bytes, room for MAXOBS = 64).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 14344)]
	public unsafe struct obs_t
	{
		public const int MAXOBS = 64;
		public int n;
		public int nmax;
		public fixed byte data[MAXOBS * 224];
	}
}
