/*
 * Owns a 5280-byte native signal-to-noise record prepared by bz, exposing its first 32-bit field
 * as snrInterv, the threshold elevation and the SNR means and counts per band; Dispose deletes
 * it.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCSnrCLR : IDisposable
	{
		public unsafe QCSnrCLR()
		{
			CHCQC.QCSnr* allocated = (CHCQC.QCSnr*)Module1.@new(5280ul);
			bool constructed = false;
			try
			{
				if (allocated != null)
				{
					Module1.bz(allocated);
				}
				constructed = true;
			}
			finally
			{
				// If bz throws, the block is deleted here and the exception leaves the
				// constructor, so m_qcSnr is never set to a half-prepared record.
				if (!constructed)
				{
					Module1.delete((void*)allocated, 5280ul);
				}
			}
			m_qcSnr = allocated;
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCSnr* snr = m_qcSnr;
			if (snr != null)
			{
				Module1.delete((void*)snr, 5280ul);
				m_qcSnr = null;
			}
		}

		public unsafe int snrInterv
		{
			get
			{
				return *(int*)m_qcSnr;
			}
			set
			{
				*(int*)m_qcSnr = value;
			}
		}

		public unsafe int degThreshold
		{
			get
			{
				return m_qcSnr->degThreshold;
			}
			set
			{
				m_qcSnr->degThreshold = value;
			}
		}

		/// <summary>
		/// Mean SNR (dB-Hz) of band 1: i = 0 below degThreshold, 1 at or above it.
		/// </summary>
		public unsafe double get_snr1(int i)
		{
			return (i == 0 || i == 1) ? m_qcSnr->snr1[i] : 0.0;
		}

		public unsafe int get_snrCount1(int i)
		{
			return (i == 0 || i == 1) ? m_qcSnr->snrCount1[i] : 0;
		}

		/// <summary>
		/// Mean SNR (dB-Hz) of band 2: i = 0 below degThreshold, 1 at or above it.
		/// </summary>
		public unsafe double get_snr2(int i)
		{
			return (i == 0 || i == 1) ? m_qcSnr->snr2[i] : 0.0;
		}

		public unsafe int get_snrCount2(int i)
		{
			return (i == 0 || i == 1) ? m_qcSnr->snrCount2[i] : 0;
		}

		/// <summary>
		/// Mean SNR (dB-Hz) of band 5: i = 0 below degThreshold, 1 at or above it.
		/// </summary>
		public unsafe double get_snr5(int i)
		{
			return (i == 0 || i == 1) ? m_qcSnr->snr5[i] : 0.0;
		}

		public unsafe int get_snrCount5(int i)
		{
			return (i == 0 || i == 1) ? m_qcSnr->snrCount5[i] : 0;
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

		public unsafe CHCQC.QCSnr* m_qcSnr;
	}
}
