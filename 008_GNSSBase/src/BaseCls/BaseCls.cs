/*
 * Converts angles among radians, decimal degrees and a sign-degree-minute-second form, including
 * colon-separated text with a hemisphere letter. Antenna.Read parses a calibration file into the
 * shared static Antcal list, with two frequencies per antenna, each holding three offsets and 19
 * pattern values. The Antenna(string) constructor then looks a type up in that list and copies its
 * numbers, so Read must run first. BiasAndNOAZI and Antenna write and restore their fields by
 * named keys for serialization. BaseObsData and FrequencyConst hold 213-slot observation arrays
 * and frequency bit flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace GNSSBase.BaseCls
{
    /// <summary>
    /// ConvertToRad and ToString take the direction from the sign field, not from the sign of deg.
    /// </summary>
    public class DMS
    {
        /*角度化度分秒*/
        public long deg;/*度*/
        public long min;/*分*/
        public double sec;/*秒*/
        public int sign = +1;

        /** Constructor
        * @param sign sign (+1,-1)
        * @param deg  degree
        * @param min  minute
        * @param sec  second
        */
        public DMS(int sign, int deg, int min, double sec)
        {
            this.sign = sign;
            this.deg = deg;
            this.min = min;
            this.sec = sec;
        }

        /**
        * Constructor
        */
        public DMS() { }

        /// <summary>
        /// Rounds to 11 decimal places of a degree first, so float noise does not turn 10.5 degrees
        /// into 10:29:59.999 and so on. It then splits the magnitude: 10.5 gives deg 10, min 30,
        /// sec 0, and -10.5 gives the same parts with sign -1.
        /// </summary>
        public DMS(double rad)
        {
            double deg = System.Math.Round(rad * 180.0 / System.Math.PI, 11);
            if (deg >= 0)
            {
                sign = +1;
                this.deg = (int)deg;
                this.min = (int)((deg - this.deg) * 60);
                this.sec = ((deg - this.deg) * 60 - this.min) * 60;
            }
            else
            {
                sign = -1;
                this.deg = (int)((-deg));
                this.min = (int)(((-deg) - this.deg) * 60);
                this.sec = (((-deg) - this.deg) * 60 - min) * 60;
            }
            // Subtraction can leave sec a hair below 60. Within 1e-10 it is carried into min, and
            // a min that reaches 60 is carried into deg, so 59.99999999999 seconds never prints as
            // 60.
            if (System.Math.Abs(this.sec - 60) < 0.0000000001)
            {
                this.sec = 0;
                this.min += 1;
                if (System.Math.Abs(this.min - 60) < 0.0000000001)
                {
                    this.min = 0;
                    this.deg += 1;
                }
            }
        }

        /// <summary>
        /// Parses text such as 31:05:07.5N or 120:30:00W, which needs exactly three colon-separated
        /// fields with the last at least two characters long. A trailing N, S, E or W is stripped,
        /// and S or W sets sign -1; any other last character stays in the seconds text. Any parse
        /// error, including null input, returns false. result is always a new DMS but may hold
        /// partly set parts on failure.
        /// </summary>
        public static bool TryParse(string strdms, out DMS result)
        {
            result = new DMS();
            try
            {
                string[] dms = strdms.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (dms.Length != 3)
                {
                    return false;
                }
                result.deg = int.Parse(dms[0]);
                result.min = int.Parse(dms[1]);

                if (dms[2].Length < 2)
                {
                    return false;
                }
                string hemisphere = dms[2].Substring(dms[2].Length - 1, 1);
                string strSec = "";
                if (hemisphere == "S" || hemisphere == "W" || hemisphere == "N" || hemisphere == "E")
                {
                    strSec = dms[2].Substring(0, dms[2].Length - 1);
                }
                else
                {
                    strSec = dms[2].Substring(0, dms[2].Length);
                }
                result.sec = double.Parse(strSec);
                if (hemisphere == "S" || hemisphere == "W")
                {
                    result.sign = -1;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Sums the parts and applies the sign to the whole: sign -1 with 30, 30, 0 gives -30.5
        /// degrees, about -0.53233 radians. Any sign other than 1 is treated as negative.
        /// </summary>
        public double ConvertToRad()
        {
            double deg = 0;
            if (this.sign == 1)
                deg = this.deg + (((double)(this.min)) / 60) + (this.sec / 3600);
            else
                deg = (-1L) * this.deg - ((double)(this.min) / 60) - (this.sec / 3600);

            return (deg * System.Math.PI) / 180;
        }

        /// <summary>
        /// BorL 0 writes two-digit degrees with N or S, and any other value writes three-digit
        /// degrees with E or W. Sign 1 picks N or E; anything else picks S or W. For sign 1, deg
        /// 31, min 5, sec 7.5 and BorL 0 the result is 31:05:07.500000N, which TryParse reads back
        /// to the same parts.
        /// </summary>
        public string ToString(int BorL)
        {
            // Math.Abs throws OverflowException for long.MinValue, so deg is raised to this floor
            // before Abs is applied below.
            if (this.deg < -2147482648L)
                this.deg = -2147482648L;

            string strDMS;

            if (this.sign == 1)
            {
                if (BorL == 0)
                {
                    strDMS = System.Math.Abs(this.deg).ToString("00") + ":" + this.min.ToString("00") + ":" + this.sec.ToString("00.000000");
                    strDMS += "N";
                }
                else
                {
                    strDMS = System.Math.Abs(this.deg).ToString("000") + ":" + this.min.ToString("00") + ":" + this.sec.ToString("00.000000");
                    strDMS += "E";
                }
            }
            else
            {
                if (BorL == 0)
                {
                    strDMS = System.Math.Abs(this.deg).ToString("00") + ":" + this.min.ToString("00") + ":" + this.sec.ToString("00.000000");
                    strDMS += "S";
                }
                else
                {
                    strDMS = System.Math.Abs(this.deg).ToString("000") + ":" + this.min.ToString("00") + ":" + this.sec.ToString("00.000000");
                    strDMS += "W";
                }
            }
            return strDMS;
        }
    }



    #region 角度度分秒弧度类
    /// <summary>
    /// Static conversions among radians, decimal degrees and DMS; RAD2DMS and DMS2RAD chain through
    /// degrees.
    /// </summary>
    public class Angle
    {
        public DMS dms;
        public double deg;
        public double rad;

        /**
        * Convert radian to degree
        * @param rad radian
        * @return degree
        */
        public static double RAD2DEG(double rad)
        {
            return rad * 180 / System.Math.PI;
        }

        /**
        * Convert degree to radian
        * @param deg degree
        * @return radian
        */
        public static double DEG2RAD(double deg)
        {
            return deg * System.Math.PI / 180;
        }

        /**
        * Convert degree to DMS
        * @param deg degree
        * @return DMS
        */
        public static DMS DEG2DMS(double deg)
        {
            // Unlike the DMS(double) constructor, keeps the direction in deg itself and leaves
            // sign at its default of +1, except below one degree, where deg is 0 and sign -1
            // carries the direction. For -12.5 it gives deg -12, and -deg + dms.deg = 12.5 -
            // 12 = 0.5, so min is 30 and sec is 0.
            DMS dms = new DMS();
            if (deg >= 0)
            {
                dms.deg = (int)(deg);
                dms.min = (int)((deg - dms.deg) * 60);
                dms.sec = ((deg - dms.deg) * 60 - dms.min) * 60;
            }
            else
            {
                dms.deg = -1 * ((int)(-deg));
                if (dms.deg == 0)
                    dms.sign = -1;
                dms.min = (int)((-deg + dms.deg) * 60);
                dms.sec = ((-deg + dms.deg) * 60 - dms.min) * 60;
            }
            return dms;
        }

        /**
        * Convert DMS to degree
        * @param dms DMS
        * @return degree
        */
        public static double DMS2DEG(DMS dms)
        {
            // Reads the direction from the sign of deg, and from the sign field only when deg is
            // 0, so it pairs with DEG2DMS: deg -12 and min 30 give -12.5.
            if (dms.deg > 0 || (dms.deg == 0 && dms.sign == 1))
            {
                return dms.deg + (double)(dms.min) / 60 + dms.sec / 3600;
            }
            else
            {
                return dms.deg - (double)(dms.min) / 60 - dms.sec / 3600;
            }
        }

        /**
        * Convert radian to DMS
        * @param rad radian
        * @return DMS
        */
        public static DMS RAD2DMS(double rad)
        {
            return Angle.DEG2DMS(Angle.RAD2DEG(rad));
        }

        /**
        * Convert DMS to radian
        * @param dms DMS
        * @return radian
        */
        public static double DMS2RAD(DMS dms)
        {
            return Angle.DEG2RAD(Angle.DMS2DEG(dms));
        }
    }
    #endregion

    #region 天线文件读取
    /// <summary>
    /// Serialized through GetObjectData and the matching constructor, so the key strings must be
    /// identical in both, or restoring throws.
    /// </summary>
    [Serializable]
    public class BiasAndNOAZI :System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Filled from a frequency's m_PCO by the Antenna(string) constructor: biasN from index 0,
        /// biasE from 1 and biasU from 2.
        /// </summary>
        public double biasN;
        public double biasE;
        public double biasU;
        /// <summary>
        /// Holds one value per zenith sample; the int constructor sizes it, while the parameterless
        /// one leaves it null.
        /// </summary>
        public double[] NOAZI;

        public BiasAndNOAZI(int n)
        {
            NOAZI = new double[n];
        }
        public BiasAndNOAZI() { }
        public BiasAndNOAZI(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.biasN = info.GetDouble("biasN");
            this.biasE = info.GetDouble("biasE");
            this.biasU = info.GetDouble("biasU");
            this.NOAZI = (double[])info.GetValue("NOAZI", typeof(double[]));

        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("biasN", this.biasN);
            info.AddValue("biasE", this.biasE);
            info.AddValue("biasU", this.biasU);
            info.AddValue("NOAZI", this.NOAZI);
        }

    }


    /// <summary>
    /// Per-frequency calibration with three offsets and 19 pattern values, which Read fills from a
    /// 10-value line and a 9-value line.
    /// </summary>
    public class OneFreqCal
    {
        public double[] m_PCO = new double[3];
        public double[] m_PCV = new double[19];
    }
    /// <summary>
    /// One antenna's entry in Antcal. NUMBER_OF_FREQUENCIES must not exceed the length of
    /// m_OneAntCal, because the Antenna(string) constructor indexes it up to that count.
    /// </summary>
    public class OneAntCal
    {
        public string m_AntType;
        public int NUMBER_OF_FREQUENCIES;/*number of frequencies-----------  */
        public double ZEN1;/*start, stop, and spacing for the zenith angles*/
        public double ZEN2;
        public double DZEN;
        public OneFreqCal[] m_OneAntCal;
        public double DAZI;

        public OneAntCal()
        {
            this.m_AntType = "";
            this.NUMBER_OF_FREQUENCIES = 2;
            ZEN1 = ZEN2 = DZEN = DAZI = 0;
        }
    }

    [Serializable]
    public class Antenna : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Shared by every instance and filled only by Read, which clears it first. The
        /// Antenna(string) constructor searches it, so an empty list makes every lookup yield
        /// unknown.
        /// </summary>
        public static System.Collections.Generic.List<OneAntCal> Antcal = new System.Collections.Generic.List<OneAntCal>();/*天线所有的数据*/
        /*天线信息类*/
        public string TYPE;

        public string SERIAL_No;
        public double DAZI; /*--- start of antenna cal  30'' 恒定的*/
        public double ZEN1;/*start, stop, and spacing for the zenith angles*/
        public double ZEN2;
        public double DZEN;
        public int NUMBER_OF_FREQUENCIES;/*number of frequencies-----------  */
        public string SINEX_CODE;/*type of antenna - sinex format*/
        public FileStream fileStream;
        StreamReader streamR;
        /// <summary>
        /// Set true only by the Antenna(string) constructor after it finds a matching Antcal entry
        /// and copies its data.
        /// </summary>
        public bool isHaveAntaData;

        /*包含PCO的向量，和NOAZI的值*/
        public BiasAndNOAZI[] B_N;


        /// <summary>
        /// Set only by the byte-array constructor, which leaves every other field at its default.
        /// </summary>
        private byte[] antennaInfo;
        /**
        * Load ant data from acrpar8
        * @param data     byte[] data
        */
        public Antenna(Byte[] data)
        {
            this.antennaInfo = data;
        }

        /// <summary>
        /// Blank or unknown input (trimmed, case-insensitive) and an empty Antcal both set TYPE to
        /// unknown and return with no calibration. Otherwise TYPE keeps the input as given and the
        /// first matching entry is copied. With no match, B_N stays null and isHaveAntaData stays
        /// false.
        /// </summary>
        public Antenna(string type)
        {
            this.TYPE = type;/*给这个变量赋值，防止在天线列表找不到天线信息的时候，解析acrpar15报错*/
            this.isHaveAntaData = false;/*默认没有天线信息*/

            if (type.ToLower().Trim() == "unknown" || type.Trim() == "")
            {
                this.TYPE = "unknown";
                return;
            }

            if (Antenna.Antcal.Count <= 0)
            {
                this.TYPE = "unknown";
                return;
            }
            string antennaTypeIn;
            for (int antNum = 0; antNum < Antenna.Antcal.Count; antNum++)
            {
                /*关于这里的处理：
             * 在命令行中改变模式是，因为发送的天线信息，28字节PCO和值都没有发送过来（也有可能研发屏蔽了）所以解析出来的不对
             * 为了恢复原来的天线信息，所以这样处理
             */
                if (type.Length < 20)
                {
                    // Input shorter than 20 characters is compared only with the first
                    // space-separated word of the stored type, so ABC123 matches a stored ABC123
                    // XYZ. Longer input must equal the whole stored type, which Read trims from a
                    // 20-character field.
                    antennaTypeIn = Antenna.Antcal[antNum].m_AntType.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)[0];
                }
                else
                {
                    antennaTypeIn = Antenna.Antcal[antNum].m_AntType;
                }
                if (antennaTypeIn == type)
                {
                    this.isHaveAntaData = true;
                    this.NUMBER_OF_FREQUENCIES = Antenna.Antcal[antNum].NUMBER_OF_FREQUENCIES;
                    this.DAZI = Antenna.Antcal[antNum].DAZI;
                    this.ZEN1 = Antenna.Antcal[antNum].ZEN1;
                    this.ZEN2 = Antenna.Antcal[antNum].ZEN2;
                    this.DZEN = Antenna.Antcal[antNum].DZEN;
                    this.B_N = new BiasAndNOAZI[Antenna.Antcal[antNum].NUMBER_OF_FREQUENCIES];
                    // Computes the zenith sample count from start, stop and spacing: Read stores
                    // 90, 0 and -5, giving (0 - 90) / -5 + 1 = 19, which matches the 19 values in
                    // m_PCV.
                    int n = (int)((this.ZEN2 - this.ZEN1) / this.DZEN) + 1;
                    for (int fre = 0; fre < this.NUMBER_OF_FREQUENCIES; fre++)
                    {
                        this.B_N[fre] = new BiasAndNOAZI(n);
                        this.B_N[fre].biasN = Antenna.Antcal[antNum].m_OneAntCal[fre].m_PCO[0];
                        this.B_N[fre].biasE = Antenna.Antcal[antNum].m_OneAntCal[fre].m_PCO[1];
                        this.B_N[fre].biasU = Antenna.Antcal[antNum].m_OneAntCal[fre].m_PCO[2];
                        for (int noazi = 0; noazi < n; noazi++)
                        {
                            // Values are copied one by one, so later changes to Antcal do not
                            // reach this instance's NOAZI.
                            this.B_N[fre].NOAZI[noazi] = Antenna.Antcal[antNum].m_OneAntCal[fre].m_PCV[noazi];
                        }
                    }
                    // Stops at the first match; later entries with the same type are ignored.
                    return;
                }
            }
        }

        /**
         * Reads the receiver antenna calibrations from the file ngs_abs.pcv
         * in the given folder into Antcal.
         
         * @param dic the folder holding the calibration file
         */
        public static void Read(string dic)
        {
            // Clearing first means a second call replaces the list rather than appending to it,
            // and the catch below clears again, so a failed read never leaves a partial list.
            Antenna.Antcal.Clear();
            string path = dic + "\\ngs_abs.pcv";
            try
            {
                // FileMode.Open throws if the file does not exist; the catch turns that into an
                // empty Antcal.
                System.IO.FileStream fs = new FileStream(path, System.IO.FileMode.Open);
                System.IO.StreamReader streamR = new System.IO.StreamReader(fs);
                /*跳过第一行*/
                streamR.ReadLine();
                string line;
                string antType;
                double[] value = new double[10];
                DateTime dataTime = default(System.DateTime);
                // Each pass treats the next line as a candidate header, and a valid header is
                // followed by six data lines, three per frequency. When a data line fails its
                // count check, the lines read so far are dropped and the next pass starts from the
                // line after the failing one.
                while (!streamR.EndOfStream)
                {
                    line = streamR.ReadLine();
                    /*排除掉卫星类型或者其他类型的天线（为啥文件里面又两个日期这么多没用的天线呢！郁闷啊！搞的费事。。。。不理解在第61个字符处如果出现了“|”则表明是卫星类型的不解析，其他就是解析其他的卫星类型（什么卫星的名称在第4到第20之间）*/
                    if (line.Length < 62)
                    {
                        // Header lines need at least 62 characters so that index 61 exists for the
                        // check below.
                        continue;
                    }
                    if (line[61] == '|')
                    {
                        continue;
                    }
                    if (line == "")
                    {
                        continue;
                    }
                    // At least 80 characters are needed for the eight-character date field read
                    // next.
                    if (line.Length < 80)
                    {
                        continue;
                    }
                    // Characters 72 to 79 must parse as a date under the zh-cn culture; lines
                    // without one are not treated as headers.
                    if (!StrToDate(line.Substring(72, 8), ref dataTime))
                    {
                        continue;
                    }
                    /*第一行*/
                    antType = line.Substring(0, 20).Trim();
                    OneAntCal oneAntcal = new OneAntCal();

                    oneAntcal.m_AntType = antType;
                    oneAntcal.ZEN1 = 90;/*性能同学的测试文件是90,0,-5*/
                    oneAntcal.ZEN2 = 0;
                    oneAntcal.DZEN = -5;
                    oneAntcal.DAZI = 0;
                    // Every entry is stored with two frequencies and zenith 90 down to 0 in steps
                    // of -5, whatever the file holds. These values drive the sample count in the
                    // Antenna(string) constructor.
                    oneAntcal.NUMBER_OF_FREQUENCIES = 2;
                    oneAntcal.m_OneAntCal = new OneFreqCal[2];
                    oneAntcal.m_OneAntCal[0] = new OneFreqCal();
                    line = streamR.ReadLine();
                    // Decodef returns how many tokens the line had, so a line with any count other
                    // than 3, or with a bad number, skips this antenna.
                    if (Antenna.Decodef(line, 3, oneAntcal.m_OneAntCal[0].m_PCO) != 3)
                    {
                        continue;
                    }
                    line = streamR.ReadLine();
                    if (Antenna.Decodef(line, 10, oneAntcal.m_OneAntCal[0].m_PCV) != 10)
                    {
                        continue;
                    }
                    line = streamR.ReadLine();
                    // The second pattern line goes into the scratch array and is then copied to
                    // m_PCV indices 10 to 18, completing 19 values. value has 10 slots, so a
                    // 10-token line fails the count check instead of throwing.
                    if (Antenna.Decodef(line, 9, value) != 9)
                    {
                        continue;
                    }


                    for (int j = 0; j < 9; j++)
                    {
                        oneAntcal.m_OneAntCal[0].m_PCV[10 + j] = value[j];
                    }

                    /*第二行*/
                    oneAntcal.m_OneAntCal[1] = new OneFreqCal();
                    line = streamR.ReadLine();
                    // The second frequency repeats the same three-line layout, and any failure
                    // discards the first frequency already decoded.
                    if (Antenna.Decodef(line, 3, oneAntcal.m_OneAntCal[1].m_PCO) != 3)
                    {
                        continue;
                    }
                    line = streamR.ReadLine();
                    if (Antenna.Decodef(line, 10, oneAntcal.m_OneAntCal[1].m_PCV) != 10)
                    {
                        continue;
                    }
                    line = streamR.ReadLine();
                    if (Antenna.Decodef(line, 9, value) != 9)
                    {
                        continue;
                    }
                    for (int j = 0; j < 9; j++)
                    {
                        oneAntcal.m_OneAntCal[1].m_PCV[10 + j] = value[j];
                    }
                    // Only antennas whose six data lines all decoded reach the list.
                    Antenna.Antcal.Add(oneAntcal);
                }
                streamR.Close();
                fs.Close();
            }
            catch (Exception)
            {
                Antenna.Antcal.Clear();
            }

        }

        /// <summary>
        /// Returns false for an empty string or for text that does not parse as a date under the
        /// zh-cn culture; time changes only on success.
        /// </summary>
        static bool StrToDate(string str, ref DateTime time)
        {
            if (str == "")
            {
                return false;
            }
            try
            {
                System.Globalization.CultureInfo cultInfo = new System.Globalization.CultureInfo("zh-cn");
                time = Convert.ToDateTime(str, cultInfo);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Trims, then converts. On failure it returns false and leaves value unchanged, since the
        /// exception is thrown before the assignment.
        /// </summary>
        static bool StrToInt(string str, ref int value)
        {
            try
            {
                str = str.Trim();
                value = Convert.ToInt32(str);
                return true;
            }
            catch
            {
                return false;
            }
        }

        static int Decodef(string str, int n, double[] value)
        {
            try
            {
                char[] seps = { ' ' };
                for (int i = 0; i < n; i++)
                {
                    value[i] = 0;
                }

                string[] strArr = str.Split(seps, System.StringSplitOptions.RemoveEmptyEntries);
                int index;

                for (index = 0; index < strArr.Length; index++)
                {
                    value[index] = Convert.ToDouble(strArr[index]) * 0.001;
                }
                return index;
            }
            catch (Exception)
            {

            }
            return 0;
        }


        /// <summary>
        /// Builds a default antenna with zenith 0 to 90 in steps of 5 and two frequencies of 19
        /// zero pattern values each, with fixed vertical offsets; isHaveAntaData stays false.
        /// </summary>
        public Antenna()
        {
            this.TYPE = "TRM29659.00";
            this.DAZI = 0;
            this.ZEN1 = 0;
            this.ZEN2 = 90;
            this.DZEN = 5;
            this.NUMBER_OF_FREQUENCIES = 2;
            this.SINEX_CODE = "IGS_01";
            this.B_N = new BiasAndNOAZI[this.NUMBER_OF_FREQUENCIES];
            for (int i = 0; i < this.NUMBER_OF_FREQUENCIES; i++)
            {
                this.B_N[i] = new BiasAndNOAZI(19);
            }
            this.B_N[0].biasN = 0;
            this.B_N[0].biasE = 0;
            this.B_N[0].biasU = 0.11;
            this.B_N[1].biasN = 0;
            this.B_N[1].biasE = 0;
            this.B_N[1].biasU = 0.128;
        }

        /// <summary>
        /// Restores exactly the keys GetObjectData writes; fileStream, antennaInfo and the static
        /// Antcal are not part of the stored data.
        /// </summary>
        public Antenna(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.TYPE = info.GetString("TYPE");
            this.SERIAL_No = info.GetString("SERIAL_No");
            this.DAZI = info.GetDouble("DAZI");
            this.ZEN1 = info.GetDouble("ZEN1");
            this.ZEN2 = info.GetDouble("ZEN2");
            this.DZEN = info.GetDouble("DZEN");
            this.NUMBER_OF_FREQUENCIES = info.GetInt32("NUMBER_OF_FREQUENCIES");
            this.SINEX_CODE = info.GetString("SINEX_CODE");
            this.isHaveAntaData = info.GetBoolean("isHaveAntaData");
            this.B_N = (BiasAndNOAZI[])info.GetValue("B_N", typeof(BiasAndNOAZI[]));

        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("TYPE", this.TYPE);
            info.AddValue("SERIAL_No", this.SERIAL_No);
            info.AddValue("DAZI", this.DAZI);
            info.AddValue("ZEN1", this.ZEN1);
            info.AddValue("ZEN2", this.ZEN2);
            info.AddValue("DZEN", this.DZEN);
            info.AddValue("NUMBER_OF_FREQUENCIES", this.NUMBER_OF_FREQUENCIES);
            info.AddValue("SINEX_CODE", this.SINEX_CODE);
            info.AddValue("isHaveAntaData", this.isHaveAntaData);
            info.AddValue("B_N", this.B_N);
        }

    }
    #endregion
    /// <summary>
    /// 描述相对拴牢点解算时候的计算数据,主要数据包括L1,P1,CY,EPOCH_TIME,CHANNEL(Optional)
    /// </summary>
    public class BaseObsData
    {
        /// <summary>
        /// All per-slot arrays share the 213 length set in the constructor, so one index addresses
        /// the same slot across CA, CY, L1, L2 and channel.
        /// </summary>
        public double[] CA;
        public double[] CY;
        public double[] L1;
        public double[] L2;

        private GPStime epochTime;
        public GPStime EpochTime
        {
            set { epochTime = value; }
            get { return epochTime; }
        }
        public short[] channel;

        private int indexOfList;
        public int Index
        {
            get { return indexOfList; }
            set { indexOfList = value; }
        }

        /// <summary>
        /// Each instance gets its own empty lists rather than sharing them.
        /// </summary>
        public List<int> prnAll = new List<int>();
        public List<int> prnForL1AboveCutAngle = new List<int>();
        public List<int> prnForL2AboveCutAngle = new List<int>();
        public List<int> prnForL1L2AboveCutAngle=new List<int>();
        public BaseObsData()
        {
            CA = new double[213];
            CY = new double[213];
            L1 = new double[213];
            L2 = new double[213];
            channel = new short[213];
            epochTime = new GPStime();
        }
    }

    #region 卫星数据
    //卫星数据
    public class FrequencyConst
    {
        /// <summary>
        /// Each constant is a distinct bit, so flags combine with |: FREQ_L1 | FREQ_L2 is 0x03, and
        /// (mask &amp; FREQ_L5) != 0 tests for L5.
        /// </summary>
        public const int FREQ_NONE = 0x00;
        public const int FREQ_L1 = 0x01;
        public const int FREQ_L2 = 0x02;
        public const int FREQ_L5 = 0x04;
        public const int FREQ_L7 = 0x08;
        public const int FREQ_L8 = 0x10;
        public const int FREQ_L6 = 0x20;
        public const int FREQ_BD3 = 0x40;
    }

    #endregion
}
