/*
 * Owns one 320-byte native ephemeris record and exposes its fields (sat first); nav_t_clr.addEph
 * and setEph pass this record into a navigation store.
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

		public unsafe long toc_time
		{
			get
			{
				return m_eph->toc.time;
			}
			set
			{
				m_eph->toc.time = value;
			}
		}

		public unsafe double toc_sec
		{
			get
			{
				return m_eph->toc.sec;
			}
			set
			{
				m_eph->toc.sec = value;
			}
		}

		public unsafe long toe_time
		{
			get
			{
				return m_eph->toe.time;
			}
			set
			{
				m_eph->toe.time = value;
			}
		}

		public unsafe double toe_sec
		{
			get
			{
				return m_eph->toe.sec;
			}
			set
			{
				m_eph->toe.sec = value;
			}
		}

		public unsafe double tocs
		{
			get
			{
				return m_eph->tocs;
			}
			set
			{
				m_eph->tocs = value;
			}
		}

		public unsafe double toes
		{
			get
			{
				return m_eph->toes;
			}
			set
			{
				m_eph->toes = value;
			}
		}

		public unsafe int week
		{
			get
			{
				return m_eph->week;
			}
			set
			{
				m_eph->week = value;
			}
		}

		public unsafe double f_0
		{
			get
			{
				return m_eph->f0;
			}
			set
			{
				m_eph->f0 = value;
			}
		}

		public unsafe double f_1
		{
			get
			{
				return m_eph->f1;
			}
			set
			{
				m_eph->f1 = value;
			}
		}

		public unsafe double f_2
		{
			get
			{
				return m_eph->f2;
			}
			set
			{
				m_eph->f2 = value;
			}
		}

		public unsafe int iode
		{
			get
			{
				return m_eph->iode;
			}
			set
			{
				m_eph->iode = value;
			}
		}

		public unsafe int iodc
		{
			get
			{
				return m_eph->iodc;
			}
			set
			{
				m_eph->iodc = value;
			}
		}

		public unsafe double crs
		{
			get
			{
				return m_eph->crs;
			}
			set
			{
				m_eph->crs = value;
			}
		}

		public unsafe double crc
		{
			get
			{
				return m_eph->crc;
			}
			set
			{
				m_eph->crc = value;
			}
		}

		public unsafe double cus
		{
			get
			{
				return m_eph->cus;
			}
			set
			{
				m_eph->cus = value;
			}
		}

		public unsafe double cuc
		{
			get
			{
				return m_eph->cuc;
			}
			set
			{
				m_eph->cuc = value;
			}
		}

		public unsafe double cis
		{
			get
			{
				return m_eph->cis;
			}
			set
			{
				m_eph->cis = value;
			}
		}

		public unsafe double cic
		{
			get
			{
				return m_eph->cic;
			}
			set
			{
				m_eph->cic = value;
			}
		}

		public unsafe double deln
		{
			get
			{
				return m_eph->deln;
			}
			set
			{
				m_eph->deln = value;
			}
		}

		public unsafe double M0
		{
			get
			{
				return m_eph->M0;
			}
			set
			{
				m_eph->M0 = value;
			}
		}

		public unsafe double e
		{
			get
			{
				return m_eph->e;
			}
			set
			{
				m_eph->e = value;
			}
		}

		public unsafe double sqrtA
		{
			get
			{
				return m_eph->sqrtA;
			}
			set
			{
				m_eph->sqrtA = value;
			}
		}

		public unsafe double A
		{
			get
			{
				return m_eph->A;
			}
			set
			{
				m_eph->A = value;
			}
		}

		public unsafe double OMG0
		{
			get
			{
				return m_eph->OMG0;
			}
			set
			{
				m_eph->OMG0 = value;
			}
		}

		public unsafe double OMGd
		{
			get
			{
				return m_eph->OMGd;
			}
			set
			{
				m_eph->OMGd = value;
			}
		}

		public unsafe double i0
		{
			get
			{
				return m_eph->i0;
			}
			set
			{
				m_eph->i0 = value;
			}
		}

		public unsafe double omg
		{
			get
			{
				return m_eph->omg;
			}
			set
			{
				m_eph->omg = value;
			}
		}

		public unsafe double idot
		{
			get
			{
				return m_eph->idot;
			}
			set
			{
				m_eph->idot = value;
			}
		}

		public unsafe int code
		{
			get
			{
				return m_eph->code;
			}
			set
			{
				m_eph->code = value;
			}
		}

		public unsafe int flag
		{
			get
			{
				return m_eph->flag;
			}
			set
			{
				m_eph->flag = value;
			}
		}

		public unsafe int sva
		{
			get
			{
				return m_eph->sva;
			}
			set
			{
				m_eph->sva = value;
			}
		}

		public unsafe int svh
		{
			get
			{
				return m_eph->svh;
			}
			set
			{
				m_eph->svh = value;
			}
		}

		public unsafe double fit
		{
			get
			{
				return m_eph->fit;
			}
			set
			{
				m_eph->fit = value;
			}
		}

		/// <summary>
		/// Index 0..3; other indices are ignored.
		/// </summary>
		public unsafe void set_tgd(int i, double value)
		{
			if (i >= 0 && i < 4)
			{
				m_eph->tgd[i] = value;
			}
		}

		/// <summary>
		/// Clears every field, so a reused wrapper carries nothing over from its last record.
		/// </summary>
		public unsafe void initeph_t()
		{
			*m_eph = new GNSSStruct.eph_t();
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
