/*
 * Owns one 320-byte native ephemeris record and exposes its first 32-bit field as sat;
 * nav_t_clr.addEph and setEph pass this record into a navigation store.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class eph_t_clr : IDisposable
	{
		public unsafe eph_t_clr()
		{
			m_eph = (GNSSStruct.eph_t*)Module1.@new(320ul);
		}

		private unsafe void FreeNative()
		{
			GNSSStruct.eph_t* eph = m_eph;
			if (eph != null)
			{
				Module1.delete((void*)eph, 320ul);
				m_eph = null;
			}
		}

		public unsafe int sat
		{
			get
			{
				// sat is read raw from the first four bytes, so it must stay the first field of
				// the native record.
				return *(int*)m_eph;
			}
			set
			{
				*(int*)m_eph = value;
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

		public unsafe GNSSStruct.eph_t* m_eph;
	}
}
