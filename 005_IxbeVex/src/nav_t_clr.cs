/*
 * Owns the native navigation store: a 231024-byte block set up by ca and then initnavt. It is
 * filled with records from eph_t_clr and geph_t_clr wrappers, emptied by clear and torn down by
 * Dispose, and QualityCheckCLR.SetNavData hands it to the checker by pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class nav_t_clr : IDisposable
	{
		public unsafe nav_t_clr()
		{
			GNSSStruct.nav_t* allocated = (GNSSStruct.nav_t*)Module1.@new(231024ul);
			GNSSStruct.nav_t* nav;
			if (allocated != null)
			{
				nav = Module1.ca(allocated);
			}
			else
			{
				nav = null;
			}
			m_nav = nav;
			Module1.initnavt(nav);
		}

		private unsafe void FreeNative()
		{
			// freenavt releases what the store holds before cd and delete release the block
			// itself.
			Module1.freenavt(m_nav);
			GNSSStruct.nav_t* nav = m_nav;
			if (nav != null)
			{
				Module1.cd(nav);
				Module1.delete((void*)nav, 231024ul);
				m_nav = null;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool addEph(eph_t_clr eph)
		{
			// A null wrapper returns false without touching the store, so false can mean either no
			// input or a rejection by the engine.
			if (eph == null)
			{
				return false;
			}
			return Module1.addEph(m_nav, *eph.m_eph);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool addGLOEph(geph_t_clr geph)
		{
			if (geph == null)
			{
				return false;
			}
			return Module1.addGloEph(m_nav, *geph.m_geph);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool setEph(eph_t_clr eph)
		{
			if (eph == null)
			{
				return false;
			}
			return Module1.setEph(m_nav, *eph.m_eph);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool setGloEph(geph_t_clr geph)
		{
			if (geph == null)
			{
				return false;
			}
			return Module1.setGloEph(m_nav, *geph.m_geph);
		}

		public unsafe void clear()
		{
			// Unlike Dispose, this keeps the block allocated and m_nav set, so the store can be
			// filled again.
			Module1.freenavt(m_nav);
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

		public unsafe GNSSStruct.nav_t* m_nav;
	}
}
