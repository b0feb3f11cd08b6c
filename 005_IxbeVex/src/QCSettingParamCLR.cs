/*
 * Holds the checker's 440-byte settings block, constructed by ce with the default settings, which
 * QualityCheckCLR.SetQCParam passes to the engine by pointer; FreeNative runs cf on the block
 * before deleting it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxbeVex
{
	public class QCSettingParamCLR : IDisposable
	{
		public unsafe QCSettingParamCLR()
		{
			CHCQC.QCSettingParam* allocated = (CHCQC.QCSettingParam*)Module1.@new(440ul);
			CHCQC.QCSettingParam* setting = null;
			bool constructed = false;
			try
			{
				if (allocated != null)
				{
					setting = Module1.ce(allocated);
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete((void*)allocated, 440ul);
				}
			}
			m_QcSet = setting;
		}

		/// <summary>
		/// Copies every setting of another wrapper into this one; a null source changes nothing.
		/// </summary>
		public unsafe void Set(QCSettingParamCLR other)
		{
			if (other != null)
			{
				Module1.cg(m_QcSet, other.m_QcSet);
			}
		}

		private unsafe void FreeNative()
		{
			CHCQC.QCSettingParam* setting = m_QcSet;
			if (setting != null)
			{
				Module1.cf(setting);
				Module1.delete((void*)setting, 440ul);
				m_QcSet = null;
			}
		}

		public unsafe bool isCheckSNR
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				// The flag is the block's first byte: any nonzero value reads as true, and the
				// setter writes a single byte.
				return *(byte*)m_QcSet != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				*(bool*)m_QcSet = value;
			}
		}

		public unsafe int satSys
		{
			get
			{
				return m_QcSet->satSys;
			}
			set
			{
				m_QcSet->satSys = value;
			}
		}

		public unsafe int ephType
		{
			get
			{
				return m_QcSet->ephType;
			}
			set
			{
				m_QcSet->ephType = value;
			}
		}

		public unsafe int nFreq
		{
			get
			{
				return m_QcSet->nFreq;
			}
			set
			{
				m_QcSet->nFreq = value;
			}
		}

		public unsafe int slipThreshold
		{
			get
			{
				return m_QcSet->slipThreshold;
			}
			set
			{
				m_QcSet->slipThreshold = value;
			}
		}

		public unsafe double elevMask
		{
			get
			{
				return m_QcSet->elevMask;
			}
			set
			{
				m_QcSet->elevMask = value;
			}
		}

		public unsafe double maxMp1Rms
		{
			get
			{
				return m_QcSet->maxMp1Rms;
			}
			set
			{
				m_QcSet->maxMp1Rms = value;
			}
		}

		public unsafe double maxMp2Rms
		{
			get
			{
				return m_QcSet->maxMp2Rms;
			}
			set
			{
				m_QcSet->maxMp2Rms = value;
			}
		}

		public unsafe double maxMp5Rms
		{
			get
			{
				return m_QcSet->maxMp5Rms;
			}
			set
			{
				m_QcSet->maxMp5Rms = value;
			}
		}

		public unsafe double dataUseThreshold
		{
			get
			{
				return m_QcSet->dataUseThreshold;
			}
			set
			{
				m_QcSet->dataUseThreshold = value;
			}
		}

		public unsafe double interval
		{
			get
			{
				return m_QcSet->interval;
			}
			set
			{
				m_QcSet->interval = value;
			}
		}

		public unsafe double snrGPSL1Min
		{
			get
			{
				return m_QcSet->snrGPSL1Min;
			}
			set
			{
				m_QcSet->snrGPSL1Min = value;
			}
		}

		public unsafe double snrGPSL2Min
		{
			get
			{
				return m_QcSet->snrGPSL2Min;
			}
			set
			{
				m_QcSet->snrGPSL2Min = value;
			}
		}

		public unsafe double snrGPSL5Min
		{
			get
			{
				return m_QcSet->snrGPSL5Min;
			}
			set
			{
				m_QcSet->snrGPSL5Min = value;
			}
		}

		public unsafe double snrGLOL1Min
		{
			get
			{
				return m_QcSet->snrGLOL1Min;
			}
			set
			{
				m_QcSet->snrGLOL1Min = value;
			}
		}

		public unsafe double snrGLOL2Min
		{
			get
			{
				return m_QcSet->snrGLOL2Min;
			}
			set
			{
				m_QcSet->snrGLOL2Min = value;
			}
		}

		public unsafe double snrGLOL3Min
		{
			get
			{
				return m_QcSet->snrGLOL3Min;
			}
			set
			{
				m_QcSet->snrGLOL3Min = value;
			}
		}

		public unsafe double snrBDSL1Min
		{
			get
			{
				return m_QcSet->snrBDSL1Min;
			}
			set
			{
				m_QcSet->snrBDSL1Min = value;
			}
		}

		public unsafe double snrBDSL2Min
		{
			get
			{
				return m_QcSet->snrBDSL2Min;
			}
			set
			{
				m_QcSet->snrBDSL2Min = value;
			}
		}

		public unsafe double snrBDSL3Min
		{
			get
			{
				return m_QcSet->snrBDSL3Min;
			}
			set
			{
				m_QcSet->snrBDSL3Min = value;
			}
		}

		public unsafe int numSatGPSSNR1
		{
			get
			{
				return m_QcSet->numSatGPSSNR1;
			}
			set
			{
				m_QcSet->numSatGPSSNR1 = value;
			}
		}

		public unsafe int numSatGPSSNR2
		{
			get
			{
				return m_QcSet->numSatGPSSNR2;
			}
			set
			{
				m_QcSet->numSatGPSSNR2 = value;
			}
		}

		public unsafe int numSatGPSSNR5
		{
			get
			{
				return m_QcSet->numSatGPSSNR5;
			}
			set
			{
				m_QcSet->numSatGPSSNR5 = value;
			}
		}

		public unsafe int numSatGLOSNR1
		{
			get
			{
				return m_QcSet->numSatGLOSNR1;
			}
			set
			{
				m_QcSet->numSatGLOSNR1 = value;
			}
		}

		public unsafe int numSatGLOSNR2
		{
			get
			{
				return m_QcSet->numSatGLOSNR2;
			}
			set
			{
				m_QcSet->numSatGLOSNR2 = value;
			}
		}

		public unsafe int numSatGLOSNR3
		{
			get
			{
				return m_QcSet->numSatGLOSNR3;
			}
			set
			{
				m_QcSet->numSatGLOSNR3 = value;
			}
		}

		public unsafe int numSatBDSSNR1
		{
			get
			{
				return m_QcSet->numSatBDSSNR1;
			}
			set
			{
				m_QcSet->numSatBDSSNR1 = value;
			}
		}

		public unsafe int numSatBDSSNR2
		{
			get
			{
				return m_QcSet->numSatBDSSNR2;
			}
			set
			{
				m_QcSet->numSatBDSSNR2 = value;
			}
		}

		public unsafe int numSatBDSSNR3
		{
			get
			{
				return m_QcSet->numSatBDSSNR3;
			}
			set
			{
				m_QcSet->numSatBDSSNR3 = value;
			}
		}

		public unsafe bool gpsL1
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->gpsL1 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->gpsL1 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool gpsL2
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->gpsL2 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->gpsL2 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool gpsL5
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->gpsL5 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->gpsL5 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool gloG1
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->gloG1 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->gloG1 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool gloG2
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->gloG2 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->gloG2 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool gloG3
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->gloG3 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->gloG3 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool bdsB1
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->bdsB1 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->bdsB1 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool bdsB2
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->bdsB2 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->bdsB2 = (byte)(value ? 1 : 0);
			}
		}

		public unsafe bool bdsB3
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_QcSet->bdsB3 != 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_QcSet->bdsB3 = (byte)(value ? 1 : 0);
			}
		}

		/// <summary>
		/// Disabled satellites as text, e.g. "G01;R05;C11".
		/// </summary>
		public unsafe string disableSats
		{
			get
			{
				return Module1.str(m_QcSet->disableSats);
			}
			set
			{
				Module1.cf(m_QcSet);
				m_QcSet->disableSats = Module1.strdup(value ?? "");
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

		public unsafe CHCQC.QCSettingParam* m_QcSet;
	}
}
