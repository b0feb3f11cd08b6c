/*
 * Owns one 16-byte native time block and exposes its leading 64-bit value as time; Dispose frees
 * the block.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class gtime_t_clr : IDisposable
	{
		public unsafe gtime_t_clr()
		{
			m_gtime = (GNSSStruct.gtime_t*)Module1.@new(16ul);
		}

		private unsafe void FreeNative()
		{
			GNSSStruct.gtime_t* gtime = m_gtime;
			// The null check and the reset below make a second Dispose skip the delete, so the
			// block is never freed twice.
			if (gtime != null)
			{
				Module1.delete((void*)gtime, 16ul);
				m_gtime = null;
			}
		}

		public unsafe long time
		{
			get
			{
				return *(long*)m_gtime;
			}
			set
			{
				*(long*)m_gtime = value;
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

		public unsafe GNSSStruct.gtime_t* m_gtime;
	}
}
