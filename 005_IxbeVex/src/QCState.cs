/*
 * What the checker keeps besides its plain record: its copy of the navigation data per satellite,
 * the tracking of each satellite (last epoch, ionosphere, the open multipath arc and its moving
 * averages), the disabled satellites, the SNR sums and the .mp file. The record holds it through a
 * GCHandle.
 */
using System.Collections.Generic;
using System.IO;
using CHCQC;
using GNSSStruct;

namespace IxbeVex
{
	internal class QCState
	{
		public List<eph_t>[] eph = new List<eph_t>[satprn_clr.MAXSAT + 1];
		public List<geph_t>[] geph = new List<geph_t>[satprn_clr.MAXSAT + 1];
		public SatTrack[] track = new SatTrack[satprn_clr.MAXSAT + 1];
		public bool[] disabled = new bool[satprn_clr.MAXSAT + 1];
		public HashSet<int> noNav = new HashSet<int>();

		/// <summary>
		/// Azimuth and elevation (degrees) of each satellite at the epoch being processed;
		/// hasAzel is false where no ephemeris covers the epoch.
		/// </summary>
		public double[] az = new double[satprn_clr.MAXSAT + 1];
		public double[] el = new double[satprn_clr.MAXSAT + 1];
		public bool[] hasAzel = new bool[satprn_clr.MAXSAT + 1];

		/// <summary>
		/// SNR sums per band (L1, L2, L5) and side of the threshold elevation.
		/// </summary>
		public double[,] snrSum = new double[3, 2];
		public int[,] snrCount = new int[3, 2];

		public string mpPath;
		public FileStream mpFile;

		public SatTrack Track(int sat)
		{
			if (track[sat] == null)
			{
				track[sat] = new SatTrack();
			}
			return track[sat];
		}
	}

	/// <summary>
	/// One satellite's tracking since its last gap or slip.
	/// </summary>
	internal class SatTrack
	{
		public bool started;
		public gtime_t lastTime;
		public bool ionValid;
		public double lastIon;
		public double arcEle;
		/// <summary>
		/// Points of the open arc with raw MP values; written debiased when the arc closes.
		/// </summary>
		public List<QCMp> arc = new List<QCMp>();
		/// <summary>
		/// The last moveAvePnts MP1 and MP2 values of the arc and their sums.
		/// </summary>
		public Queue<double>[] ma = { new Queue<double>(), new Queue<double>() };
		public double[] maSum = new double[2];
	}
}
