/*
 * Holds the editable header of one observation file for display in a Windows Forms property grid.
 * Attributes decide which properties are shown, how they are grouped, which are read-only and
 * which are offered as drop-down lists. The drop-down entries live in the Values lists of the
 * string converter types. The constructor fills those lists from fixed resource strings and from
 * the antenna and receiver libraries, grouped by manufacturer. Choosing a manufacturer refills the
 * matching type list and may replace the current type with the first one listed. Changing the
 * antenna height, survey method, antenna make or antenna type recomputes the reduced height
 * through the attached ObsfileInfo, which must be assigned first or the reduced height stays as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using BriveLio.Properties;
using Receiver = ManagerUtility.Receiver;
using ReceiverManager = ManagerUtility.ReceiverManager;

namespace BriveLio
{
    /// <summary>
    /// The property grid selects FullPath first when an instance is shown.
    /// </summary>
    [DefaultProperty("FullPath")]
    public class ObsFileProperty : GlobalizedObject
    {
        //用准字修饰的,都是用来描述显示在左侧lable上的文字信息
        const string zerostr = "0.0000";
        const double zero = 0;
        /// <summary>
        /// Starting value of both manufacturer fields and the DefaultValue of the manufacturer and
        /// type properties; the manufacturer list builders compare it, ignoring case, with the
        /// library names.
        /// </summary>
        const string unknown = "Unknown";

        //属性分组标识
        private const string attrObsSatelliteInfo = "SatelliteInfo";
        private const string attrFileInfo = "ObsfileInfo";
        private const string attrStationInfo = "StationInfo";
        private const string attrReceiverInfo = "ReceiverInfo";
        private const string attrAntennaInfo = "AntennaInfo";
        private const string attrObserverInfo = "ObservationInfo";

        /// <summary>
        /// Only ReduceAntennaHeight reads it; while it is null, edits to height, method, make or
        /// type leave heightAntennaCorrected untouched.
        /// </summary>
        private ObsfileInfo obsfileinfo;//从观测文件中反求的信息
        //左侧显示的信息，右侧允许显示文本编辑框，以供用户动态修改信息
        private FileType fileType;
        private const string displayFileType = "文件类型";

        private string fullPath;
        private const string displayFullPath = "文件路径";

        private string fileName;
        private const string displayFileName = "文件名";

        private string markerName;
        private const string displayMarkerName = "测站名";

        private string markerNumber;

        //antenna
        private string snAntenna;
        private const string displaySNAntenna = "天线序列号";

        private string typeAntenna;
        private string manufacturerAntenna = unknown;
        private const string displayTypeAntenna = "天线类型";
        private const string displayManufacturerAntenna = "天线厂商";

        //receiver
        private string snReceiver;
        private const string displaySNReceiver = "接收机序列号";

        private string typeReceiver;
        private string versionReceiver;
        private string manufacturerReceiver = unknown;
        private const string displayTypeReceiver = "接收机类型";
        private const string displayVersionReceiver = "接收机版本";
        private const string displayManufacturerReceiver = "接收机厂商";

        /// <summary>
        /// Height as entered, measured with the method held in antSurvey.
        /// </summary>
        private double heightAntenna;
        /// <summary>
        /// Output of ReduceAntennaHeight: heightAntenna converted from antSurvey to the reference
        /// chosen by the file header.
        /// </summary>
        private double heightAntennaCorrected;
        private const string displayHeightAntenna = "测量天线[m]";

        private AntSurveyMethod antSurvey;
        private const string displayAntSurveyMethod = "测量方式";

        private string stObsTime;
        private const string displayStObsTime = "开始时间";

        private string edObsTime;
        private const string displayEdObsTime = "结束时间";

        private double x;
        private const string displayX = "空间直角坐标X";

        private double y;
        private const string displayY = "空间直角坐标Y";

        private double z;
        private const string displayZ = "空间直角坐标Z";

        private double interval;
        private const string displayInterval = "采样间隔[s]";

        private int numEpochs;
        private const string displayNumEpochs = "观测历元数";

        private int numSatGPS;
        private const string displayNumSatGPS = "GPS卫星个数";

        private int numSatGLO;
        private const string displayNumSatGLO = "GLONASS卫星个数";

        private int numSatBDS;
        private const string displayNumSatBDS = "北斗卫星个数";

        /// <summary>
        /// Values is reached through the converter type names, so the lists are shared by all
        /// instances, and building a second ObsFileProperty clears and refills what the first one
        /// shows. The manufacturer fields still hold "Unknown" here. Because of that, the type
        /// lists are filled only if a library manufacturer spells "Unknown" in some case; otherwise
        /// they stay empty until a manufacturer is set.
        /// </summary>
        public ObsFileProperty() 
        {
            //初始化左下角的几个属性列表
            InitializeAntennaManufacturerList();
            InitializeReceiverManufacturerList();

            InitializeAntMeasureToList();

            InitializeFileTypeList();
        }

        /// <summary>
        /// The entries follow the texts SurveyMethodStr maps, starting with the unknown case, and
        /// the grid offers them in this order.
        /// </summary>
        public void InitializeAntMeasureToList()
        {
            // Clearing first keeps repeated calls from doubling the entries.
            AntMeasureToStringConverter.Values.Clear();
            AntMeasureToStringConverter.Values.Add(Resources.strAntMeasuredUnknown);
            AntMeasureToStringConverter.Values.Add(Resources.strAntBottom); 
            AntMeasureToStringConverter.Values.Add(Resources.strAntPhaseCenter);
            AntMeasureToStringConverter.Values.Add(Resources.strAntSlant);
        }

        /// <summary>
        /// Same texts as the branches of FiletypeStr, with RINEX first, which is also that
        /// property's fallback.
        /// </summary>
        public void InitializeFileTypeList()
        {
            FileTypeStringConverter.Values.Clear();
            FileTypeStringConverter.Values.Add(Resources.strFileRINEX);
            FileTypeStringConverter.Values.Add(Resources.strFileHCN);
            FileTypeStringConverter.Values.Add(Resources.strFileTrimbleBD9);
            FileTypeStringConverter.Values.Add(Resources.strFileNovatelNOV);
            FileTypeStringConverter.Values.Add(Resources.strFileHemisphere);
        }

        /// <summary>
        /// 把在库中出现过的天线厂商所有罗列出来显示到List中
        /// </summary>
        public void InitializeAntennaManufacturerList()
        {
            // Each library entry is a group of antennas whose first element names the
            // manufacturer. Null or empty groups are skipped. A name already listed is not added
            // again; that check is case-sensitive, so names differing only in case both appear.
            AntennaManufacturerStringConverter.Values.Clear();

            for (int i = 0; i < AntennaManager.AntennaList.Count; i++)
            {

                // The cast throws InvalidCastException for an element that is not a List<Antenna>.
                List<Antenna> altAntenna = (List<Antenna>)AntennaManager.AntennaList[i];

                if (null != altAntenna)
                {
                    if (altAntenna.Count >= 1 && !AntennaManufacturerStringConverter.Values.Contains(altAntenna[0].Manufacturer))
                    {
                        AntennaManufacturerStringConverter.Values.Add(altAntenna[0].Manufacturer);

                        // The current manufacturer is matched ignoring case and then takes the
                        // library's spelling, e.g. a stored "abc" becomes "ABC" when the library
                        // writes it so; the type list is then built for it.
                        if (altAntenna[0].Manufacturer.ToUpper() == manufacturerAntenna.ToUpper())
                        {
                            manufacturerAntenna = altAntenna[0].Manufacturer;
 
                            InitializeAntennaInfo(this.manufacturerAntenna);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the antenna type list, in library order, from the first group whose
        /// manufacturer equals the argument ignoring case; with no matching group the list stays
        /// empty. A null argument throws once a non-empty group is reached, and so does a group
        /// whose first manufacturer is null.
        /// </summary>
        public void InitializeAntennaInfo(String manufacturer)
        {
            AntennaStringConverter.Values.Clear();

            for (int i = 0; i < AntennaManager.AntennaList.Count; i++)
            {
                List<Antenna> altAntenna = (List<Antenna>)AntennaManager.AntennaList[i];

                if (altAntenna != null && altAntenna.Count >= 1 &&
                    altAntenna[0].Manufacturer.ToUpper().Equals(manufacturer.ToUpper()))
                {
                    for (int j = 0; j < altAntenna.Count; j++)
                    {
                        AntennaStringConverter.Values.Add(altAntenna[j].Type);                       
                    }
                    
                    // Only the first matching group is read; a later group with the same
                    // manufacturer in another case adds nothing.
                    break; //already got the list of antenna type
                }
            }

            // Keeps typeAntenna when it is among the listed types, otherwise switches to the
            // first: list {"A","B"} with typeAntenna "C" gives "A". An empty list leaves
            // typeAntenna as it was, null included.
            if (AntennaStringConverter.Values.Count > 0)
            {
                if (!AntennaStringConverter.Values.Contains(typeAntenna))
                    this.typeAntenna = (String)AntennaStringConverter.Values[0];
            }
        }

        /// <summary>
        /// Same scheme as the antenna list over ReceiverManager.ReceiverList: the first element of
        /// each non-empty group names the maker and exact duplicates are skipped. A
        /// case-insensitive match with manufacturerReceiver adopts the library spelling and fills
        /// the receiver type list.
        /// </summary>
        public void InitializeReceiverManufacturerList()
        {
            //增加StandardValue
            ReceiverManufacturerStringConverter.Values.Clear();

            for (int i = 0; i < ReceiverManager.ReceiverList.Count; i++)
            {
                List<Receiver> altReceiver = (List<Receiver>)ReceiverManager.ReceiverList[i];
                if (null != altReceiver && altReceiver.Count >= 1 &&
                        !ReceiverManufacturerStringConverter.Values.Contains(altReceiver[0].Manufacturer))
                {
                    ReceiverManufacturerStringConverter.Values.Add(altReceiver[0].Manufacturer);

                    if (altReceiver[0].Manufacturer.ToUpper() == manufacturerReceiver.ToUpper())
                    {
                        manufacturerReceiver = altReceiver[0].Manufacturer;

                        InitializeReceiverInfo(this.manufacturerReceiver);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors InitializeAntennaInfo for receivers: only the first matching group is read, and
        /// typeReceiver moves to the first listed type unless it is already among them.
        /// </summary>
        public void InitializeReceiverInfo(String manufacturer)
        {
            ReceiverStringConverter.Values.Clear();

            for (int i = 0; i < ReceiverManager.ReceiverList.Count; i++)
            {
                List<Receiver> altReceiver = (List<Receiver>)ReceiverManager.ReceiverList[i];

                if (altReceiver != null && altReceiver.Count >= 1&& 
                    altReceiver[0].Manufacturer.ToUpper().Equals(manufacturer.ToUpper()))
                {
                    for (int j = 0; j < altReceiver.Count; j++)
                    {
                         ReceiverStringConverter.Values.Add(altReceiver[j].Type);                       
                    }
                    break; //已经获取了全部的接收机类型，跳出判断循环
                }
            }

            if (ReceiverStringConverter.Values.Count > 0)
            {
                if (!ReceiverStringConverter.Values.Contains(typeReceiver))
                    this.typeReceiver = (String)ReceiverStringConverter.Values[0];
            }
        }

        /// <summary>
        /// Called by the ManufacturerAntenna setter before the new name is stored, so the type list
        /// is built from the argument, not from the field.
        /// </summary>
        public void AntennaManufacturerChanged(String value)
        {
            InitializeAntennaInfo(value);
        }

        
        /// <summary>
        /// Receiver counterpart; unlike the antenna path it triggers no height reduction.
        /// </summary>
        public void ReceiverManufacturerChanged(String value)
        {
            InitializeReceiverInfo(value);
        }

        /// <summary>
        /// Recomputes heightAntennaCorrected from heightAntenna, the method it was measured with
        /// and the target the header asks for. Every antenna setter calls it, so the result follows
        /// each edit.
        /// </summary>
        public void ReduceAntennaHeight()
        {
            if (null != obsfileinfo)
            {
                // Overwrites manufacturerAntenna with what the search returns. typeAntenna is
                // passed by reference, so the search may rewrite it too, and a name just typed
                // into ManufacturerAntenna can be replaced here.
                manufacturerAntenna = obsfileinfo.SearchAntennaManufacturer(ref typeAntenna);

                // A true header flag reduces to the phase centre; false reduces to VERTICAL, the
                // method SurveyMethodStr shows as strAntBottom.
                AntSurveyMethod toSurveyWhere =
                    obsfileinfo.Header.reduceToPhase ? AntSurveyMethod.PHASECENTER : AntSurveyMethod.VERTICAL;

                // Converts from the antSurvey method to the chosen target using
                // obsfileinfo.antenna, and stores whatever that returns.
                heightAntennaCorrected = obsfileinfo.antenna.GetAntennaHeight(heightAntenna,
                                                                                      antSurvey,
                                                                                      toSurveyWhere);
            }
        }
        
        /// <summary>
        /// Hidden from the grid; assigning it does not recompute heightAntennaCorrected until one
        /// of the antenna setters runs.
        /// </summary>
        [Browsable(false)]
        public ObsfileInfo Obsfileinfo
        {
            get
            {
                return obsfileinfo;
            }
            set
            {
                obsfileinfo = value;
            }
        }

        //FileInfo

        [GlobalizedCategory(attrFileInfo), ReadOnly(true)]
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        [GlobalizedCategory(attrFileInfo), ReadOnly(true)]
        public string FullPath
        {
            get
            {
                return fullPath;
            }
            set
            {
                fullPath = value;
            }
        }

        /// <summary>
        /// Hidden enum behind FiletypeStr, which shows it as text.
        /// </summary>
        [Browsable(false)]
        public FileType Filetype
        {
            get
            {
                return this.fileType;
            }
            set
            {
                fileType = value;
            }
        }

        /// <summary>
        /// ReadOnly in the grid, so only code reaches this setter.
        /// </summary>
        [GlobalizedCategory(attrFileInfo), ReadOnly(true)]
        [TypeConverter(typeof(FileTypeStringConverter))]
        public string FiletypeStr
        {
            get
            {
                // RINEXFILE and any FileType not tested below both show the RINEX text.
                String typeText = Resources.strFileRINEX;
                if (fileType == FileType.HCNFILE)
                {
                    typeText = Resources.strFileHCN;
                }
                else if (fileType == FileType.BD9FILE)
                {
                    typeText = Resources.strFileTrimbleBD9;
                }
                else if (fileType == FileType.NOVFILE)
                {
                    typeText = Resources.strFileNovatelNOV;
                }
                else if (fileType == FileType.HEMIFILE)
                {
                    typeText = Resources.strFileHemisphere;
                }
                return typeText;
            }
            set
            {
                // Text matching none of the resource strings leaves RINEXFILE; the comparison is
                // exact, so a difference in case or spacing also falls back to RINEX.
                this.fileType = FileType.RINEXFILE;
                if (value == Resources.strFileHCN)
                {
                    this.fileType = FileType.HCNFILE;
                    return;
                }
                if (value == Resources.strFileTrimbleBD9)
                {
                    this.fileType = FileType.BD9FILE;
                    return;
                }
                if (value == Resources.strFileNovatelNOV)
                {
                    this.fileType = FileType.NOVFILE;
                    return;
                }
                if (value == Resources.strFileHemisphere)
                {
                    this.fileType = FileType.HEMIFILE;
                    return;
                }   
            }
        }

        //Station Info

        /// <summary>
        /// 7-char station identifier (marker name).
        /// </summary>
        [GlobalizedCategory(attrStationInfo), ReadOnly(false)]
        public String MarkerName
        {
            get
            {
                return markerName;
            }
            set
            {
                markerName = value;
            }
        }

        /// <summary>
        /// Station marker number   
        /// </summary>
        [GlobalizedCategory(attrStationInfo), ReadOnly(false)]
        public String MarkerNumber
        {
            get
            {
                return markerNumber;
            }
            set
            {
                markerNumber = value;
            }
        }

        /// <summary>
        /// Approximate X coordinate of marker position XYZ     [m]
        /// </summary>
        [GlobalizedCategory(attrStationInfo), ReadOnly(false)]
        [DefaultValue(zerostr)]
        public string ApproxX
        {
            // Four decimals in the current culture, e.g. x = 12.3 shows "12.3000". The setter
            // parses back with Double.Parse in the same culture: "abc" throws FormatException and
            // null throws ArgumentNullException, and x keeps its old value.
            get
            {   
                return String.Format("{0:F4}", x);
            }
            set
            {
                x = Double.Parse(value);
            }
        }

        /// <summary>
        /// X coordinate of marker position XYZ     [m]
        /// </summary>
        [Browsable(false)]
        public double X
        {
            // Unrounded value behind ApproxX, hidden from the grid.
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        /// <summary>
        /// Approximate Y coordinate of marker position XYZ     [m]
        /// </summary>
        [GlobalizedCategory(attrStationInfo), ReadOnly(false)]
        [DefaultValue(zerostr)]
        public string ApproxY
        {
            get
            {
                return String.Format("{0:F4}", y);
            }
            set
            {
                // Parsed like ApproxX; bad text throws and y keeps its value.
                y = Double.Parse(value);
            }
        }

        /// <summary>
        /// Y coordinate of marker position XYZ     [m]
        /// </summary>
        [Browsable(false)]
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        /// <summary>
        /// Approximate Z coordinate of marker position XYZ     [m]
        /// </summary>
        [GlobalizedCategory(attrStationInfo), ReadOnly(false)]
        [DefaultValue(zerostr)]
        public string ApproxZ
        {
            get
            {
                return String.Format("{0:F4}", z);
            }
            set
            {
                // Same parsing and failure cases as ApproxX.
                z = Double.Parse(value);
            }
        }

        /// <summary>
        /// Z coordinate of marker position XYZ     [m]
        /// </summary>
        [Browsable(false)]
        public double Z
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        //Receiver Info

        /// <summary>
        /// Manufacturer of the receiver.
        /// </summary>
        [GlobalizedCategory(attrReceiverInfo),
            ReadOnly(false),
            DefaultValue(unknown), TypeConverter(typeof(ReceiverManufacturerStringConverter))]
        public string ManufacturerReceiver
        {
            get
            {
                return manufacturerReceiver;
            }
            set
            {
                // The comparison is exact, so retyping the same name in another case still
                // rebuilds the receiver type list, which may move typeReceiver to the first listed
                // type.
                if(value != manufacturerReceiver)
                {
                    ReceiverManufacturerChanged(value);
                }
 
                // Stored after the rebuild and as given, not in the library spelling.
                manufacturerReceiver = value;
            }
        }

        /// <summary>
        /// Code specifying nature and firmware version of the system.
        /// </summary>
        [GlobalizedCategory(attrReceiverInfo),
            ReadOnly(false),
            DefaultValue(unknown), TypeConverter(typeof(ReceiverStringConverter))]
        public string TypeReceiver
        {
            get
            {
                return typeReceiver;
            }
            // Stored as given, without checking it against ReceiverStringConverter.Values.
            set
            {
                typeReceiver = value;
            }
        }

        /// <summary>
        /// Firmware version of the receiver.
        /// </summary>
        [GlobalizedCategory(attrReceiverInfo), ReadOnly(false)]
        public string VersionReceiver
        {
            get
            {
                return versionReceiver;
            }
            set
            {
                versionReceiver = value;
            }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        [GlobalizedCategory(attrReceiverInfo), ReadOnly(false)]
        public String SNReceiver
        {
            get
            {
                return snReceiver;
            }
            set
            {
                snReceiver = value;
            }
        }


        //Antenna Info

        /// <summary>
        /// Antenna height above the monumentmarker.
        /// </summary>
        [GlobalizedCategory(attrAntennaInfo), ReadOnly(false), DefaultValue(zero)]
        public double HeightAntenna
        {
            get
            {
                return heightAntenna;
            }
            set
            {
                // Stored before the reduction so ReduceAntennaHeight reads the new height; no
                // range check here, so a negative height is passed on unchanged.
                heightAntenna = value;

                //got the correct value
                ReduceAntennaHeight();
            }
        }

        /// <summary>
        /// This double value still be readonly according to the antsurveymethod.
        /// </summary>
        [GlobalizedCategory(attrAntennaInfo), ReadOnly(true)]
        public String HeightAntennaCorrectedStr
        {
            get
            {
                // Four decimals, e.g. 1.5 shows "1.5000"; only ReduceAntennaHeight or the hidden
                // HeightAntennaCorrected setter change the value.
                return String.Format("{0:F4}", heightAntennaCorrected);
            }
        }

        //Not to be changed by user!!
        [Browsable(false)]
        public double HeightAntennaCorrected
        {
            // Setting from code skips the reduction, and the next antenna edit overwrites the
            // value.
            get
            {
                return heightAntennaCorrected;
            }
            set
            {
                heightAntennaCorrected = value;
            }
        }

        /// <summary>
        /// Method of measuring the antenna height.
        /// </summary>
        [Browsable(false)]
        public AntSurveyMethod SurveyMethod
        {
            get
            {
                return antSurvey;
            }
            set
            {
                // Hidden enum form; SurveyMethodStr writes the same field, and both recompute the
                // reduced height.
                antSurvey = value;

                //got the correct value
                ReduceAntennaHeight();
            }
        }

        /// <summary>
        /// Method of measuring the antenna height.
        /// </summary>
        [GlobalizedCategory(attrAntennaInfo), ReadOnly(false),
            TypeConverter(typeof(AntMeasureToStringConverter))]
        public String SurveyMethodStr
        {
            get
            {
                // UNKNOWN and any value not tested below show the unknown text.
                String str = Resources.strAntMeasuredUnknown;
                if (antSurvey == AntSurveyMethod.VERTICAL)
                {
                    str = Resources.strAntBottom;
                }
                else if (antSurvey == AntSurveyMethod.PHASECENTER)
                {
                    str = Resources.strAntPhaseCenter;
                }
                else if (antSurvey == AntSurveyMethod.SLANT)
                {
                    str = Resources.strAntSlant;
                }
               
                return str;
            }
            set
            {
                String firstLetter = value;
                               
                // Unrecognised or differently spelled text sets UNKNOWN, and the height is then
                // reduced from UNKNOWN.
                this.antSurvey = AntSurveyMethod.UNKNOWN;
                if(firstLetter == Resources.strAntBottom)
                {
                    this.antSurvey = AntSurveyMethod.VERTICAL;
                }
                else if (firstLetter == Resources.strAntPhaseCenter)
                {
                    this.antSurvey = AntSurveyMethod.PHASECENTER;
                }
                else if (firstLetter == Resources.strAntSlant)
                {
                    this.antSurvey = AntSurveyMethod.SLANT;
                }

                //got the correct value
                ReduceAntennaHeight();
            }
        }

        /// <summary>
        /// Manufacturer of the antenna.
        /// </summary>
        [GlobalizedCategory(attrAntennaInfo), ReadOnly(false), DefaultValue(unknown),
            TypeConverter(typeof(AntennaManufacturerStringConverter))]
        public String ManufacturerAntenna
        {
            get
            {
                return manufacturerAntenna;
            }
            set
            {
                // Exact comparison as for receivers: a change rebuilds the type list, possibly
                // resetting typeAntenna, before the name is stored.
                if(value != manufacturerAntenna)
                {
                    AntennaManufacturerChanged(value);
                }
 
                // Stored before ReduceAntennaHeight, which may replace it with the manufacturer it
                // finds for typeAntenna.
                manufacturerAntenna = value;

                //got the correct value
                ReduceAntennaHeight();            
            }
        }

        /// <summary>
        /// Antenna type indicates which type of antenna
        /// </summary>
        [GlobalizedCategory(attrAntennaInfo), ReadOnly(false), DefaultValue(unknown),
            TypeConverter(typeof(AntennaStringConverter))]
        public String TypeAntenna
        {
            get
            {
                return typeAntenna;
            }
            set
            {
                // Any text is kept here, though ReduceAntennaHeight may rewrite it through its ref
                // argument.
                typeAntenna = value;

                //got the correct value
                ReduceAntennaHeight();            
            }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        [GlobalizedCategory(attrAntennaInfo), ReadOnly(false)]
        public String SNAntenna
        {
            get
            {
                return snAntenna;
            }
            set
            {
                snAntenna = value;
            }
        }

        /// <summary>
        /// Observation times are kept as text, shown read-only and never parsed by this class.
        /// </summary>
        [GlobalizedCategory(attrObserverInfo), ReadOnly(true)]
        public String StObsTime
        {
            get
            {
                return stObsTime;
            }
            set
            {
                stObsTime = value;
            }
        }

        [GlobalizedCategory(attrObserverInfo), ReadOnly(true)]
        public String EdObsTime
        {
            get
            {
                return edObsTime;
            }
            set
            {
                edObsTime = value;
            }
        }

        /// <summary>
        /// Seconds, as the display label states; stored as given.
        /// </summary>
        [GlobalizedCategory(attrObserverInfo), ReadOnly(true)]
        public double Interval
        {
            get
            {
                return interval;
            }
            set
            {
                interval = value;
            }
        }

        [GlobalizedCategory(attrObserverInfo), ReadOnly(true)]
        public int NumEpochs
        {
            get
            {
                return numEpochs;
            }
            set
            {
                numEpochs = value;
            }
        }

        /// <summary>
        /// Per-system satellite counts are set from code and only displayed.
        /// </summary>
        [GlobalizedCategory(attrObsSatelliteInfo), ReadOnly(true)]
        public int NumSatGPS
        {
            get
            {
                return numSatGPS;
            }
            set
            {
                numSatGPS = value;
            }
        }

        [GlobalizedCategory(attrObsSatelliteInfo), ReadOnly(true)]
        public int NumSatGLO
        {
            get
            {
                return numSatGLO;
            }
            set
            {
                numSatGLO = value;
            }
        }

        [GlobalizedCategory(attrObsSatelliteInfo), ReadOnly(true)]
        public int NumSatBDS
        {
            get
            {
                return numSatBDS;
            }
            set
            {
                numSatBDS = value;
            }
        }

    }//end of class
}
