/*
 * Owns one 224-byte native observation record and exposes its first 64-bit value as ttime, then
 * sat, tsec and the per-frequency values; Dispose frees the record and nulls the pointer, so a
 * repeated call skips the delete.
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

		public unsafe byte sat
		{
			get
			{
				return m_obsd->sat;
			}
			set
			{
				m_obsd->sat = value;
			}
		}

		public unsafe double tsec
		{
			get
			{
				return m_obsd->time.sec;
			}
			set
			{
				m_obsd->time.sec = value;
			}
		}

		/// <summary>
		/// Index 0..5; other indices are ignored.
		/// </summary>
		public unsafe void set_L(int i, double value)
		{
			if (i >= 0 && i < 6)
			{
				m_obsd->L[i] = value;
			}
		}

		/// <summary>
		/// Index 0..5; other indices are ignored.
		/// </summary>
		public unsafe void set_P(int i, double value)
		{
			if (i >= 0 && i < 6)
			{
				m_obsd->P[i] = value;
			}
		}

		/// <summary>
		/// Index 0..5; other indices are ignored.
		/// </summary>
		public unsafe void set_D(int i, float value)
		{
			if (i >= 0 && i < 6)
			{
				m_obsd->D[i] = value;
			}
		}

		/// <summary>
		/// Index 0..5; other indices are ignored.
		/// </summary>
		public unsafe void set_SNR(int i, byte value)
		{
			if (i >= 0 && i < 6)
			{
				m_obsd->SNR[i] = value;
			}
		}

		public unsafe void initobsd()
		{
			*m_obsd = new GNSSStruct.obsd_t();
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
