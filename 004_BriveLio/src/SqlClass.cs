/*
 * Plain data records for receiver test results, plus the filter used to select them.
 * SqlSelectCondition carries an optional filter by serial number and one by check date range, with
 * static parameter names to match. SqlFirmwareResult gathers product details, module tests and
 * pass flags, and pairs each flag with a property that gives localized passed or not-passed text.
 * SqlSoftwareResult is filled from an observation file's quality-check result by SetQCheckResult.
 * Both result classes are marked Serializable, so BinaryFormatter in GenericSerialize can write
 * them.
 */
using System;

namespace BriveLio
{
    /// <summary>
    /// Both flags start false, so a fresh condition filters by neither serial number nor date. A
    /// caller sets byRecSN together with recSN, or byCheckingDate together with checkFrom and
    /// checkUntil. The three static strings are the matching parameter names.
    /// </summary>
    public class SqlSelectCondition
    {
        public Boolean byRecSN = false;
        public string recSN = "";
        public Boolean byCheckingDate = false;
        /// <summary>
        /// checkFrom and checkUntil both start at DateTime.MinValue: the explicit new DateTime()
        /// and a field's default give the same value.
        /// </summary>
        public DateTime checkFrom = new DateTime();
        public DateTime checkUntil;
        public static String recSNCmd = "@recSN";
        public static String checkFromCmd = "@checkFrom";
        public static String checkUntilCmd = "@checkUntil";
        public SqlSelectCondition()
        {
            Initialize();
        }
        /// <summary>
        /// Resets only the two flags; recSN and the two dates keep their values, so calling it
        /// clears the filter choice without wiping entered values.
        /// </summary>
        public void Initialize()
        {
            byRecSN = false;
            byCheckingDate = false;
        }
    }

    [Serializable()]
    public class SqlFirmwareResult
    {
        // file name		
        public string fileName = "";
        public string filePath = "";

        // Product Info
        public string recType = "";
        public string recSN = "";
        public string recPN = "";
        public string firmVersion = "";
        /// <summary>
        /// Every DateTime field here starts at DateTime.MinValue until it is set.
        /// </summary>
        public System.DateTime prodDate = new System.DateTime();
        public System.DateTime firmDate = new System.DateTime();
        public System.DateTime expirDate = new System.DateTime();
        public System.DateTime beginCheckTime = new System.DateTime();
        public System.DateTime endCheckTime = new System.DateTime();
        // OEM
        public string radioType = "";
        public string oemType = "";
        public string oemN0 = "";
        public string gprsModuType = "";
        public string gprsIMEI = "";

        // BlueTooth
        public string btType = "";
        /// <summary>
        /// The arrays have fixed lengths (btTest 20 slots, radioTest and corsTest 3 each), but
        /// their elements start at the default value of the element type, so code filling them must
        /// set each slot.
        /// </summary>
        public BTTest[] btTest = new BTTest[20];

        //Radio
        public RadioTest[] radioTest = new RadioTest[3];

        //CORS Mode
        public CORSTest[] corsTest = new CORSTest[3];

        //HCN FileName
        public string hcnfile = "";

        //Report
        public string reportFileHtml = "";
        public string reportFileDoc = "";

        //Energy
        public double ram;

        //Check Result
        public bool isReadRecInfoOK = false;                // 是否读取接收机信息成功
        /// <summary>
        /// Each Str property maps its flag: false gives strStateNotPassed and true gives
        /// strStatePassed. The text is read from the resources on every get, so it follows the
        /// current resource culture.
        /// </summary>
        public string IsReadRecInfoOKStr
        {
            get
            {
                if (!isReadRecInfoOK)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool btInit = false;						// 蓝牙模块是否初始化成功
        public string BtInitStr
        {
            get
            {
                if (!btInit)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool btConnTest = false;			// 蓝牙连接是否成功
        public string BtConnTestStr
        {
            get
            {
                if (!btConnTest)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public double btConnSucc = 0.0;			    // 蓝牙连接成功率     
        public int btNum = 0;					// 蓝牙连接次数
        public double searchGNSSTime = 0.0;          // 搜星时间
        public bool accSensor = false;						// ACC传感器是否
        public string AccSensorStr
        {
            get
            {
                if (!accSensor)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool netRadio = false;					// 电台模式选择成功
        public string NetRadioStr
        {
            get
            {
                if (!netRadio)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool radioResult = false;					// 电台测试结果
        public string RadioResultStr
        {
            get
            {
                if (!radioResult)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool switchToNet = false;						// 电台切换到内置网络
        public string SwitchToNetStr
        {
            get
            {
                if (!switchToNet)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool corsResult = false;						// CORS模式测试结果
        public string CorsResultStr
        {
            get
            {
                if (!corsResult)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        public bool saveStaticData = false;					// 存储静态数据成功
        public string SaveStaticDataStr
        {
            get
            {
                if (!saveStaticData)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
        /// <summary>
        /// isTotalOK is a separate field, not computed from the other flags, so setting all the
        /// others true still leaves it false until it is set itself.
        /// </summary>
        public bool isTotalOK = false;							// 固件测试完成
        public string IsTotalOKStr
        {
            get
            {
                if (!isTotalOK)
                    return Properties.Resources.strStateNotPassed;
                else
                    return Properties.Resources.strStatePassed;
            }
        }
    }

    [Serializable()]
    public class SqlSoftwareResult
    {
        /// <summary>
        /// Copies one observation file's header and quality-check figures into this record. obsFile
        /// must not be null, because every line reads through it.
        /// </summary>
        public void SetQCheckResult(ObsfileInfo obsFile)
        {
            // Passing means exactly errCode 1; any other code, including 0, leaves isPassed false.
            isPassed = obsFile.QcResult.errCode == 1;
            obsFileName = obsFile.FileName;
            obsFilePath = obsFile.FileFullPath;
            recSN = obsFile.Header.receiverNumber;
            station = obsFile.Header.markerName;
            stTime = obsFile.QcResult.StartQCEpochTime.datetime;
            edTime = obsFile.QcResult.CurrentQCEpochTime.datetime;
            // Derived from the two times copied above. For example, a start of 08:00 and a current
            // time of 10:30 give 2 h 30 min; a current time earlier than the start gives a
            // negative span.
            obsLength = edTime - stTime;
            dataUseRatio = obsFile.QcResult.dataUseRatio;
            meanRmsMp1 = obsFile.QcResult.meanRmsMp1;
            meanRmsMp2 = obsFile.QcResult.meanRmsMp2;
            meanRmsMp5 = obsFile.QcResult.meanRmsMp5;
            slipRatio = obsFile.QcResult.oSlipsRatio;
            // Only indexes 0 and 1 are taken, so each source snr array needs at least two
            // elements. The values are copied into this record's own arrays, so later changes to
            // the source arrays do not show here.
            snr1[0] = obsFile.QcResult.snr.snr1[0];
            snr1[1] = obsFile.QcResult.snr.snr1[1];
            snr2[0] = obsFile.QcResult.snr.snr2[0];
            snr2[1] = obsFile.QcResult.snr.snr2[1];
            snr5[0]= obsFile.QcResult.snr.snr5[0];
            snr5[1]= obsFile.QcResult.snr.snr5[1];
            // Report paths are copied as given; the two report fields keep their empty default
            // only if the source values are empty.
            reportFileHtml= obsFile.ReportFileHtml;
            reportFileDoc= obsFile.ReportFileDoc;
        }

        public bool isPassed = false;
        public string obsFileName = "";
        public string obsFilePath = "";
        public string recSN = "";
        public string station = "";
        public DateTime stTime;
        public DateTime edTime;
        public TimeSpan obsLength;
        public double dataUseRatio;
        public double meanRmsMp1;
        public double meanRmsMp2;
        public double meanRmsMp5;
        public double slipRatio;
        public double[] snr1 = new double[2];
        public double[] snr2 = new double[2];
        public double[] snr5 = new double[2];
        public string reportFileHtml = "";
        public string reportFileDoc = "";
    }

    public class QCTotalResult
    {

    }
}
