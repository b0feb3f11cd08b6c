/*
 * Owns one 315472-byte native checker, built by fc and torn down by fd, and forwards each call to
 * it. Settings, an x, y, z position and navigation data go in, observation epochs are processed
 * one at a time, and the result is handed to a QCResultCLR through op_Assign. The remaining calls
 * reach the engine's multipath file, its filter and its stored observations.
 */
using System;
using System.Runtime.InteropServices;

namespace IxbeVex
{
	public class QualityCheckCLR : IDisposable
	{
		public unsafe QualityCheckCLR()
		{
			CHCQC.QualityCheck* allocated = (CHCQC.QualityCheck*)Module1.@new(315472ul);
			CHCQC.QualityCheck* check = null;
			bool constructed = false;
			try
			{
				if (allocated != null)
				{
					check = Module1.fc(allocated);
				}
				constructed = true;
			}
			finally
			{
				// If fc throws, the raw block is deleted and m_qc keeps its default null.
				if (!constructed)
				{
					Module1.delete((void*)allocated, 315472ul);
				}
			}
			// m_qc takes fc's return value rather than the raw allocation, and FreeNative deletes
			// that pointer.
			m_qc = check;
		}

		private unsafe void FreeNative()
		{
			CHCQC.QualityCheck* check = m_qc;
			if (check != null)
			{
				Module1.fd(check);
				Module1.delete((void*)check, 315472ul);
				m_qc = null;
			}
		}

		public unsafe void SetQCParam(QCSettingParamCLR qcset)
		{
			if (qcset != null)
			{
				Module1.fe(m_qc, qcset.m_QcSet);
			}
		}

		public unsafe void SetPos(double x, double y, double z)
		{
			Module1.fh(m_qc, x, y, z);
		}

		public unsafe void SetNavData(nav_t_clr nav)
		{
			if (nav != null)
			{
				Module1.fg(m_qc, nav.m_nav);
			}
		}

		public unsafe void OpenMpFile(int readOrWrite)
		{
			Module1.fi(m_qc, readOrWrite);
		}

		public unsafe void CloseMpFile()
		{
			Module1.fk(m_qc);
		}

		public unsafe void FreeQCNavMem()
		{
			Module1.ff(m_qc);
		}

		public unsafe void QCProcessEpoch(obs_t_clr obs)
		{
			// A null epoch wrapper is skipped without error, as are null arguments to SetQCParam
			// and SetNavData.
			if (obs != null)
			{
				Module1.fm(m_qc, *obs.m_obs);
			}
		}

		public unsafe void GetQCResult(ref QCResultCLR qcresultclr)
		{
			// qcresultclr must be non-null, because op_Assign is called on it directly.
			qcresultclr.op_Assign(Module1.fn(m_qc));
		}

		public unsafe void ResetFilter()
		{
			Module1.fo(m_qc);
		}

		public unsafe void QCPhaseMultipath()
		{
			Module1.fp(m_qc);
		}

		public unsafe void InitialObsAll()
		{
			Module1.fq(m_qc);
		}

		public unsafe void FreeAllObs()
		{
			Module1.fr(m_qc);
		}

		/// <summary>
		/// The .mp file OpenMpFile opens: 1 writes each closed arc's multipath records, 0 reads
		/// them back with ReadMpRecord.
		/// </summary>
		public unsafe void SetMpFullFilePath(string path)
		{
			Module1.fj(m_qc, path);
		}

		/// <summary>
		/// Reads the next record of the .mp file opened with OpenMpFile(0) into mp; false at the
		/// end of the file or when no file is open for reading.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ReadMpRecord(QCMpCLR mp)
		{
			if (mp == null)
			{
				return false;
			}
			return Module1.fl(m_qc, mp.m_qcMp);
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

		public unsafe CHCQC.QualityCheck* m_qc;
	}
}
