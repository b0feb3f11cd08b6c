/*
 * Holds the checker's 440-byte settings block, which QualityCheckCLR.SetQCParam passes to the
 * engine by pointer; FreeNative runs cf on the block before deleting it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxbeVex
{
	public class QCSettingParamCLR : IDisposable
	{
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
