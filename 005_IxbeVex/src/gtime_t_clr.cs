/*
 * Owns one 16-byte native time block and exposes its leading 64-bit value as time and the fraction
 * as sec, set from GPS or BDS week and second and read back as GPS week and second; Dispose frees
 * the block.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class gtime_t_clr : IDisposable
	{
		public unsafe gtime_t_clr()
		{
			m_gtime = (GNSSStruct.gtime_t*)Module1.@new(16ul);
		}

		private unsafe void FreeNative()
		{
			GNSSStruct.gtime_t* gtime = m_gtime;
			// The null check and the reset below make a second Dispose skip the delete, so the
			// block is never freed twice.
			if (gtime != null)
			{
				Module1.delete((void*)gtime, 16ul);
				m_gtime = null;
			}
		}

		public unsafe long time
		{
			get
			{
				return *(long*)m_gtime;
			}
			set
			{
				*(long*)m_gtime = value;
			}
		}

		public unsafe double sec
		{
			get
			{
				return m_gtime->sec;
			}
			set
			{
				m_gtime->sec = value;
			}
		}

		/// <summary>
		/// Sets the time from a GPS week and second of week.
		/// </summary>
		public unsafe void setgtime(int week, double sec)
		{
			*m_gtime = Module1.gpst2time(week, sec);
		}

		/// <summary>
		/// Sets the time from a BDS week and second of week, converted to GPS time.
		/// </summary>
		public unsafe void bdst2time(int week, double sec)
		{
			*m_gtime = Module1.bdt2time(week, sec);
		}

		/// <summary>
		/// Moves the time by a whole week when it lies more than half a week from t0, as a
		/// reference time given with the week of a neighbouring time does at a week handover.
		/// </summary>
		public unsafe void AdjWeekByHandover(gtime_t_clr t0)
		{
			if (t0 == null)
			{
				return;
			}
			double tt = Module1.timediff(*m_gtime, *t0.m_gtime);
			if (tt < -302400.0)
			{
				*m_gtime = Module1.timeadd(*m_gtime, 604800.0);
			}
			else if (tt > 302400.0)
			{
				*m_gtime = Module1.timeadd(*m_gtime, -604800.0);
			}
		}

		/// <summary>
		/// Returns the GPS second of week and sets week.
		/// </summary>
		public unsafe double getgpstime(ref int week)
		{
			int w = 0;
			double sec = Module1.time2gpst(*m_gtime, &w);
			week = w;
			return sec;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				FreeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public unsafe GNSSStruct.gtime_t* m_gtime;
	}
}
