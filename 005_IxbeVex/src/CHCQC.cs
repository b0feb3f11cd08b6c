/*
 * The quality-check engine's native records, each with the size its wrapper allocates: the
 * settings, the processing constants, the per-satellite and SNR statistics, the result, the
 * multipath and ionosphere records and the checker itself. A field a wrapper reads at offset zero
 * stays the first field.
 */
using System;
using System.Runtime.InteropServices;
using GNSSStruct;

namespace CHCQC
{
	/// <summary>
	/// Quality-check settings (440 bytes). disableSats is a C string owned by the record and freed
	/// by Module1.cf.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 440)]
	public unsafe struct QCSettingParam
	{
		public byte isCheckSNR;
		public int satSys;
		public int ephType;
		public int nFreq;
		public int slipThreshold;
		public double elevMask;
		public double maxMp1Rms;
		public double maxMp2Rms;
		public double maxMp5Rms;
		public double dataUseThreshold;
		public double interval;
		public double snrGPSL1Min;
		public double snrGPSL2Min;
		public double snrGPSL5Min;
		public double snrGLOL1Min;
		public double snrGLOL2Min;
		public double snrGLOL3Min;
		public double snrBDSL1Min;
		public double snrBDSL2Min;
		public double snrBDSL3Min;
		public int numSatGPSSNR1;
		public int numSatGPSSNR2;
		public int numSatGPSSNR5;
		public int numSatGLOSNR1;
		public int numSatGLOSNR2;
		public int numSatGLOSNR3;
		public int numSatBDSSNR1;
		public int numSatBDSSNR2;
		public int numSatBDSSNR3;
		public byte gpsL1;
		public byte gpsL2;
		public byte gpsL5;
		public byte gloG1;
		public byte gloG2;
		public byte gloG3;
		public byte bdsB1;
		public byte bdsB2;
		public byte bdsB3;
		public sbyte* disableSats;
	}

	/// <summary>
	/// Processing constants (128 bytes); times in seconds, thresholds in metres, iodThreshold in
	/// cm/min.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 128)]
	public struct QCProcParam
	{
		public double minSNR;
		public double dataGap;
		public double msecTolerance;
		public int moveAvePnts;
		public int minEpoch;
		public double expectedMp1Rms;
		public double expectedMp2Rms;
		public double slipSigma;
		public double mp1SlipThreshold;
		public double mp2SlipThreshold;
		public double iodThreshold;
		public double interpolationDt;
		public double intervalSNR;
	}

	/// <summary>
	/// Statistics of one satellite (384 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 384)]
	public unsafe struct QCSatellite
	{
		public int sat;
		public int numOfPossEM;
		public int numOfCmpltAbvEM;
		public int numOfDelAbvEM;
		public int numOfAbvEM;
		public int numOfSlipBlwEM;
		public int numOfSlipAbvEM;
		public int numOfIodSlipBlwEM;
		public int numOfIodSlipAbvEM;
		public int numOfPossAbvZero;
		public int numOfActualL1;
		public int numOfActualL2;
		public int numOfActualL5;
		public int numOfPossL1;
		public int numOfPossL2;
		public int numOfPossL5;
		public long mpStaticNum;
		public double meanMp1;
		public double meanMp2;
		public double meanMp5;
		public double mp1Rms;
		public double mp2Rms;
		public double mp5Rms;
		/// <summary>
		/// Per MP1, MP2, MP5: samples, sum of the values and sum of the squared arc-debiased
		/// values.
		/// </summary>
		public fixed long mpCount[3];
		public fixed double mpSum[3];
		public fixed double mpSumSq[3];
	}

	/// <summary>
	/// SNR statistics per band (5280 bytes): index 0 below degThreshold, 1 at or above it; sums
	/// while processing, means once the result is taken.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 5280)]
	public unsafe struct QCSnr
	{
		public int snrInterv;
		public int degThreshold;
		public fixed double snr1[2];
		public fixed double snr2[2];
		public fixed double snr5[2];
		public fixed int snrCount1[2];
		public fixed int snrCount2[2];
		public fixed int snrCount5[2];
	}

	/// <summary>
	/// The check's result (68992 bytes): totals, then one QCSatellite per satellite number
	/// (index sat - 1), then the SNR statistics.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 68992)]
	public unsafe struct QCResult
	{
		public const int MAXSAT = 165;
		[FieldOffset(0)] public int errCode;
		[FieldOffset(4)] public int nsat;
		[FieldOffset(8)] public int numOfSvsWithNoNav;
		[FieldOffset(12)] public int numOfPossObsEpoch;
		[FieldOffset(16)] public int numOfCmpltObsEpoch;
		[FieldOffset(20)] public int numOfPossObsAbvZero;
		[FieldOffset(24)] public int numOfPossObsAbvEM;
		[FieldOffset(28)] public int numOfCmpltObsAbvEM;
		[FieldOffset(32)] public int numOfMissedObsAbvEM;
		[FieldOffset(36)] public int greaterEMNumT;
		[FieldOffset(40)] public int numOfDelObsAbvEM;
		[FieldOffset(44)] public int numOfIodSlipBlwEM;
		[FieldOffset(48)] public int numOfIodSlipAbvEM;
		[FieldOffset(52)] public int numOfIODOrMpSlipBlwEM;
		[FieldOffset(56)] public int numOfIODOrMpSlipAbvEM;
		[FieldOffset(64)] public double dataUseRatio;
		[FieldOffset(72)] public double meanRmsMp1;
		[FieldOffset(80)] public double meanRmsMp2;
		[FieldOffset(88)] public double meanRmsMp5;
		[FieldOffset(96)] public double OSR;
		[FieldOffset(104)] public gtime_t stTime;
		[FieldOffset(120)] public gtime_t edTime;
		[FieldOffset(352)] public fixed byte sats[MAXSAT * 384];
		[FieldOffset(63712)] public QCSnr snr;
	}

	/// <summary>
	/// One multipath record of the .mp file (96 bytes): debiased MP values in metres, azimuth
	/// and elevation in degrees. valid has bit 0, 1, 2 set when mp1, mp2, mp5 hold a value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	public struct QCMp
	{
		public int sat;
		public gtime_t time;
		public double az;
		public double el;
		public double mp1;
		public double mp2;
		public double mp5;
		public double arcEle;
		public byte mp1Slip;
		public byte mp2Slip;
		public byte mp5Slip;
		public byte mslip;
		public byte valid;
	}

	/// <summary>
	/// Float multipath log record (120 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 120)]
	public struct QCFloatMp
	{
		public long epoch_time;
		public double epoch_sec;
		public int sat;
		public double absoluteMp1;
		public double absoluteMp2;
		public double relativeMp1;
		public double relativeMp2;
		public byte mp1Slip;
		public byte mp2Slip;
	}

	/// <summary>
	/// Ionosphere record (80 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 80)]
	public struct QCIon
	{
		public byte slip;
		public int sat;
		public gtime_t time;
		public double referenceIon;
		public double relativeIon;
		public double absoluteIon;
		public double iod;
	}

	/// <summary>
	/// The checker (315472 bytes). state holds a GCHandle to the per-satellite tracking, the
	/// navigation copy and the open .mp file; the rest is plain data.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 315472)]
	public unsafe struct QualityCheck
	{
		public IntPtr state;
		public fixed double pos[3];
		public int nepoch;
		public int mpFileMode;
		public gtime_t firstTime;
		public gtime_t lastTime;
		public double interval;
		public QCSettingParam set;
		public QCProcParam prc;
		public QCResult result;
	}
}
