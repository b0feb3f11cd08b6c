/*
 * Holds a copy of the checker's 68992-byte native result block in m_qcResult, allocated by the
 * first op_Assign, through which QualityCheckCLR.GetQCResult fills the wrapper; Dispose frees it.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QCResultCLR : IDisposable
	{
		private unsafe void FreeNative()
		{
			CHCQC.QCResult* result = m_qcResult;
			if (result != null)
			{
				Module1.delete((void*)result, 68992ul);
				m_qcResult = null;
			}
		}

		/// <summary>
		/// Copies a result into this wrapper's own block, allocated on first use.
		/// </summary>
		public unsafe QCResultCLR op_Assign(CHCQC.QCResult* result)
		{
			if (m_qcResult == null)
			{
				m_qcResult = (CHCQC.QCResult*)Module1.@new(68992ul);
			}
			if (result != null)
			{
				*m_qcResult = *result;
			}
			return this;
		}

		public unsafe int numOfSvsWithNoNav
		{
			get
			{
				return m_qcResult->numOfSvsWithNoNav;
			}
			set
			{
				m_qcResult->numOfSvsWithNoNav = value;
			}
		}

		public unsafe int numOfPossObsEpoch
		{
			get
			{
				return m_qcResult->numOfPossObsEpoch;
			}
			set
			{
				m_qcResult->numOfPossObsEpoch = value;
			}
		}

		public unsafe int numOfCmpltObsEpoch
		{
			get
			{
				return m_qcResult->numOfCmpltObsEpoch;
			}
			set
			{
				m_qcResult->numOfCmpltObsEpoch = value;
			}
		}

		public unsafe int numOfPossObsAbvZero
		{
			get
			{
				return m_qcResult->numOfPossObsAbvZero;
			}
			set
			{
				m_qcResult->numOfPossObsAbvZero = value;
			}
		}

		public unsafe int numOfPossObsAbvEM
		{
			get
			{
				return m_qcResult->numOfPossObsAbvEM;
			}
			set
			{
				m_qcResult->numOfPossObsAbvEM = value;
			}
		}

		public unsafe int numOfCmpltObsAbvEM
		{
			get
			{
				return m_qcResult->numOfCmpltObsAbvEM;
			}
			set
			{
				m_qcResult->numOfCmpltObsAbvEM = value;
			}
		}

		public unsafe int numOfMissedObsAbvEM
		{
			get
			{
				return m_qcResult->numOfMissedObsAbvEM;
			}
			set
			{
				m_qcResult->numOfMissedObsAbvEM = value;
			}
		}

		public unsafe int greaterEMNumT
		{
			get
			{
				return m_qcResult->greaterEMNumT;
			}
			set
			{
				m_qcResult->greaterEMNumT = value;
			}
		}

		public unsafe int numOfDelObsAbvEM
		{
			get
			{
				return m_qcResult->numOfDelObsAbvEM;
			}
			set
			{
				m_qcResult->numOfDelObsAbvEM = value;
			}
		}

		public unsafe int numOfIodSlipBlwEM
		{
			get
			{
				return m_qcResult->numOfIodSlipBlwEM;
			}
			set
			{
				m_qcResult->numOfIodSlipBlwEM = value;
			}
		}

		public unsafe int numOfIodSlipAbvEM
		{
			get
			{
				return m_qcResult->numOfIodSlipAbvEM;
			}
			set
			{
				m_qcResult->numOfIodSlipAbvEM = value;
			}
		}

		public unsafe int numOfIODOrMpSlipBlwEM
		{
			get
			{
				return m_qcResult->numOfIODOrMpSlipBlwEM;
			}
			set
			{
				m_qcResult->numOfIODOrMpSlipBlwEM = value;
			}
		}

		public unsafe int numOfIODOrMpSlipAbvEM
		{
			get
			{
				return m_qcResult->numOfIODOrMpSlipAbvEM;
			}
			set
			{
				m_qcResult->numOfIODOrMpSlipAbvEM = value;
			}
		}

		public unsafe int errCode
		{
			get
			{
				return m_qcResult->errCode;
			}
			set
			{
				m_qcResult->errCode = value;
			}
		}

		public unsafe double dataUseRatio
		{
			get
			{
				return m_qcResult->dataUseRatio;
			}
			set
			{
				m_qcResult->dataUseRatio = value;
			}
		}

		public unsafe double meanRmsMp1
		{
			get
			{
				return m_qcResult->meanRmsMp1;
			}
			set
			{
				m_qcResult->meanRmsMp1 = value;
			}
		}

		public unsafe double meanRmsMp2
		{
			get
			{
				return m_qcResult->meanRmsMp2;
			}
			set
			{
				m_qcResult->meanRmsMp2 = value;
			}
		}

		public unsafe double meanRmsMp5
		{
			get
			{
				return m_qcResult->meanRmsMp5;
			}
			set
			{
				m_qcResult->meanRmsMp5 = value;
			}
		}

		public unsafe double OSR
		{
			get
			{
				return m_qcResult->OSR;
			}
			set
			{
				m_qcResult->OSR = value;
			}
		}

		/// <summary>
		/// A new wrapper holding a copy of the first epoch's time; the caller disposes it.
		/// </summary>
		public unsafe gtime_t_clr stTime
		{
			get
			{
				gtime_t_clr time = new gtime_t_clr();
				*time.m_gtime = m_qcResult->stTime;
				return time;
			}
		}

		public unsafe gtime_t_clr edTime
		{
			get
			{
				gtime_t_clr time = new gtime_t_clr();
				*time.m_gtime = m_qcResult->edTime;
				return time;
			}
		}

		/// <summary>
		/// New wrappers holding copies of the records of the satellites the check met, in
		/// satellite order; the caller disposes them.
		/// </summary>
		public unsafe QCSatelliteCLR[] qcSatsArray
		{
			get
			{
				CHCQC.QCSatellite* sats = (CHCQC.QCSatellite*)m_qcResult->sats;
				int n = 0;
				for (int i = 0; i < CHCQC.QCResult.MAXSAT; i++)
				{
					if (sats[i].sat != 0)
					{
						n++;
					}
				}
				QCSatelliteCLR[] satellites = new QCSatelliteCLR[n];
				n = 0;
				for (int i = 0; i < CHCQC.QCResult.MAXSAT; i++)
				{
					if (sats[i].sat != 0)
					{
						satellites[n] = new QCSatelliteCLR();
						*satellites[n].m_qcSat = sats[i];
						n++;
					}
				}
				return satellites;
			}
		}

		/// <summary>
		/// A new wrapper holding a copy of the SNR statistics.
		/// </summary>
		public unsafe QCSnrCLR qcSnr
		{
			get
			{
				QCSnrCLR snr = new QCSnrCLR();
				*snr.m_qcSnr = m_qcResult->snr;
				return snr;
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

		public unsafe CHCQC.QCResult* m_qcResult;
	}
}
