/*
 * Frees a 14344-byte native epoch block that QualityCheckCLR.QCProcessEpoch reads; this class
 * never allocates it, so m_obs is null until assigned, and Dispose then does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class obs_t_clr : IDisposable
	{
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
