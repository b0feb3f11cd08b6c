/*
 * Owns a 120-byte native multipath record, exposing its first 64-bit value as epoch_time; Dispose
 * deletes the block and nulls the pointer, so a second call does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCFloatMpCLR : IDisposable
	{
		public unsafe QCFloatMpCLR()
		{
			m_qcFloatMp = (CHCQC.QCFloatMp*)Module1.@new(120ul);
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCFloatMp* floatMp = m_qcFloatMp;
			if (floatMp != null)
			{
				Module1.delete((void*)floatMp, 120ul);
				m_qcFloatMp = null;
			}
		}

		public unsafe long epoch_time
		{
			get
			{
				// epoch_time is read raw from offset zero, with no conversion.
				return *(long*)m_qcFloatMp;
			}
			set
			{
				*(long*)m_qcFloatMp = value;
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

		public unsafe CHCQC.QCFloatMp* m_qcFloatMp;
	}
}
