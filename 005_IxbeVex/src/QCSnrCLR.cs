/*
 * Owns a 5280-byte native signal-to-noise record prepared by bz, exposing its first 32-bit field
 * as snrInterv; Dispose deletes it.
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
