/*
 * Owns an 80-byte native ionosphere record and exposes its first byte as the slip flag; Dispose
 * frees the record once and nulls the pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxbeVex
{
	public class QCIonCLR : IDisposable
	{
		public unsafe QCIonCLR()
		{
			m_qcIon = (CHCQC.QCIon*)Module1.@new(80ul);
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCIon* ion = m_qcIon;
			if (ion != null)
			{
				Module1.delete((void*)ion, 80ul);
				m_qcIon = null;
			}
		}

		public unsafe bool slip
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// Any nonzero byte reads as true; the setter stores a single byte, which matches
				// the U1 marshalling.
				return *(byte*)m_qcIon != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				*(bool*)m_qcIon = value;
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

		public unsafe CHCQC.QCIon* m_qcIon;
	}
}
