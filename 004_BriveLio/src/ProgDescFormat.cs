/*
 * Hands out progress-message texts, one read-only property per resource key, each fetched from the
 * project resources on every read. GetString uses the calling thread's CurrentUICulture, so a read
 * on the Processing worker thread gives the language that lang selected, and a key missing from
 * the resources gives null. The regions group texts by where they appear: first bar, PCSetting,
 * quality checking, second bar, finished file, all files finished, combining and CRX conversion.
 */
using System.Resources;
using System.Text;

namespace BriveLio
{
	/// <summary>
	/// 进度描述格式控制字符串
	/// </summary>
	public class ProgDescFormat
	{
		/// <summary>
		/// Each instance builds its own ResourceManager; nothing is cached here, so every property
		/// read repeats the resource search.
		/// </summary>
		ResourceManager rm = new ResourceManager(typeof(BriveLio.Properties.Resources));

		#region 第一进度条

		/// <summary>
		/// Property names mirror the keys with the first letter raised; the lookup is exact, so a
		/// key renamed in the resources returns null here rather than failing to compile.
		/// </summary>
		public string Prgstr1format
		{
			get { return rm.GetString("prgstr1format"); }
		}

		public string Prgstr2format
		{
			get { return rm.GetString("prgstr2format"); }
		}

		public string PrgstrImportObsfileFormat
		{
			get { return rm.GetString("prgstrImportObsfileFormat"); }
		}

		#endregion

		#region PCSetting

		public string PrgstrSerialPortFormat
		{
			get { return rm.GetString("prgstrSerialPortFormat"); }
		}

		public string PrgstrSerialPortSN
		{
			get { return rm.GetString("prgstrSerialPortSN"); }
		}

		public string PrgstrSerialPortCORSSet
		{
			get { return rm.GetString("prgstrSerialPortCORSSet"); }
		}

		public string PrgstrSerialPortRadioSet
		{
			get { return rm.GetString("prgstrSerialPortRadioSet"); }
		}

		public string PrgstrSerialPortSwitchSet
		{
			get { return rm.GetString("prgstrSerialPortSwitchSet"); }
		}

		public string PrgstrSerialPortSetCompletedFormat
		{
			get { return rm.GetString("prgstrSerialPortSetCompletedFormat"); }
		}

		public string PrgstrSerialPortAllCompleted
		{
			get { return rm.GetString("prgstrSerialPortAllCompleted"); }
		}

		#endregion

		#region Quality checking

		public string PrgstrDecoding
		{
			get { return rm.GetString("prgstrDecoding"); }
		}

		public string PrgstrObsPhaseGenerating
		{
			get { return rm.GetString("prgstrObsPhaseGenerating"); }
		}

		public string PrgstrSNRGenerating
		{
			get { return rm.GetString("prgstrSNRGenerating"); }
		}

		public string PrgstrSatNumGenerating
		{
			get { return rm.GetString("prgstrSatNumGenerating"); }
		}

		public string PrgstrSerializing
		{
			get { return rm.GetString("prgstrSerializing"); }
		}

		#endregion

		#region 质量检查

		/// <summary>
		/// The key is spelled prgstrQChecing as it stands; the property and the resource entry must
		/// keep the same spelling.
		/// </summary>
		public string PrgstrQChecing
		{
			get {return rm.GetString("prgstrQChecing"); }
		}

		#endregion

		#region RINEX格式转换

		public string PrgstrRINEXConverting
		{
			get { return rm.GetString("prgstrRINEXConverting"); }
		}

		#endregion

		#region 第二进度条

		public string PrgstrObsSpliting
		{
			get { return rm.GetString("prgstrObsSpliting"); }
		}

		public string PrgstrSetting
		{
			get { return rm.GetString("prgstrSetting"); }
		}

		#endregion

		#region 完成第一进度条时

		public string PrgstrQChecked
		{
			get { return rm.GetString("prgstrQChecked"); }
		}

		public string PrgstrRINEXConverted
		{
			get { return rm.GetString("prgstrRINEXConverted"); }
		}

		public string PrgstrObsFileLoaded
		{
			get { return rm.GetString("prgstrObsFileLoaded"); }
		}

		#endregion

		#region 完成所有文件时

		public string PrgstrQCheckedAllFiles
		{
			get { return rm.GetString("prgstrQCheckedAllFiles"); }
		}

		public string PrgstrRINEXConvertedAllFiles
		{
			get { return rm.GetString("prgstrRINEXConvertedAllFiles"); }
		}

		public string PrgstrObsFilesAllLoaded
		{
			get { return rm.GetString("prgstrObsFilesAllLoaded"); }
		}

		#endregion

		#region 文件拼接

		public string PrgstrFilesCombining
		{
			get { return rm.GetString("prgstrFilesCombining"); }
		}

		public string PrgstrFilesWaiting
		{
			get { return rm.GetString("prgstrFilesWaiting"); }
		}

		public string PrgstrFilesCombined
		{
			get { return rm.GetString("prgstrFilesCombined"); }
		}

		public string PrgstrCombiningInformations
		{
			get { return rm.GetString("prgstrCombiningInformations"); }
		}

		#endregion

		#region CRX格式转换

		/// <summary>
		/// Read at call time like the rest, so a culture change on the reading thread affects the
		/// next read.
		/// </summary>
		public string PrgstrTransingCRX
		{
			get { return rm.GetString("prgstrTransingCRX"); }
		}
		#endregion
	}//class ProgDescFormat
}
