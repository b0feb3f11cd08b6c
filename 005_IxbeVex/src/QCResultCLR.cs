/*
 * Frees the 68992-byte native result block held in m_qcResult; this class does not allocate it,
 * and QualityCheckCLR.GetQCResult fills the wrapper through op_Assign.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCResultCLR : IDisposable
	{
		private unsafe void FreeNative()
		{
			CHCQC.QCResult* result = m_qcResult;
			if (result != null)
			{
				Module1.delete((void*)result, 68992ul);
				m_qcResult = null;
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

		public unsafe CHCQC.QCResult* m_qcResult;
	}
}
