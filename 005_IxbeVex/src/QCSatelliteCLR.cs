/*
 * Owns a 384-byte native per-satellite record, exposing its first 32-bit field as sat and the raw
 * pointer through GetQCSatellite; Dispose frees the record.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCSatelliteCLR : IDisposable
	{
		public unsafe QCSatelliteCLR()
		{
			m_qcSat = (CHCQC.QCSatellite*)Module1.@new(384ul);
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCSatellite* satellite = m_qcSat;
			if (satellite != null)
			{
				Module1.delete((void*)satellite, 384ul);
				m_qcSat = null;
			}
		}

		/// <summary>
		/// The returned pointer is the wrapper's own block, so it becomes invalid once Dispose
		/// deletes it.
		/// </summary>
		public unsafe CHCQC.QCSatellite* GetQCSatellite()
		{
			return m_qcSat;
		}

		public unsafe int sat
		{
			get
			{
				return *(int*)m_qcSat;
			}
			set
			{
				*(int*)m_qcSat = value;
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

		public unsafe CHCQC.QCSatellite* m_qcSat;
	}
}
