/*
 * Owns a 384-byte native per-satellite record, exposing its fields (sat first) and the raw pointer
 * through GetQCSatellite; Dispose frees the record.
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

		public unsafe double meanMp1
		{
			get
			{
				return m_qcSat->meanMp1;
			}
			set
			{
				m_qcSat->meanMp1 = value;
			}
		}

		public unsafe double meanMp2
		{
			get
			{
				return m_qcSat->meanMp2;
			}
			set
			{
				m_qcSat->meanMp2 = value;
			}
		}

		public unsafe double meanMp5
		{
			get
			{
				return m_qcSat->meanMp5;
			}
			set
			{
				m_qcSat->meanMp5 = value;
			}
		}

		public unsafe long mpStaticNum
		{
			get
			{
				return m_qcSat->mpStaticNum;
			}
			set
			{
				m_qcSat->mpStaticNum = value;
			}
		}

		public unsafe double mp1Rms
		{
			get
			{
				return m_qcSat->mp1Rms;
			}
			set
			{
				m_qcSat->mp1Rms = value;
			}
		}

		public unsafe double mp2Rms
		{
			get
			{
				return m_qcSat->mp2Rms;
			}
			set
			{
				m_qcSat->mp2Rms = value;
			}
		}

		public unsafe double mp5Rms
		{
			get
			{
				return m_qcSat->mp5Rms;
			}
			set
			{
				m_qcSat->mp5Rms = value;
			}
		}

		public unsafe int numOfPossEM
		{
			get
			{
				return m_qcSat->numOfPossEM;
			}
			set
			{
				m_qcSat->numOfPossEM = value;
			}
		}

		public unsafe int numOfCmpltAbvEM
		{
			get
			{
				return m_qcSat->numOfCmpltAbvEM;
			}
			set
			{
				m_qcSat->numOfCmpltAbvEM = value;
			}
		}

		public unsafe int numOfDelAbvEM
		{
			get
			{
				return m_qcSat->numOfDelAbvEM;
			}
			set
			{
				m_qcSat->numOfDelAbvEM = value;
			}
		}

		public unsafe int numOfAbvEM
		{
			get
			{
				return m_qcSat->numOfAbvEM;
			}
			set
			{
				m_qcSat->numOfAbvEM = value;
			}
		}

		public unsafe int numOfSlipBlwEM
		{
			get
			{
				return m_qcSat->numOfSlipBlwEM;
			}
			set
			{
				m_qcSat->numOfSlipBlwEM = value;
			}
		}

		public unsafe int numOfSlipAbvEM
		{
			get
			{
				return m_qcSat->numOfSlipAbvEM;
			}
			set
			{
				m_qcSat->numOfSlipAbvEM = value;
			}
		}

		public unsafe int numOfActualL1
		{
			get
			{
				return m_qcSat->numOfActualL1;
			}
			set
			{
				m_qcSat->numOfActualL1 = value;
			}
		}

		public unsafe int numOfActualL2
		{
			get
			{
				return m_qcSat->numOfActualL2;
			}
			set
			{
				m_qcSat->numOfActualL2 = value;
			}
		}

		public unsafe int numOfActualL5
		{
			get
			{
				return m_qcSat->numOfActualL5;
			}
			set
			{
				m_qcSat->numOfActualL5 = value;
			}
		}

		public unsafe int numOfPossL1
		{
			get
			{
				return m_qcSat->numOfPossL1;
			}
			set
			{
				m_qcSat->numOfPossL1 = value;
			}
		}

		public unsafe int numOfPossL2
		{
			get
			{
				return m_qcSat->numOfPossL2;
			}
			set
			{
				m_qcSat->numOfPossL2 = value;
			}
		}

		public unsafe int numOfPossL5
		{
			get
			{
				return m_qcSat->numOfPossL5;
			}
			set
			{
				m_qcSat->numOfPossL5 = value;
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
