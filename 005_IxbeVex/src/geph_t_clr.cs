/*
 * Owns one 152-byte native GLONASS ephemeris record and exposes its fields (sat first);
 * nav_t_clr.addGLOEph and setGloEph pass this record into a navigation store.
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

		public unsafe long toe_time
		{
			get
			{
				return m_geph->toe.time;
			}
			set
			{
				m_geph->toe.time = value;
			}
		}

		public unsafe double toe_sec
		{
			get
			{
				return m_geph->toe.sec;
			}
			set
			{
				m_geph->toe.sec = value;
			}
		}

		public unsafe double taun
		{
			get
			{
				return m_geph->taun;
			}
			set
			{
				m_geph->taun = value;
			}
		}

		public unsafe double gamn
		{
			get
			{
				return m_geph->gamn;
			}
			set
			{
				m_geph->gamn = value;
			}
		}

		public unsafe int svh
		{
			get
			{
				return m_geph->svh;
			}
			set
			{
				m_geph->svh = value;
			}
		}

		public unsafe int frq
		{
			get
			{
				return m_geph->frq;
			}
			set
			{
				m_geph->frq = value;
			}
		}

		public unsafe int age
		{
			get
			{
				return m_geph->age;
			}
			set
			{
				m_geph->age = value;
			}
		}

		/// <summary>
		/// Index 0..2; other indices are ignored.
		/// </summary>
		public unsafe void set_pos(int i, double value)
		{
			if (i >= 0 && i < 3)
			{
				m_geph->pos[i] = value;
			}
		}

		/// <summary>
		/// Index 0..2; other indices are ignored.
		/// </summary>
		public unsafe void set_vel(int i, double value)
		{
			if (i >= 0 && i < 3)
			{
				m_geph->vel[i] = value;
			}
		}

		/// <summary>
		/// Index 0..2; other indices are ignored.
		/// </summary>
		public unsafe void set_acc(int i, double value)
		{
			if (i >= 0 && i < 3)
			{
				m_geph->acc[i] = value;
			}
		}

		public unsafe void initgeph_t()
		{
			*m_geph = new GNSSStruct.geph_t();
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
