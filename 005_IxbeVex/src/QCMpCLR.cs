/*
 * Owns a 96-byte native multipath record whose first 32-bit field is exposed as sat, then the
 * epoch time, azimuth and elevation (degrees) and the arc-debiased MP1, MP2, MP5 (metres), as
 * QualityCheckCLR.ReadMpRecord reads them from the .mp file; Dispose deletes the block and nulls
 * the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCMpCLR : IDisposable
	{
		public unsafe QCMpCLR()
		{
			m_qcMp = (CHCQC.QCMp*)Module1.@new(96ul);
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCMp* mp = m_qcMp;
			if (mp != null)
			{
				Module1.delete((void*)mp, 96ul);
				m_qcMp = null;
			}
		}

		public unsafe int sat
		{
			get
			{
				// sat is read at offset zero, so it must stay the first field of the native
				// record.
				return *(int*)m_qcMp;
			}
			set
			{
				*(int*)m_qcMp = value;
			}
		}

		public unsafe long ttime
		{
			get
			{
				return m_qcMp->time.time;
			}
			set
			{
				m_qcMp->time.time = value;
			}
		}

		public unsafe double tsec
		{
			get
			{
				return m_qcMp->time.sec;
			}
			set
			{
				m_qcMp->time.sec = value;
			}
		}

		public unsafe double az
		{
			get
			{
				return m_qcMp->az;
			}
			set
			{
				m_qcMp->az = value;
			}
		}

		public unsafe double el
		{
			get
			{
				return m_qcMp->el;
			}
			set
			{
				m_qcMp->el = value;
			}
		}

		public unsafe double mp1
		{
			get
			{
				return m_qcMp->mp1;
			}
			set
			{
				m_qcMp->mp1 = value;
			}
		}

		public unsafe double mp2
		{
			get
			{
				return m_qcMp->mp2;
			}
			set
			{
				m_qcMp->mp2 = value;
			}
		}

		public unsafe double mp5
		{
			get
			{
				return m_qcMp->mp5;
			}
			set
			{
				m_qcMp->mp5 = value;
			}
		}

		public unsafe double arcEle
		{
			get
			{
				return m_qcMp->arcEle;
			}
			set
			{
				m_qcMp->arcEle = value;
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

		public unsafe CHCQC.QCMp* m_qcMp;
	}
}
