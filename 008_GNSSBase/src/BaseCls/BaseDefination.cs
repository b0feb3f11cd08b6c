/*
 * Data records shared across GNSS processing: a GLONASS broadcast ephemeris, a kinematic segment,
 * a GPS broadcast ephemeris, single-point position results, several RTCM message records, IMU
 * samples, a navigation solution and event marks. The serializable classes implement ISerializable
 * by hand, writing named keys in GetObjectData and reading the same keys back in a constructor
 * that takes SerializationInfo; only GLONav tolerates missing keys, four of them. GpsSat converts
 * to and from NavData and writes itself as lines of a navigation text file. The remaining types
 * are plain field holders whose arrays and lists are allocated by their initializers.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GNSSBase.BaseCls
{
    /// <summary>
    /// Keys are chosen in GetObjectData rather than taken from field names, so renaming a field
    /// does not change its key. Each key must be spelled the same in both GetObjectData and the
    /// deserializing constructor.
    /// </summary>
    [Serializable()]
    public class GLONav : System.Runtime.Serialization.ISerializable
    {
        public int    prn;//卫星编号
        public GPStime referenceTime;
        public     double Tb;   //广播星历参考时间（星期内的计算整秒）
        public     double TauN; //卫星时钟参考时刻的约定码相位偏差估值
        public     double GammaN; //卫星时钟参考时刻的载波相位偏差估值
        public     double Tk; //帧内时间
        public     int leapseconds; //闰秒
        public     double x; // X 坐标 
        public     double u; // X 坐标变化率 

        public     double xls; //X 坐标变化的加速性 
        public     int status;//连续度指标字
        public     double y; // Y 坐标 
        public     double v; // Y 坐标变化率
        public     double yls;//Y 坐标变化的加速性
        public     int channel;// 频道
        public    double z;//Z 坐标
        public   double w;// Z 坐标变化率
        public     double zls;//Z 坐标变化的加速性

        public     int rundays;       //卫星的在轨时间
        public     int StatusFlag;//表示第一字时间标志，即表示时间段在61至92分钟之内（P7标志）
        //1:大于等于0小于5
        //2:大于等于5小于10
        //3:大于等于10小于15
        //4:大于等于15小于20
        //5:大于等于20小于25
        //6:大于等于25小于32
        //7:大于等于32小于40
        //8:大于等于40小于48
        //9:大于等于48小于56
        //10:大于等于56小于64
        //11:大于等于64小于72
        //12:大于等于72小于80
        //13:大于等于80小于88
        //14:大于等于88小于96
        //15:大于等于96
        public	 int URAI;       //卫星的加速度计的精度，与卫星的状态有关
        public   int HealthFlag;//卫星发射载波的标志，0表示正常
        public double Tgd;       //码间偏差

        public GLONav()
        {
        }
        /// <summary>
        /// The first 19 keys, prn through rundays, are required: SerializationInfo throws when one
        /// is missing, so a stream without it fails to load.
        /// </summary>
        public GLONav(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            prn = info.GetInt32("prn");
            referenceTime = (GPStime)info.GetValue("referenceTime", typeof(GPStime));
            Tb = info.GetDouble("Tb");
            TauN = info.GetDouble("TauN");
            GammaN = info.GetDouble("GammaN");
            Tk = info.GetDouble("Tk");
            leapseconds = info.GetInt32("leapseconds");
            x= info.GetDouble("x");
            u= info.GetDouble("u");
            xls = info.GetDouble("xls");
            status = info.GetInt32("status");
            y= info.GetDouble("y");
            v= info.GetDouble("v");
            yls = info.GetDouble("yls");
            channel = info.GetInt32("channel");
            z= info.GetDouble("z");
            w= info.GetDouble("w");
            zls = info.GetDouble("zls");

            rundays = info.GetInt32("rundays");
            // StatusFlag, Tgd, URAI and HealthFlag are each read in their own try block and set to
            // 0 when absent, so streams written without them still load. A missing key resets only
            // its own field.
            try
            {
                StatusFlag = info.GetInt32("StatusFlag");
            }
            catch (Exception)
            {
                StatusFlag = 0;
            }
            try
            {
                Tgd = info.GetDouble("Tgd");
            }
            catch (Exception)
            {
                Tgd = 0.0;
            }
            try
            {
                URAI = info.GetInt32("URAI");
            }
            catch (Exception)
            {
                URAI = 0;
            }
            try
            {
                HealthFlag = info.GetInt32("HealthFlag");
            }
            catch (Exception)
            {
                HealthFlag = 0;
            }
        }
        /// <summary>
        /// Writes all 23 fields, so a stream written here always carries the four keys that the
        /// constructor treats as optional.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("prn", prn);
           
                // referenceTime is added as an object, so GPStime must itself be serializable for
                // the stream to be written.
                info.AddValue("referenceTime", referenceTime);
           
            info.AddValue("Tb", Tb);
            info.AddValue("TauN", TauN);
            info.AddValue("GammaN", GammaN);
            info.AddValue("Tk", Tk);
            info.AddValue("leapseconds", leapseconds);
            info.AddValue("x", x);
            info.AddValue("u", u);
            info.AddValue("xls", xls);
            info.AddValue("status", status);
            info.AddValue("y", y);
            info.AddValue("v", v);
            info.AddValue("yls", yls);
            info.AddValue("channel", channel);
            info.AddValue("z", z);
            info.AddValue("w", w);
            info.AddValue("zls", zls);
            info.AddValue("rundays", rundays);
            info.AddValue("StatusFlag", StatusFlag);

            info.AddValue("Tgd", Tgd);

            info.AddValue("URAI", URAI);

            info.AddValue("HealthFlag", HealthFlag);
        }

    }
    /// <summary>
    /// A plain holder with no serialization; prn is a string here, unlike the int prn of GLONav.
    /// </summary>
    public class SateEphStatus
    {
        public string prn;
        public GPStime time;
        public int status;
        public SateEphStatus()
        {
        }
    }
    /// <summary>
    /// Serializes the names, offsets, X, Y, Z and the two times but not nEpoch or coord. After
    /// deserialization nEpoch is 0 and coord is the three zeros its initializer creates.
    /// </summary>
    [Serializable()]
    public class OneKinematic : System.Runtime.Serialization.ISerializable, System.IComparable
    {
        public string markername = "";
        public string markerNumber = "";
        public int nEpoch;
        public double[] coord = new double[3];
        public double deltaH, deltaN, deltaE;
        public double X, Y, Z;
        public GPStime starttime = new GPStime();
        public GPStime endtime = new GPStime();

        public OneKinematic()
        {
        }
        /// <summary>
        /// Every key is required, and a stream lacking one throws.
        /// </summary>
        public OneKinematic(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            markername = (string)info.GetString("markername");
            markerNumber = (string)info.GetString("markerNumber");
            deltaH = (double)info.GetDouble("deltaH");
            deltaN = (double)info.GetDouble("deltaN");
            deltaE = (double)info.GetDouble("deltaE");
            X = (double)info.GetDouble("X");
            Y = (double)info.GetDouble("Y");
            Z = (double)info.GetDouble("Z");
            starttime = (GPStime)info.GetValue("starttime", typeof(GPStime));
            endtime = (GPStime)info.GetValue("endtime", typeof(GPStime));
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("markername", markername);
            info.AddValue("markerNumber", markerNumber);
            info.AddValue("deltaH", deltaH);
            info.AddValue("deltaN", deltaN);
            info.AddValue("deltaE", deltaE);
            info.AddValue("X", X);
            info.AddValue("Y", Y);
            info.AddValue("Z", Z);
            info.AddValue("starttime", starttime);
            info.AddValue("endtime", endtime);
        }
        #region IComparable 成员
        /// <summary>
        /// Orders segments by starttime and, for equal starts, by endtime, as GPStime.CompareTo
        /// ranks them. Two segments starting together and ending at 10:00 and 11:00 sort with the
        /// 10:00 one first, so Sort arranges a list in time order.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is OneKinematic)
            {
                OneKinematic a = obj as OneKinematic;
                int bo = this.starttime.CompareTo(a.starttime);

                if (bo == 0)
                    return this.endtime.CompareTo(a.endtime);
                else
                    return bo;
            }
            // Anything else, including null, throws, since null is not a OneKinematic.
            throw new ArgumentException("obj is not a OneKinematic");
        }

        #endregion
    }
    /// <summary>
    /// Marked Serializable without ISerializable, so the formatter stores every field automatically
    /// by its name.
    /// </summary>
    [Serializable()]
    public class SatOfObs
    {
        public int satno;
        public int sys;
        public int[] gpsObsType = new int[29];

        public SatOfObs()
        {
        }
    }
    /// <summary>
    /// A value type, so a copy read from an array or list is independent and changing it does not
    /// change the stored record.
    /// </summary>
    public struct GpsSat
    {
        /// <summary>
        /// Writes the ephemeris as eight lines of a navigation file. The first line holds PRN,
        /// date, time and the three clock terms; each of the seven later lines is indented by four
        /// spaces and holds four values.
        /// </summary>
        public void Save(System.IO.StreamWriter fs)
        {
            // Two-digit year: 2023 gives 123 and then 23, while 1998 gives 98.
            int year = this.TOC.Year - 1900;
            if (year >= 100)
            {
                year -= 100;
            }
            // The PRN is zero-padded by d2 and the year by 00, so 5 prints as 05, while month to
            // minute are right-aligned with spaces, so 5 prints as " 5". The seconds pass through
            // float and print with one decimal, e.g. 30.0.
            string line = string.Format("{0,-02:d2} {1,-02:00} {2,02:d} {3,2:d} {4,2:d} {5,2:d} {6,4:0.0} {7,19:e11} {8,19:e11} {9,19:e11}", new object[]
			{
				this.Prn,
				year,
				this.TOC.Month,
				this.TOC.Day,
				this.TOC.Hour,
				this.TOC.Minute,
				(float)this.TOC.Second,
				this.Clockd,
				this.Clockv,
				this.Clocka
			});
            // The e11 format writes a three-digit exponent such as 1.25000000000e+003; replacing
            // e+0 and e-0 gives the two-digit D form 1.25000000000D+03.
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.IODE,
				this.Crs,
				this.deltan,
				this.M0
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.Cuc,
				this.E,
				this.Cus,
				this.sA
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.TOE,
				this.Cic,
				this.Omega,
				this.Cis
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.I0,
				this.Crc,
				this.W,
				this.Omegadot
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.Idot,
				this.L2,
				this.GpsWeek,
				this.L2P
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.SateN,
				this.SateHealth,
				this.TGD,
				this.IODC
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);

            // The last line carries Tom and fit, followed by two zeros in the spare fields.
            line = string.Format("    {0,19:e11} {1,19:e11} {2,19:e11} {3,19:e11}", new object[]
			{
				this.Tom,                
				this.fit,
                0,
                0
               
			});
            line = line.Replace("e+0", "D+");
            line = line.Replace("e-0", "D-");
            fs.WriteLine(line);
        }
        /// <summary>
        /// Copies the record field by field. GPStime splits the clock reference time TOC into GPS
        /// week and second, and referenceTime is built from the stored GpsWeek and TOE. IODE, L2,
        /// L2P, SateHealth and IODC are cast to int and fit to long, which drops any fraction.
        /// </summary>
        public NavData GetNavData()
        {
            NavData nav = new NavData();

            nav.ulPRN = (ulong)Prn;
            GPStime time = new GPStime(TOC);
            nav.lToc = time.Second;
            nav.lWeek = time.Week;
            nav.dAf2 = Clocka;
            nav.dAf1 = Clockv;
            nav.dAf0 = Clockd;

            nav.iIODE = (int)IODE;
            nav.dCrs = Crs;
            nav.dDlta_N = deltan;
            nav.dM0 = M0;

            nav.dCuc = Cuc;
            nav.dE = E;
            nav.dCus = Cus;
            nav.dSqr_A = sA;

            nav.lToe = TOE;
            nav.dCic = Cic;
            nav.dOmega = Omega;
            nav.dCis = Cis;

            nav.dI = I0;
            nav.dCrc = Crc;
            nav.dW = W;
            nav.dOmegaDot = Omegadot;

            nav.dIdot = Idot;
            nav.iL2 = (int)L2;
            nav.ulRefWeek = (ulong)GpsWeek;
            nav.iL2p = (int)L2P;

            nav.dSatPrec = SateN;
            nav.iSatHealth = (int)SateHealth;
            nav.dTGD = TGD;
            nav.dIODC = (int)IODC;

            nav.referenceTime = new GPStime((int)nav.ulRefWeek, nav.lToe);
            nav.tom = Tom;
            nav.Fit_Interval = (long)fit;
            return nav;
        }
        /// <summary>
        /// The reverse of GetNavData: TOC is rebuilt from lWeek and lToc through GPStime. Adot,
        /// deltnDot, TGD2, Isc and SigType are set by neither conversion, so they keep their old
        /// values here and are not carried into a NavData.
        /// </summary>
        public void FromNavData(NavData nav)///通过结构体填充
        {
            // The unchecked cast keeps only the low 16 bits of the PRN.
            Prn = (short)nav.ulPRN;
            TOC = new GPStime((int)nav.lWeek, nav.lToc).datetime;
            Clocka = nav.dAf2;
            Clockv = nav.dAf1;
            Clockd = nav.dAf0;

            IODE = nav.iIODE;
            Crs = nav.dCrs;
            deltan = nav.dDlta_N;
            M0 = nav.dM0;

            Cuc = nav.dCuc;
            E = nav.dE;
            Cus = nav.dCus;
            sA = nav.dSqr_A;

            TOE = nav.lToe;
            Cic = nav.dCic;
            Omega = nav.dOmega;
            Cis = nav.dCis;

            I0 = nav.dI;
            Crc = nav.dCrc;
            W = nav.dW;
            Omegadot = nav.dOmegaDot;

            Idot = nav.dIdot;
            L2 = (int)nav.iL2;
            L2P = (int)nav.iL2p;
            GpsWeek = nav.ulRefWeek;

            SateN = nav.dSatPrec;
            SateHealth = (int)nav.iSatHealth;
            TGD = nav.dTGD;
            IODC = nav.dIODC;
            Tom = nav.tom;
            fit = nav.Fit_Interval;
        }

        /// <summary>
        /// Counts and flags such as IODE, GpsWeek and SateHealth are stored as doubles and printed
        /// with the same e11 pattern as the orbit terms.
        /// </summary>
        public short Prn;
        public DateTime TOC;
        public double Clockd;
        public double Clockv;
        public double Clocka;
        public double IODE;
        public double Crs;
        public double deltan;
        public double M0;
        public double Cuc;
        public double E;
        public double Cus;
        public double sA;
        public double TOE;
        public double Cic;
        public double Omega;
        public double Cis;
        public double I0; 
        public double Crc;
        public double W; 
        public double Omegadot; 
        public double Idot; 
        public double L2; 
        public double Adot; 
        public double GpsWeek; 
        public double deltnDot; 
        public double L2P; 
        public double SateN; 
        public double SateHealth; 
        public double TGD; 
        public double TGD2; 
        public double Tom; 
        public double IODC; 
        public double fit; 
        public double Isc;
        public int SigType;
    }
    /// <summary>
    /// Height and the standard deviations are float, keeping about seven significant digits, while
    /// b and l are double.
    /// </summary>
    public class SinglePosResult
    {
        public ushort usedNum;      //卫星使用个数 
        public double b;            //纬度 
        public double l;            //经度 
        public float h;             //高度：海平面高度 
        public float clk;           //天线误差 
        public float Stdx;          //北方标准单方差 
        public float Stdy;          //东方标准单方差 
        public float Stdh;          //高程标准单方差 
        public float StdX;          //X标准单方差 
        public float StdY;          //Y标准单方差 
        public float StdZ;          //Z标准单方差 
        public float StdClk;        //时钟标准单方差 
        public float PDOP;          //空间定位精度衰减因子
    } 
    /// <summary> 
    /// 单点定位结果扩展类之一 
    /// </summary> 
    public class SinglePosResultEx
    {
        public ushort usedNum;      //卫星使用个数 
        public double b;            //纬度 
        public double l;            //经度 
        public float  h;            //高度：海平面高度 
        public float  Stdx;         //北方标准单方差
        public float Stdy;          //东方标准单方差 
        public float Stdh;          //高程标准单方差 
        public float StdClk;        //时钟标准单方差 
        public float StdX;          //X标准单方差 
        public float StdY;          //Y标准单方差 
        public float StdZ;          //Z标准单方差 
        public float PDOP;          //空间定位精度衰减因子
        /// <summary>
        /// Each instance allocates its own time, arrays and lists, so none of these fields is null
        /// unless reassigned.
        /// </summary>
        public GPStime recTime = new GPStime();
        public float[] clk = new float[6];     //天线误差 
        public float[] satNum = new float[5];  //GPS/GLONASS/BD/GALILEO/QZSS 卫星个数
        public List<int> gpsPrnList = new List<int>();  //gps使用编号
        public List<int> gloPrnList = new List<int>();  //glo使用编号
        public List<int> bdsPrnList = new List<int>();  //bds使用编号
        public List<int> galPrnList = new List<int>();  //gal使用编号
        public List<int> qzsPrnList = new List<int>();  //qzs使用编号
        /// <summary>
        /// The per-system clock arrays have fixed lengths, so an index at or past an array's length
        /// throws.
        /// </summary>
        public double[] satClkGPS = new double[33];
        public double[] satClkGLO = new double[28];
        public double[] satClkBDS = new double[64];
        public double[] satClkGAL = new double[37];
        public double[] satClkQZS = new double[11];
        //进行速度解算
        public double[] satClkVelGPS = new double[33];    //GPS
        public double[] satClkVelGLO = new double[28];    //GLO
        public double[] satClkVelBDS = new double[64];    //BDS
        public double[] satClkVelGAL = new double[37];    //GAL
        public double[] satClkVelQZS = new double[11];    //QZS
    }
    #region RTCM协议结构体
    public class RTCMGloCodePhaseBias//1230
    {
        public int	RefID;                      //参考站ID:0~4095
        public int	Indicator;                  //表尾码观测数据校正指示位 1=已校正 0=未校正（内置码元）
        public int[] SigMask = new int[4];      //CODE FDMA 频道指示码, 1=此频道有可用校正计量数据（对应RTCM协议描述序号1、2、3、4）
        public long[] CPBias= new long[4];      //华尾码校正计量数据，0.02M * n格式（对应RTCM协议描述序号1、3、5、7）
    }
    //************************************八类码协议解析相关**************************************//
    //基站天线属性结构体
    public class RTCMAntennaDescriptor//1008
    {
        public int RefID;
        public int AntDescriptorCntN;
        public int AntSetupId;
        public int AntSerialM;
        /// <summary>
        /// The string fields start empty rather than null, so they can be read before a message
        /// fills them.
        /// </summary>
        public string AntDescriptorStr = "";
        public string AntSerialNumberStr = "";
    }
    //流动站接收机机接收信号的通道特性结构体
    public class RTCMReceiverDescriptor//1029
    {
        public int RefID;
        public int AntDescriptorCntN;
        public int AntSetupId;          //天线参考序号
        public int AntSerialM;
        public int RecDescriptorCntNI;  //天线描述串长度
        public int RecDescriptorCntNJ;  //接收机类型描述长度 
        public int RecDescriptorCntNK;
        public string AntDescriptorStr="";          //描述串内容
        public string AntSerialNumberStr="";        //编号串内容(实际上是接收机编号串)
        public string RecTypeDescriptorStr="";
        public string RecFirewareDescriptorStr="";
        public string RecSerialNumstr="";
    }
    //系统参数类型
    public class RTCMSystemParam//1019
    {
        public int RefID;
        public int MJD;
        public int SecOfDayUtc;
        public int LeapSeconds;
    }
       //加速度/角速度结构体
    public class RTCM4063info
    {
        public Int32 ver;
        public Int32 shift;
        public Int32 battery;

        public Int32 batinfo;

        public Int32 memsFlag;

        public float xacc;		//加速度X向值  m/s²

        public float yacc;		//加速度Y向值  m/s² 

        public float zacc;		//加速度Z向值  m/s²

        public float xang;		//角速度X向值  °/s

        public float yang;		//角速度Y向值  °/s 

        public float zang;		//角速度Z向值  °/s
    };
    #endregion
    /// <summary>
    /// IMU数据，暂为和导航统一
    /// </summary>
    [Serializable()]
    public class ImuData : System.Runtime.Serialization.ISerializable
    {
        public GPStime Time;
        public uint PPSflag = 0;
        public double utc_tod = 0;
        public long lWeek = 0;
        public double T;
        public double[] Gyro = new double[3];
        public double[] Acc = new double[3];

        public ImuData()
        {
        }
        /// <summary>
        /// Gyro and Acc are already three-element arrays from their initializers when this runs, so
        /// the constructor can assign them by index.
        /// </summary>
        public ImuData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Time = (GPStime)info.GetValue("Time", typeof(GPStime));
            utc_tod = (double)info.GetDouble("utc_tod");
            lWeek = (Int64)info.GetInt64("lWeek");
            PPSflag = (byte)info.GetByte("PPSflag");
            T = (double)info.GetDouble("T");
            Gyro[0] = (double)info.GetDouble("Gyro_x");
            Gyro[1] = (double)info.GetDouble("Gyro_y");
            Gyro[2] = (double)info.GetDouble("Gyro_z");
            Acc[0] = (double)info.GetDouble("Acc_x");
            Acc[1] = (double)info.GetDouble("Acc_y");
            Acc[2] = (double)info.GetDouble("Acc_z");
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Time", Time);
            info.AddValue("utc_tod", utc_tod);
            info.AddValue("lWeek", lWeek);
            info.AddValue("PPSflag", PPSflag);
            info.AddValue("T", T);
            // The vectors go out as six scalar keys, Gyro_x to Acc_z, rather than as arrays.
            info.AddValue("Gyro_x", Gyro[0]);
            info.AddValue("Gyro_y", Gyro[1]);
            info.AddValue("Gyro_z", Gyro[2]);
            info.AddValue("Acc_x", Acc[0]);
            info.AddValue("Acc_y", Acc[1]);
            info.AddValue("Acc_z", Acc[2]);
        }
    }
    /// <summary>
    /// 卫星导航定位数据
    /// </summary>
    [Serializable()]
    public class GNSSNavData : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Time starts null, and every other field has a zero default, so a new instance is an
        /// all-zero solution.
        /// </summary>
        public GPStime Time;
        public uint mode = 0; /* 解的模式 */
        public uint stat = 0; /* 状态值*/
        public double speed = 0; /*速度*/
        public double heading = 0; /*航向角度*/
        public double age = 0; /*差分解差龄*/
        public double Hdop = 0; /*水平精度因子*/
        public double Pdop = 0; /*位置精度因子 */
        public double Vdop = 0; /*定高精度因子*/
        public double Tdop = 0; /*定时精度因子*/
        public double Gdop = 0; /* gDop衰减因子*/
        public uint ns = 0; /*观测到的卫星总数*/
        public uint ns_used = 0;/*解算中使用的总卫星数*/
        public uint leapsec = 0; /*闰秒值*/
        public uint ns2 = 0; /*双天线  主天线可视卫星数目*/
        public uint ns_used2 = 0; /*双天线主天线解算中使用的总卫星数*/
        public double baseline = 0;    //双天线基线长度
        public double[] pos = new double[3]; /*定位坐标XYZ,m*/
        public double[] vel = new double[3]; /*速度分量XYZ,m*/
        public double[] pos_std = new double[3];/*定位标返XYZ,m*/
        public double[] vel_std = new double[3]; /*速度标准XYZ,m*/
        public double heading2 = 0;   ///* 双天线测向*/
        public double heading2_std = 0; ///* 双天线测向标准差*/

        public double pitch2 = 0;
        public double pitch2_std = 0;
         public uint postype = 0;//* 定位类型*/
         public uint postype2 = 0;  ///* 双天线定位类型*/
        public uint sol_stat = 0;  ///* 解算状态*/
        public uint ext_sol_stat = 0; ///*外部状态状态值*/
        public uint timestat = 0;    ///* 授时状态*/
        public uint sysflag = 0;    ///*系统类型指示*/

        public double delay = 0; /*时延*/

        public GNSSNavData()
        {
        }
        /// <summary>
        /// All 40 keys are required, with no fallback as in GLONav, so a stream lacking any one of
        /// them, such as baseline or delay, fails to load.
        /// </summary>
        public GNSSNavData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            Time = (GPStime)info.GetValue("Time", typeof(GPStime));
            mode = (uint)info.GetUInt32("mode");
            stat = (uint)info.GetUInt32("stat");
            ///按pos存储
            pos[0] = (double)info.GetDouble("X");
            pos[1] = (double)info.GetDouble("Y");
            pos[2] = (double)info.GetDouble("Z");
            vel[0] = (double)info.GetDouble("vel0");
            vel[1] = (double)info.GetDouble("vel1");
            vel[2] = (double)info.GetDouble("vel2");
            pos_std[0] = (double)info.GetDouble("X_std");
            pos_std[1] = (double)info.GetDouble("Y_std");
            pos_std[2] = (double)info.GetDouble("Z_std");
            vel_std[0] = (double)info.GetDouble("vel0_std");
            vel_std[1] = (double)info.GetDouble("vel1_std");
            vel_std[2] = (double)info.GetDouble("vel2_std");
            speed = (double)info.GetDouble("speed");
            heading = (double)info.GetDouble("heading");
            age = (double)info.GetDouble("age");
            Hdop = (double)info.GetDouble("Hdop");
            Pdop = (double)info.GetDouble("Pdop");
            Vdop = (double)info.GetDouble("Vdop");
            Tdop = (double)info.GetDouble("Tdop");
            Gdop = (double)info.GetDouble("Gdop");
            ns = (uint)info.GetUInt32("ns");
            ns_used = (uint)info.GetUInt32("ns_used");
            leapsec = (uint)info.GetUInt32("leapsec");
            ns2 = (uint)info.GetUInt32("ns2");
            ns_used2 = (uint)info.GetUInt32("ns_used2");
            baseline = info.GetDouble("baseline");
            heading2 = info.GetDouble("heading2");
            heading2_std = info.GetDouble("heading2_std");

            pitch2 = info.GetDouble("pitch2");
            pitch2_std = info.GetDouble("pitch2_std");
            postype = (uint)info.GetUInt32("postype");
            postype2 = (uint)info.GetUInt32("postype2");
            sol_stat = (uint)info.GetUInt32("sol_stat");
            ext_sol_stat = (uint)info.GetUInt32("ext_sol_stat");
            timestat = (uint)info.GetUInt32("timestat");
            sysflag = (uint)info.GetUInt32("sysflag");

            delay = (double)info.GetDouble("delay");
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Time", Time);
            info.AddValue("mode", mode);
            info.AddValue("stat", stat);

            info.AddValue("X", pos[0]);
            info.AddValue("Y", pos[1]);
            info.AddValue("Z", pos[2]);
            info.AddValue("vel0", vel[0]);
            info.AddValue("vel1", vel[1]);
            info.AddValue("vel2", vel[2]);
            info.AddValue("X_std", pos_std[0]);
            info.AddValue("Y_std", pos_std[1]);
            info.AddValue("Z_std", pos_std[2]);
            info.AddValue("vel0_std", vel_std[0]);
            info.AddValue("vel1_std", vel_std[1]);
            info.AddValue("vel2_std", vel_std[2]);

            info.AddValue("speed", speed);
            info.AddValue("heading", heading);
            info.AddValue("age", age);
            info.AddValue("Hdop", Hdop);
            info.AddValue("Pdop", Pdop);
            info.AddValue("Vdop", Vdop);
            info.AddValue("Tdop", Tdop);
            info.AddValue("Gdop", Gdop);
            info.AddValue("ns", ns);
            info.AddValue("ns_used", ns_used);
            info.AddValue("leapsec", leapsec);
            info.AddValue("ns2", ns2);
            info.AddValue("ns_used2", ns_used2);
            info.AddValue("baseline", baseline);
            info.AddValue("heading2", heading2);
            info.AddValue("heading2_std", heading2_std);
            info.AddValue("pitch2", pitch2);
            info.AddValue("pitch2_std", pitch2_std);
            info.AddValue("postype", postype);
            info.AddValue("postype2", postype2);
            info.AddValue("sol_stat", sol_stat);
            info.AddValue("ext_sol_stat", ext_sol_stat);
            info.AddValue("timestat", timestat);
            info.AddValue("sysflag", sysflag);

            info.AddValue("delay", delay);
        }
    }
    /// <summary>
    /// 事件数据
    /// </summary>
    [Serializable()]
    public class EventData : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Both times start null until assigned.
        /// </summary>
        public GPStime GnssTime;
        public GPStime ImuTime;
        public uint EventCount = 0;
        public uint EventCountpre = 0;

        public EventData()
        {
        }
        /// <summary>
        /// All four keys are required when reading.
        /// </summary>
        public EventData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            GnssTime = (GPStime)info.GetValue("GnssTime", typeof(GPStime));
            ImuTime = (GPStime)info.GetValue("ImuTime", typeof(GPStime));
            EventCount = (uint)info.GetUInt32("EventCount");
            EventCountpre = (uint)info.GetUInt32("EventCountpre");
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("GnssTime", GnssTime);
            info.AddValue("ImuTime", ImuTime);
            info.AddValue("EventCount", EventCount);
            info.AddValue("EventCountpre", EventCountpre);
        }
    }
}
