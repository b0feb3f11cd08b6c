/*
 * The quality-check engine. Epochs come in one at a time (fm); for each one the checker finds
 * every satellite's azimuth and elevation from the navigation data and the station position,
 * counts possible and complete observations above the elevation mask, tracks the geometry-free
 * ionosphere (IOD) and the MP1/MP2/MP5 code multipath per continuous arc, counts slips above and
 * below the mask and sums the SNR per band on each side of the threshold elevation. fn closes
 * the open arcs and fills the result; each closed arc's multipath, debiased by the arc mean, goes
 * to the .mp file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using CHCQC;
using GNSSStruct;
using IxbeVex;

internal partial class Module1
{
	private const double CLIGHT = 299792458.0;
	private const double OSR_NOSLIP = 99999999.0;

	#region records

	/// <summary>
	/// Constructs settings in place with the defaults of the application's settings.
	/// </summary>
	internal static unsafe QCSettingParam* ce(QCSettingParam* set)
	{
		set->isCheckSNR = 1;
		set->satSys = SYS_GPS | SYS_GLO | SYS_CMP;
		set->ephType = (int)Eph.EPH_BROAD;
		set->nFreq = 2;
		set->slipThreshold = 400;
		set->elevMask = 10.0;
		set->maxMp1Rms = 0.5;
		set->maxMp2Rms = 0.6;
		set->maxMp5Rms = 0.5;
		set->dataUseThreshold = 0.95;
		set->interval = 1.0;
		set->snrGPSL1Min = set->snrGLOL1Min = set->snrBDSL1Min = 48.0;
		set->snrGPSL2Min = set->snrGLOL2Min = set->snrBDSL2Min = 36.0;
		set->snrGPSL5Min = set->snrGLOL3Min = set->snrBDSL3Min = 45.0;
		set->numSatGPSSNR1 = set->numSatGPSSNR2 = set->numSatGPSSNR5 = 2;
		set->numSatGLOSNR1 = set->numSatGLOSNR2 = set->numSatGLOSNR3 = 2;
		set->numSatBDSSNR1 = set->numSatBDSSNR2 = set->numSatBDSSNR3 = 2;
		set->gpsL1 = set->gpsL2 = set->gpsL5 = 1;
		set->gloG1 = set->gloG2 = set->gloG3 = 1;
		set->bdsB1 = set->bdsB2 = set->bdsB3 = 1;
		set->disableSats = strdup("");
		return set;
	}

	/// <summary>
	/// Destructs settings: frees the disabled-satellite string.
	/// </summary>
	internal static unsafe void cf(QCSettingParam* set)
	{
		if (set->disableSats != null)
		{
			free(set->disableSats);
			set->disableSats = null;
		}
	}

	/// <summary>
	/// Assigns settings, with a copy of the string of its own.
	/// </summary>
	internal static unsafe void cg(QCSettingParam* dst, QCSettingParam* src)
	{
		if (dst == src)
		{
			return;
		}
		cf(dst);
		*dst = *src;
		dst->disableSats = strdup(str(src->disableSats));
	}

	/// <summary>
	/// Constructs SNR statistics in place: 900 s SNR interval, 30 degree threshold.
	/// </summary>
	internal static unsafe QCSnr* bz(QCSnr* snr)
	{
		*snr = new QCSnr();
		snr->snrInterv = 900;
		snr->degThreshold = 30;
		return snr;
	}

	private static unsafe void initprc(QCProcParam* prc)
	{
		prc->minSNR = 0.0;
		prc->dataGap = 242.0;
		prc->msecTolerance = 0.01;
		prc->moveAvePnts = 50;
		prc->minEpoch = 2;
		prc->expectedMp1Rms = 0.5;
		prc->expectedMp2Rms = 0.65;
		prc->slipSigma = 4.0;
		prc->mp1SlipThreshold = 2.0;
		prc->mp2SlipThreshold = 2.6;
		prc->iodThreshold = 400.0;
		prc->interpolationDt = 300.0;
		prc->intervalSNR = 900.0;
	}

	private static unsafe void initresult(QualityCheck* qc)
	{
		qc->result = new QCResult();
		qc->result.errCode = -7;
		bz(&qc->result.snr);
		qc->nepoch = 0;
	}

	#endregion

	#region checker

	private static unsafe QCState state(QualityCheck* qc)
	{
		return (QCState)GCHandle.FromIntPtr(qc->state).Target;
	}

	private static unsafe QCSatellite* satrec(QualityCheck* qc, int sat)
	{
		QCSatellite* s = (QCSatellite*)qc->result.sats + (sat - 1);
		s->sat = sat;
		return s;
	}

	/// <summary>
	/// Constructs a checker in place: default settings and constants, an empty result.
	/// </summary>
	internal static unsafe QualityCheck* fc(QualityCheck* qc)
	{
		qc->state = GCHandle.ToIntPtr(GCHandle.Alloc(new QCState()));
		ce(&qc->set);
		initprc(&qc->prc);
		initresult(qc);
		return qc;
	}

	internal static unsafe void fd(QualityCheck* qc)
	{
		fk(qc);
		GCHandle.FromIntPtr(qc->state).Free();
		qc->state = IntPtr.Zero;
		cf(&qc->set);
	}

	/// <summary>
	/// SetQCParam: copies the settings and reads the disabled satellites ("G01;R05;C11").
	/// </summary>
	internal static unsafe void fe(QualityCheck* qc, QCSettingParam* set)
	{
		cg(&qc->set, set);
		QCState st = state(qc);
		Array.Clear(st.disabled, 0, st.disabled.Length);
		foreach (string item in str(set->disableSats).Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int prn;
			if (item.Length > 1 && int.TryParse(item.Substring(1), out prn))
			{
				int sat = satprn_clr.prn2sat(code2sys((sbyte)char.ToUpperInvariant(item[0])), prn);
				st.disabled[sat] = sat > 0;
			}
		}
	}

	/// <summary>
	/// FreeQCNavMem: drops the checker's copy of the navigation data.
	/// </summary>
	internal static unsafe void ff(QualityCheck* qc)
	{
		QCState st = state(qc);
		Array.Clear(st.eph, 0, st.eph.Length);
		Array.Clear(st.geph, 0, st.geph.Length);
	}

	/// <summary>
	/// SetNavData: copies the store's ephemerides per satellite.
	/// </summary>
	internal static unsafe void fg(QualityCheck* qc, nav_t* nav)
	{
		ff(qc);
		QCState st = state(qc);
		for (int i = 0; i < nav->n; i++)
		{
			int sat = nav->eph[i].sat;
			if (sat > 0 && sat <= satprn_clr.MAXSAT)
			{
				(st.eph[sat] ?? (st.eph[sat] = new List<eph_t>())).Add(nav->eph[i]);
			}
		}
		for (int i = 0; i < nav->ng; i++)
		{
			int sat = nav->geph[i].sat;
			if (sat > 0 && sat <= satprn_clr.MAXSAT)
			{
				(st.geph[sat] ?? (st.geph[sat] = new List<geph_t>())).Add(nav->geph[i]);
			}
		}
	}

	internal static unsafe void fh(QualityCheck* qc, double x, double y, double z)
	{
		qc->pos[0] = x;
		qc->pos[1] = y;
		qc->pos[2] = z;
	}

	/// <summary>
	/// OpenMpFile: 1 creates the .mp file for writing, 0 opens it for reading. Without a path
	/// nothing is opened.
	/// </summary>
	internal static unsafe void fi(QualityCheck* qc, int readOrWrite)
	{
		QCState st = state(qc);
		fk(qc);
		if (string.IsNullOrEmpty(st.mpPath))
		{
			return;
		}
		if (readOrWrite == 1)
		{
			st.mpFile = new FileStream(st.mpPath, FileMode.Create, FileAccess.Write);
		}
		else if (File.Exists(st.mpPath))
		{
			st.mpFile = new FileStream(st.mpPath, FileMode.Open, FileAccess.Read);
		}
		qc->mpFileMode = st.mpFile == null ? 0 : (readOrWrite == 1 ? 1 : 2);
	}

	/// <summary>
	/// SetMpFullFilePath.
	/// </summary>
	internal static unsafe void fj(QualityCheck* qc, string path)
	{
		state(qc).mpPath = path;
	}

	/// <summary>
	/// CloseMpFile.
	/// </summary>
	internal static unsafe void fk(QualityCheck* qc)
	{
		QCState st = state(qc);
		if (st.mpFile != null)
		{
			st.mpFile.Dispose();
			st.mpFile = null;
		}
		qc->mpFileMode = 0;
	}

	/// <summary>
	/// Reads the next multipath record of a .mp file opened for reading; false at its end.
	/// </summary>
	internal static unsafe bool fl(QualityCheck* qc, QCMp* mp)
	{
		QCState st = state(qc);
		if (qc->mpFileMode != 2)
		{
			return false;
		}
		byte[] buf = new byte[sizeof(QCMp)];
		int n = 0, k;
		while (n < buf.Length && (k = st.mpFile.Read(buf, n, buf.Length - n)) > 0)
		{
			n += k;
		}
		if (n < buf.Length)
		{
			return false;
		}
		Marshal.Copy(buf, 0, (IntPtr)mp, buf.Length);
		return true;
	}

	private static unsafe void writemp(QualityCheck* qc, QCState st, QCMp rec)
	{
		if (qc->mpFileMode != 1)
		{
			return;
		}
		byte[] buf = new byte[sizeof(QCMp)];
		Marshal.Copy((IntPtr)(&rec), buf, 0, buf.Length);
		st.mpFile.Write(buf, 0, buf.Length);
	}

	#endregion

	#region geometry and signals

	private static unsafe bool selected(QualityCheck* qc, QCState st, int sat)
	{
		int sys = 0;
		satprn_clr.sat2prn(ref sys, sat);
		return sys != 0 && (qc->set.satSys & sys) != 0 && !st.disabled[sat];
	}

	/// <summary>
	/// Index of the record whose toe is nearest to t, at most dmax seconds away; -1 if none.
	/// </summary>
	private static int nearest<T>(List<T> list, Func<T, gtime_t> toe, gtime_t t, double dmax)
	{
		int best = -1;
		for (int i = 0; list != null && i < list.Count; i++)
		{
			double d = Math.Abs(timediff(t, toe(list[i])));
			if (d <= dmax)
			{
				dmax = d;
				best = i;
			}
		}
		return best;
	}

	/// <summary>
	/// Azimuth and elevation in degrees from the ephemeris nearest in time; false if no
	/// ephemeris of the satellite lies within its validity (4 h GPS/Galileo, 6 h BDS, 1 h
	/// GLONASS).
	/// </summary>
	private static unsafe bool satazel(QualityCheck* qc, QCState st, int sat, gtime_t t, out double az, out double el)
	{
		double* rs = stackalloc double[3];
		double* pos = stackalloc double[3];
		double* azel = stackalloc double[2];
		az = el = 0.0;
		int sys = 0;
		satprn_clr.sat2prn(ref sys, sat);
		if (sys == SYS_GLO)
		{
			int i = nearest(st.geph[sat], g => g.toe, t, 3600.0);
			if (i < 0)
			{
				return false;
			}
			geph_t geph = st.geph[sat][i];
			geph2pos(t, &geph, rs);
		}
		else
		{
			int i = nearest(st.eph[sat], e => e.toe, t, sys == SYS_CMP ? 21600.0 : 14400.0);
			if (i < 0)
			{
				return false;
			}
			eph_t eph = st.eph[sat][i];
			eph2pos(t, &eph, rs);
		}
		ecef2pos(qc->pos, pos);
		satazel(pos, qc->pos, rs, azel);
		az = azel[0] * 180.0 / Math.PI;
		el = azel[1] * 180.0 / Math.PI;
		return true;
	}

	/// <summary>
	/// Carrier frequency (Hz) of slot 0, 1 or 2 (first, second, fifth frequency); 0 if unknown,
	/// as for a GLONASS satellite without ephemeris, which gives the channel.
	/// </summary>
	private static double freq(QCState st, int sat, int slot)
	{
		int sys = 0;
		satprn_clr.sat2prn(ref sys, sat);
		switch (sys)
		{
			case SYS_GPS:
				return slot == 0 ? 1.57542E9 : (slot == 1 ? 1.22760E9 : 1.17645E9);
			case SYS_GAL:
				return slot == 0 ? 1.57542E9 : (slot == 1 ? 1.20714E9 : 1.17645E9);
			case SYS_CMP:
				return slot == 0 ? 1.561098E9 : (slot == 1 ? 1.20714E9 : 1.26852E9);
			case SYS_GLO:
				if (st.geph[sat] == null || st.geph[sat].Count == 0)
				{
					return 0.0;
				}
				int k = st.geph[sat][0].frq;
				return slot == 0 ? 1.602E9 + 0.5625E6 * k : (slot == 1 ? 1.246E9 + 0.4375E6 * k : 1.202025E9);
		}
		return 0.0;
	}

	private static unsafe bool bandOn(QualityCheck* qc, int sat, int slot)
	{
		int sys = 0;
		satprn_clr.sat2prn(ref sys, sat);
		QCSettingParam* s = &qc->set;
		switch (sys)
		{
			case SYS_GLO:
				return (slot == 0 ? s->gloG1 : (slot == 1 ? s->gloG2 : s->gloG3)) != 0;
			case SYS_CMP:
				return (slot == 0 ? s->bdsB1 : (slot == 1 ? s->bdsB2 : s->bdsB3)) != 0;
			default:
				return (slot == 0 ? s->gpsL1 : (slot == 1 ? s->gpsL2 : s->gpsL5)) != 0;
		}
	}

	/// <summary>
	/// Code multipath of code slot a from phases a and b: with alpha = (fa/fb)^2,
	/// MPa = Pa - (1 + 2/(alpha-1)) la La + 2/(alpha-1) lb Lb when code is on the first of
	/// the pair, MPb = Pb - 2alpha/(alpha-1) la La + (2alpha/(alpha-1) - 1) lb Lb when it is on
	/// the second. Geometry and ionosphere cancel, leaving multipath plus a constant per arc.
	/// </summary>
	private static double mpcomb(double fa, double fb, double La, double Lb, double P, bool codeOnFirst)
	{
		double alpha = (fa / fb) * (fa / fb);
		double la = CLIGHT / fa * La, lb = CLIGHT / fb * Lb;
		if (codeOnFirst)
		{
			return P - (1.0 + 2.0 / (alpha - 1.0)) * la + 2.0 / (alpha - 1.0) * lb;
		}
		return P - 2.0 * alpha / (alpha - 1.0) * la + (2.0 * alpha / (alpha - 1.0) - 1.0) * lb;
	}

	/// <summary>
	/// Counts the possible observations of one epoch time: every selected satellite with
	/// navigation data above 0 degrees and above the mask.
	/// </summary>
	private static unsafe void countPossible(QualityCheck* qc, QCState st, gtime_t t, bool keep)
	{
		for (int sat = 1; sat <= satprn_clr.MAXSAT; sat++)
		{
			double az = 0.0, el = 0.0;
			bool ok = selected(qc, st, sat) && satazel(qc, st, sat, t, out az, out el);
			if (keep)
			{
				st.hasAzel[sat] = ok;
			}
			if (!ok)
			{
				continue;
			}
			if (keep)
			{
				st.az[sat] = az;
				st.el[sat] = el;
			}
			if (el >= 0.0)
			{
				qc->result.numOfPossObsAbvZero++;
				satrec(qc, sat)->numOfPossAbvZero++;
			}
			if (el >= qc->set.elevMask)
			{
				qc->result.numOfPossObsAbvEM++;
				satrec(qc, sat)->numOfPossEM++;
			}
		}
	}

	#endregion

	#region arcs and slips

	/// <summary>
	/// Closes a satellite's arc: each MP with at least minEpoch points above the mask is debiased
	/// by its arc mean, added to the satellite's statistics and written to the .mp file.
	/// </summary>
	private static unsafe void closeArc(QualityCheck* qc, QCState st, int sat, SatTrack tr)
	{
		if (tr.arc.Count > 0)
		{
			QCSatellite* s = satrec(qc, sat);
			double[] mean = new double[3];
			bool[] use = new bool[3];
			for (int k = 0; k < 3; k++)
			{
				int n = 0;
				double sum = 0.0;
				foreach (QCMp p in tr.arc)
				{
					if ((p.valid & (1 << k)) != 0 && p.el >= qc->set.elevMask)
					{
						sum += k == 0 ? p.mp1 : (k == 1 ? p.mp2 : p.mp5);
						n++;
					}
				}
				use[k] = n > 0 && n >= qc->prc.minEpoch;
				mean[k] = n > 0 ? sum / n : 0.0;
			}
			foreach (QCMp p in tr.arc)
			{
				if (p.el < qc->set.elevMask)
				{
					continue;
				}
				QCMp rec = p;
				rec.valid = 0;
				for (int k = 0; k < 3; k++)
				{
					if (!use[k] || (p.valid & (1 << k)) == 0)
					{
						continue;
					}
					double v = k == 0 ? p.mp1 : (k == 1 ? p.mp2 : p.mp5);
					double d = v - mean[k];
					s->mpCount[k]++;
					s->mpSum[k] += v;
					s->mpSumSq[k] += d * d;
					if (k == 0) rec.mp1 = d; else if (k == 1) rec.mp2 = d; else rec.mp5 = d;
					rec.valid |= (byte)(1 << k);
				}
				if (rec.valid != 0)
				{
					writemp(qc, st, rec);
				}
			}
		}
		tr.arc.Clear();
		for (int k = 0; k < 2; k++)
		{
			tr.ma[k].Clear();
			tr.maSum[k] = 0.0;
		}
	}

	/// <summary>
	/// Tracks one observation: a gap longer than dataGap starts a new arc; an IOD above
	/// iodThreshold (cm/min) or an MP1/MP2 off its moving average by more than its threshold is a
	/// slip, counted once above or below the mask, and also starts a new arc.
	/// </summary>
	private static unsafe void track(QualityCheck* qc, QCState st, obsd_t* o, gtime_t t, double az, double el)
	{
		int sat = o->sat;
		SatTrack tr = st.Track(sat);
		QCSatellite* s = satrec(qc, sat);
		bool above = el >= qc->set.elevMask;
		double dt = tr.started ? timediff(t, tr.lastTime) : 0.0;
		if (!tr.started || dt > qc->prc.dataGap || dt <= 0.0)
		{
			closeArc(qc, st, sat, tr);
			tr.ionValid = false;
			tr.started = true;
			tr.arcEle = el;
			dt = 0.0;
		}

		double f1 = freq(st, sat, 0), f2 = freq(st, sat, 1), f5 = freq(st, sat, 2);
		bool has1 = f1 > 0.0 && o->L[0] != 0.0 && o->P[0] != 0.0 && bandOn(qc, sat, 0);
		bool has2 = f2 > 0.0 && o->L[1] != 0.0 && o->P[1] != 0.0 && bandOn(qc, sat, 1);
		bool has5 = f5 > 0.0 && o->L[2] != 0.0 && o->P[2] != 0.0 && bandOn(qc, sat, 2);

		// Geometry-free ionosphere on the first frequency, from L1 with L2, or with L5 if L2 is
		// missing.
		bool ionNow = false;
		double ion = 0.0;
		if (f1 > 0.0 && o->L[0] != 0.0 && (has2 || has5))
		{
			int b = has2 ? 1 : 2;
			double fb = has2 ? f2 : f5;
			double alpha = (f1 / fb) * (f1 / fb);
			ion = (CLIGHT / f1 * o->L[0] - CLIGHT / fb * o->L[b]) / (alpha - 1.0);
			ionNow = true;
		}
		bool iodSlip = dt > 0.0 && tr.ionValid && ionNow
			&& Math.Abs(ion - tr.lastIon) / dt * 6000.0 > qc->prc.iodThreshold;

		QCMp rec = new QCMp();
		rec.sat = sat;
		rec.time = t;
		rec.az = az;
		rec.el = el;
		if (has1 && has2)
		{
			rec.mp1 = mpcomb(f1, f2, o->L[0], o->L[1], o->P[0], true);
			rec.mp2 = mpcomb(f1, f2, o->L[0], o->L[1], o->P[1], false);
			rec.valid |= 3;
		}
		if (has1 && has5)
		{
			rec.mp5 = mpcomb(f1, f5, o->L[0], o->L[2], o->P[2], false);
			rec.valid |= 4;
		}

		double[] thr = { qc->prc.mp1SlipThreshold, qc->prc.mp2SlipThreshold };
		for (int k = 0; k < 2; k++)
		{
			int n = tr.ma[k].Count;
			if ((rec.valid & (1 << k)) != 0 && n >= qc->prc.minEpoch && n > 0)
			{
				double v = k == 0 ? rec.mp1 : rec.mp2;
				if (Math.Abs(v - tr.maSum[k] / n) > thr[k])
				{
					if (k == 0) rec.mp1Slip = 1; else rec.mp2Slip = 1;
				}
			}
		}
		bool mpSlip = rec.mp1Slip != 0 || rec.mp2Slip != 0;

		if (iodSlip || mpSlip)
		{
			rec.mslip = 1;
			if (above)
			{
				s->numOfSlipAbvEM++;
				qc->result.numOfIODOrMpSlipAbvEM++;
				if (iodSlip)
				{
					s->numOfIodSlipAbvEM++;
					qc->result.numOfIodSlipAbvEM++;
				}
			}
			else
			{
				s->numOfSlipBlwEM++;
				qc->result.numOfIODOrMpSlipBlwEM++;
				if (iodSlip)
				{
					s->numOfIodSlipBlwEM++;
					qc->result.numOfIodSlipBlwEM++;
				}
			}
			closeArc(qc, st, sat, tr);
			tr.arcEle = el;
		}

		rec.arcEle = tr.arcEle;
		tr.arc.Add(rec);
		for (int k = 0; k < 2; k++)
		{
			if ((rec.valid & (1 << k)) == 0)
			{
				continue;
			}
			double v = k == 0 ? rec.mp1 : rec.mp2;
			tr.ma[k].Enqueue(v);
			tr.maSum[k] += v;
			if (tr.ma[k].Count > qc->prc.moveAvePnts)
			{
				tr.maSum[k] -= tr.ma[k].Dequeue();
			}
		}
		tr.lastTime = t;
		tr.lastIon = ion;
		tr.ionValid = ionNow;
	}

	#endregion

	#region epochs and result

	/// <summary>
	/// QCProcessEpoch. The epoch time is that of the first observation; an epoch not later than
	/// the previous one is skipped. Epochs missing since the previous one still count their
	/// possible observations. The epoch is passed by reference: Mono refuses a 14344-byte
	/// argument by value.
	/// </summary>
	internal static unsafe void fm(QualityCheck* qc, in obs_t obs)
	{
		fixed (obs_t* po = &obs)
		{
			fm(qc, po);
		}
	}

	private static unsafe void fm(QualityCheck* qc, obs_t* obs)
	{
		QCState st = state(qc);
		obsd_t* data = (obsd_t*)obs->data;
		int n = Math.Min(obs->n, obs_t.MAXOBS);
		if (n <= 0)
		{
			return;
		}
		gtime_t t = data[0].time;
		if (qc->nepoch > 0)
		{
			double dt = timediff(t, qc->lastTime);
			if (dt <= 0.0)
			{
				return;
			}
			if (qc->set.interval > 0.0)
			{
				qc->interval = qc->set.interval;
			}
			else if (qc->interval <= 0.0 || dt < qc->interval)
			{
				qc->interval = dt;
			}
			int nmiss = (int)Math.Round(dt / qc->interval) - 1;
			for (int m = 1; m <= nmiss; m++)
			{
				countPossible(qc, st, timeadd(qc->lastTime, m * qc->interval), false);
			}
		}
		else
		{
			qc->firstTime = t;
			qc->interval = qc->set.interval;
		}
		countPossible(qc, st, t, true);

		bool epochComplete = false;
		int nFreq = Math.Max(1, Math.Min(3, qc->set.nFreq));
		for (int i = 0; i < n; i++)
		{
			obsd_t* o = data + i;
			int sat = o->sat;
			if (sat <= 0 || sat > satprn_clr.MAXSAT || !selected(qc, st, sat))
			{
				continue;
			}
			if (!st.hasAzel[sat])
			{
				st.noNav.Add(sat);
				continue;
			}
			double el = st.el[sat];
			QCSatellite* s = satrec(qc, sat);
			bool complete = true;
			for (int k = 0; k < nFreq; k++)
			{
				if (bandOn(qc, sat, k) && (o->L[k] == 0.0 || o->P[k] == 0.0))
				{
					complete = false;
				}
			}
			bool deleted = qc->prc.minSNR > 0.0 && o->SNR[0] < qc->prc.minSNR;
			if (el >= qc->set.elevMask)
			{
				s->numOfAbvEM++;
				qc->result.greaterEMNumT++;
				for (int k = 0; k < 3; k++)
				{
					if (!bandOn(qc, sat, k))
					{
						continue;
					}
					if (k == 0) s->numOfPossL1++; else if (k == 1) s->numOfPossL2++; else s->numOfPossL5++;
					if (o->L[k] != 0.0)
					{
						if (k == 0) s->numOfActualL1++; else if (k == 1) s->numOfActualL2++; else s->numOfActualL5++;
					}
				}
				if (deleted)
				{
					s->numOfDelAbvEM++;
					qc->result.numOfDelObsAbvEM++;
				}
				else if (complete)
				{
					s->numOfCmpltAbvEM++;
					qc->result.numOfCmpltObsAbvEM++;
				}
				if (qc->set.isCheckSNR != 0)
				{
					int side = el < qc->result.snr.degThreshold ? 0 : 1;
					for (int k = 0; k < 3; k++)
					{
						if (o->SNR[k] > 0 && bandOn(qc, sat, k))
						{
							st.snrSum[k, side] += o->SNR[k];
							st.snrCount[k, side]++;
						}
					}
				}
			}
			epochComplete |= complete && !deleted;
			track(qc, st, o, t, st.az[sat], el);
		}
		if (epochComplete)
		{
			qc->result.numOfCmpltObsEpoch++;
		}
		qc->lastTime = t;
		qc->nepoch++;
	}

	/// <summary>
	/// GetQCResult: closes the open arcs and fills the totals; the checker keeps the record.
	/// </summary>
	internal static unsafe QCResult* fn(QualityCheck* qc)
	{
		QCState st = state(qc);
		QCResult* r = &qc->result;
		fp(qc);

		r->nsat = 0;
		double[] rmsSum = new double[3];
		int[] rmsN = new int[3];
		for (int sat = 1; sat <= QCResult.MAXSAT; sat++)
		{
			QCSatellite* s = (QCSatellite*)r->sats + (sat - 1);
			if (s->sat == 0)
			{
				continue;
			}
			r->nsat++;
			double* mean = &s->meanMp1;
			double* rms = &s->mp1Rms;
			for (int k = 0; k < 3; k++)
			{
				long c = s->mpCount[k];
				mean[k] = c > 0 ? s->mpSum[k] / c : 0.0;
				rms[k] = c > 0 ? Math.Sqrt(s->mpSumSq[k] / c) : 0.0;
				if (c > 0)
				{
					rmsSum[k] += rms[k];
					rmsN[k]++;
				}
			}
			s->mpStaticNum = s->mpCount[0];
		}
		r->meanRmsMp1 = rmsN[0] > 0 ? rmsSum[0] / rmsN[0] : 0.0;
		r->meanRmsMp2 = rmsN[1] > 0 ? rmsSum[1] / rmsN[1] : 0.0;
		r->meanRmsMp5 = rmsN[2] > 0 ? rmsSum[2] / rmsN[2] : 0.0;

		r->numOfSvsWithNoNav = st.noNav.Count;
		r->numOfMissedObsAbvEM = Math.Max(0, r->numOfPossObsAbvEM - r->numOfCmpltObsAbvEM - r->numOfDelObsAbvEM);
		r->dataUseRatio = r->numOfPossObsAbvEM > 0 ? (double)r->numOfCmpltObsAbvEM / r->numOfPossObsAbvEM : 0.0;
		r->OSR = r->numOfIODOrMpSlipAbvEM > 0 ? (double)r->numOfCmpltObsAbvEM / r->numOfIODOrMpSlipAbvEM : OSR_NOSLIP;
		r->stTime = qc->firstTime;
		r->edTime = qc->lastTime;
		r->numOfPossObsEpoch = qc->nepoch == 0 ? 0
			: (qc->interval > 0.0 ? (int)Math.Round(timediff(qc->lastTime, qc->firstTime) / qc->interval) + 1 : qc->nepoch);

		for (int k = 0; k < 3; k++)
		{
			for (int side = 0; side < 2; side++)
			{
				int c = st.snrCount[k, side];
				(k == 0 ? r->snr.snr1 : (k == 1 ? r->snr.snr2 : r->snr.snr5))[side] = c > 0 ? st.snrSum[k, side] / c : 0.0;
				(k == 0 ? r->snr.snrCount1 : (k == 1 ? r->snr.snrCount2 : r->snr.snrCount5))[side] = c;
			}
		}

		double radius = Math.Sqrt(qc->pos[0] * qc->pos[0] + qc->pos[1] * qc->pos[1] + qc->pos[2] * qc->pos[2]);
		if (radius == 0.0)
		{
			r->errCode = -1;
		}
		else if (radius < 6.0E6 || radius > 6.5E6)
		{
			r->errCode = -2;
		}
		else
		{
			r->errCode = qc->nepoch > 0 ? 1 : -7;
		}
		return r;
	}

	/// <summary>
	/// ResetFilter: closes every arc and forgets the last epoch of each satellite, so the next
	/// epoch starts new arcs without a slip test.
	/// </summary>
	internal static unsafe void fo(QualityCheck* qc)
	{
		fp(qc);
		QCState st = state(qc);
		for (int sat = 1; sat <= satprn_clr.MAXSAT; sat++)
		{
			if (st.track[sat] != null)
			{
				st.track[sat].started = false;
				st.track[sat].ionValid = false;
			}
		}
	}

	/// <summary>
	/// QCPhaseMultipath: closes the open multipath arcs into the statistics and the .mp file.
	/// </summary>
	internal static unsafe void fp(QualityCheck* qc)
	{
		QCState st = state(qc);
		for (int sat = 1; sat <= satprn_clr.MAXSAT; sat++)
		{
			if (st.track[sat] != null)
			{
				closeArc(qc, st, sat, st.track[sat]);
			}
		}
	}

	/// <summary>
	/// InitialObsAll: starts a new check with the same settings, position and navigation data.
	/// </summary>
	internal static unsafe void fq(QualityCheck* qc)
	{
		fr(qc);
		QCState st = state(qc);
		st.noNav.Clear();
		Array.Clear(st.snrSum, 0, st.snrSum.Length);
		Array.Clear(st.snrCount, 0, st.snrCount.Length);
		initresult(qc);
	}

	/// <summary>
	/// FreeAllObs: drops the tracking of every satellite, open arcs included.
	/// </summary>
	internal static unsafe void fr(QualityCheck* qc)
	{
		QCState st = state(qc);
		Array.Clear(st.track, 0, st.track.Length);
	}

	#endregion
}
