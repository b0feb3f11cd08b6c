/*
 * Owns a 128-byte native processing-parameter block whose first 64-bit value is exposed as minSNR;
 * Dispose deletes the block and nulls the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCProcParamCLR : IDisposable
	{
		public unsafe QCProcParamCLR()
		{
			m_qcPrcParam = (CHCQC.QCProcParam*)Module1.@new(128ul);
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCProcParam* procParam = m_qcPrcParam;
			if (procParam != null)
			{
				Module1.delete((void*)procParam, 128ul);
				m_qcPrcParam = null;
			}
		}

		public unsafe double minSNR
		{
			get
			{
				// minSNR is the raw double at offset zero, read and written without any range
				// check.
				return *(double*)m_qcPrcParam;
			}
			set
			{
				*(double*)m_qcPrcParam = value;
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

		public unsafe CHCQC.QCProcParam* m_qcPrcParam;
	}
}
