/*
 * Owns one 224-byte native observation record and exposes its first 64-bit value as ttime; Dispose
 * frees the record and nulls the pointer, so a repeated call skips the delete.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class obsd_t_clr : IDisposable
	{
		public unsafe obsd_t_clr()
		{
			m_obsd = (GNSSStruct.obsd_t*)Module1.@new(224ul);
		}

		private unsafe void FreeNative()
		{
			GNSSStruct.obsd_t* obsd = m_obsd;
			if (obsd != null)
			{
				Module1.delete((void*)obsd, 224ul);
				m_obsd = null;
			}
		}

		public unsafe long ttime
		{
			get
			{
				return *(long*)m_obsd;
			}
			set
			{
				*(long*)m_obsd = value;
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

		public unsafe GNSSStruct.obsd_t* m_obsd;
	}
}
