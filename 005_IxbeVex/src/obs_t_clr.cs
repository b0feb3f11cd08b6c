/*
 * Owns a 14344-byte native epoch block (up to 64 observations) that QualityCheckCLR.QCProcessEpoch
 * reads; initobs empties it and setobsd fills one slot; Dispose frees it.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class obs_t_clr : IDisposable
	{
		public unsafe obs_t_clr()
		{
			m_obs = (GNSSStruct.obs_t*)Module1.@new(14344ul);
			m_obs->nmax = GNSSStruct.obs_t.MAXOBS;
		}

		public unsafe void initobs()
		{
			m_obs->n = 0;
		}

		/// <summary>
		/// Copies an observation into slot i (0..63) and counts the epoch's observations up to
		/// it; a null observation or an index outside the block is ignored.
		/// </summary>
		public unsafe void setobsd(int i, obsd_t_clr obsd)
		{
			if (obsd == null || i < 0 || i >= GNSSStruct.obs_t.MAXOBS)
			{
				return;
			}
			((GNSSStruct.obsd_t*)m_obs->data)[i] = *obsd.m_obsd;
			if (m_obs->n < i + 1)
			{
				m_obs->n = i + 1;
			}
		}

		private unsafe void FreeNative()
		{
			GNSSStruct.obs_t* obs = m_obs;
			if (obs != null)
			{
				Module1.delete((void*)obs, 14344ul);
				m_obs = null;
			}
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

		public unsafe GNSSStruct.obs_t* m_obs;
	}
}
