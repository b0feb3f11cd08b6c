/*
 * Owns a 96-byte native multipath record whose first 32-bit field is exposed as sat; Dispose
 * deletes the block and nulls the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCMpCLR : IDisposable
	{
		public unsafe QCMpCLR()
		{
			m_qcMp = (CHCQC.QCMp*)Module1.@new(96ul);
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCMp* mp = m_qcMp;
			if (mp != null)
			{
				Module1.delete((void*)mp, 96ul);
				m_qcMp = null;
			}
		}

		public unsafe int sat
		{
			get
			{
				// sat is read at offset zero, so it must stay the first field of the native
				// record.
				return *(int*)m_qcMp;
			}
			set
			{
				*(int*)m_qcMp = value;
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

		public unsafe CHCQC.QCMp* m_qcMp;
	}
}
