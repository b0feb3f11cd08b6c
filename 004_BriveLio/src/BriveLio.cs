/*
 * Keeps the interface language as a process-wide number, maps it to culture names, and stores it
 * as one line in a text file in the program folder; it also defines fixed command-line error texts
 * and a serializable station record. Both culture lookups read lang at call time, so
 * ReadFromSettingFile must run before a worker thread is started for the saved choice to apply.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Net.NetworkInformation;
using RinexProcess;
using IxbeVex;
using BriveLio;

namespace BriveLio
{
	/// <summary>
	/// ConvertDoc 的摘要说明。
	/// 中英文切换说明
	/// </summary>
	public class ConvertDoc
	{
		/// <summary>
		/// Not range-checked; any value outside 0 to 4 is treated as English by
		/// GetUILanguageString.
		/// </summary>
		public static int lang=0; //0:中文 1:英文 2:俄文 3:法文 4:西班牙

		/// <summary>
		/// Decides which resource language a Processing worker thread gets: lang 3 gives fr, and
		/// lang 7 falls through to en.
		/// </summary>
		public static string GetUILanguageString()
		{
			if(lang==0)
				return "zh-cn";
			else if(lang==1)
				return "en";
			else if(lang==2)
				return "ru";
			else if(lang==3)
				return "fr";
			else if(lang==4)
				return "es";

			return "en";
		}

		/// <summary>
		/// Gives only zh-cn or en and is used as the worker's CurrentCulture: lang 2 gives ru for
		/// texts but en for number and date formatting.
		/// </summary>
		public static string GetThreadLanguageString()
		{
			if(lang==0)
				return "zh-cn";//for support the platform of SNX
			else
				return "en";//to visit the system api
		}

		/// <summary>
		/// Replaces the whole file with one line such as lang=1, the form ReadFromSettingFile
		/// parses; any failure is discarded, leaving the choice unsaved.
		/// </summary>
		public static void SaveTOSettingFile()
		{
			try
			{
				StreamWriter sW = new StreamWriter(Application.StartupPath+"\\BriveLiotoolsetting.rtf");

				sW.WriteLine("lang="+lang.ToString());
				sW.Close();
			}
			catch(Exception ex)
			{
				ex.GetType();
			}
		}

		public static void ReadFromSettingFile()
		{
			try
			{
				using (StreamReader sR = new StreamReader(Application.StartupPath + "\\BriveLiotoolsetting.rtf"))
				{
					string temp = "";
					//读LANG
					string s = sR.ReadLine();
					// Takes the text after the first '=', so lang=4 gives 4; a missing or empty file,
					// a line with no '=' or a non-number throws, and the empty catch keeps lang as it
					// was.
					temp = s.Split(new char[]{'='})[1];
					lang = int.Parse(temp);
					sR.Close();
				}
			}
			catch
			{
			}
		}
	}//class ConvertDoc

	/// <summary>
	/// 命令行错误提示
	/// </summary>
	class CommandLineError
	{
		/// <summary>
		/// Fixed English strings, not resource lookups, so lang does not change them.
		/// </summary>
		public static string ERROR_FILENAME = "Error:File name error!";
		public static string ERROR_FILEFORMAT = "Error:File format is not supported by BriveLio!";
		public static string ERROR_FILEHEADERROR = "Error:File head Error!";
		public static string ERROR_FILEREADFAILED = "Error:File reading failed!";
		public static string ERROR_FILENONE = "No file input!";
		public static string ERROR_CREATEDIR = "Creating directory failed, please check the name of the directory.";
	}
}
	


namespace BriveLio
{
	/// <summary>
	/// Summary description for StationInfo
	/// </summary>
	[Serializable]
	public class StationInfo
	{
		/// <summary>
		/// [Serializable] makes binary serialization store these private fields by name, so
		/// renaming one changes the stored form.
		/// </summary>
		private string stationId;
		private string stationNumber;
		private string antennaType;
		private string antennaManufacturer;
		private string antennaSerialNumber;
		private string receiverType;
		private string receiverManufacturer;
		private string receiverVersion;
		private string receiverSerialNumber;
		private AntSurveyMethod antennaSurvey;
		private double antennaHeight;
		private double antennaHeightCorrected;
		private double approxX;
		private double approxY;
		private double approxZ;

		public string StationId
		{
			get{return stationId;}
			set{stationId = value;}
		}

		public string StationNumber
		{
			get{return stationNumber;}
			set{stationNumber = value;}
		}

		public string AntennaType
		{
			get{return antennaType;}
			set{antennaType = value;}
		}

		public string AntennaManufacturer
		{
			get{return antennaManufacturer;}
			set{antennaManufacturer = value;}
		}

		public string AntennaSerialNumber
		{
			get{return antennaSerialNumber;}
			set{antennaSerialNumber = value;}
		}

		public string ReceiverType
		{
			get{return receiverType;}
			set{receiverType = value;}
		}

		public string ReceiverManufacturer
		{
			get{return receiverManufacturer;}
			set{receiverManufacturer = value;}
		}

		public string ReceiverVersion
		{
			get{return receiverVersion;}
			set{receiverVersion = value;}
		}

		public string ReceiverSerialNumber
		{
			get{return receiverSerialNumber;}
			set{receiverSerialNumber = value;}
		}

		public AntSurveyMethod AntennaSurvey
		{
			get{return antennaSurvey;}
			set{antennaSurvey = value;}
		}

		public double AntennaHeight
		{
			get{return antennaHeight;}
			set{antennaHeight = value;}
		}

		public double AntennaHeightCorrected
		{
			get{return antennaHeightCorrected;}
			set{antennaHeightCorrected = value;}
		}

		public double ApproxX
		{
			get{return approxX;}
			set{approxX = value;}
		}

		public double ApproxY
		{
			get{return approxY;}
			set{approxY = value;}
		}

		public double ApproxZ
		{
			get{return approxZ;}
			set{approxZ = value;}
		}

		/// <summary>
		/// Copies every field from the argument; later setter calls on either object do not affect
		/// the other, and a null argument throws.
		/// </summary>
		public void Set(StationInfo stationinfo)
		{
			this.stationId = stationinfo.StationId;
			this.stationNumber = stationinfo.StationNumber;
			this.antennaType = stationinfo.AntennaType;
			this.antennaManufacturer = stationinfo.AntennaManufacturer;
			this.antennaSerialNumber = stationinfo.AntennaSerialNumber;
			this.receiverType = stationinfo.ReceiverType;
			this.receiverManufacturer = stationinfo.ReceiverManufacturer;
			this.receiverVersion = stationinfo.ReceiverVersion;
			this.receiverSerialNumber = stationinfo.ReceiverSerialNumber;
			this.antennaSurvey = stationinfo.AntennaSurvey;
			this.antennaHeight = stationinfo.AntennaHeight;
			this.antennaHeightCorrected = stationinfo.AntennaHeightCorrected;
			this.approxX = stationinfo.ApproxX;
			this.approxY = stationinfo.ApproxY;
			this.approxZ = stationinfo.ApproxZ;
		}
	}//class StationInfo
}
