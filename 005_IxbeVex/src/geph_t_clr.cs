/*
 * Owns one 152-byte native record and exposes its first 32-bit field as sat; nav_t_clr.addGLOEph
 * and setGloEph pass this record into a navigation store.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class geph_t_clr : IDisposable
	{
		public unsafe geph_t_clr()
		{
			m_geph = (GNSSStruct.geph_t*)Module1.@new(152ul);
		}

		private unsafe void FreeNative()
		{
			GNSSStruct.geph_t* geph = m_geph;
			if (geph != null)
			{
				Module1.delete((void*)geph, 152ul);
				m_geph = null;
			}
		}

		public unsafe int sat
		{
			get
			{
				// sat is read raw from the first four bytes, so it must stay the first field of
				// the native record.
				return *(int*)m_geph;
			}
			set
			{
				*(int*)m_geph = value;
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

		public unsafe GNSSStruct.geph_t* m_geph;
	}
}
