/*
 * Holds serializable containers for satellite observations and broadcast ephemerides:
 * per-satellite GLONASS, SBAS and QZSS observations, epoch wrappers that group an array of
 * observations with a time and a count, and two ephemeris records, CMPNav and NavData. Each class
 * implements ISerializable, so GetObjectData writes every field under a string key and the
 * matching constructor reads it back by that same key. The observation classes also implement
 * IComparable and order by Prn, so Array.Sort can arrange an epoch's satellites. Fields that a
 * stream may lack are read through try/catch or CmpObsev.GetOptional; every other key must be
 * present or loading fails.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

namespace GNSSBase.BaseCls
{
    //四、GLONASS数据存储结构：
    /// <summary>
    /// GLONASS观测值
    /// </summary>
    #region
    [Serializable]
    public class GlonassObsev : ISerializable, IComparable
    {
        /// <summary>
        /// Satellite number, and the only field CompareTo looks at when observations are sorted.
        /// </summary>
        public short Prn;      /* Block Number, nn */
        public double L1; /* Ll observation in cycles */
        public double L1P; /* P2 observation in cycles */
        public double L2;  /* L2 observation in cycles */
        public double L5;  /* L5 observation in cycles */
        public double C1; /* C/A observation in meters */
        public double P1;  /* P1 observation in meters */
        public double P2;  /* P2 observation in meters */
        public double P5;  /* P5 observation in meters */
        public double D1;  /* Doppler Ll P code observation */
        public double D1P;  /* Doppler P2 code observation */
        public double D2;  /* Doppler L2 P code observation */
        public double D5;  /* Doppler L5 P code observation */
        public double S1;  /*C/A signal strength */
        public double S1P;  /* P1 signal strength */
        public double S2;  /* L2 signal strength */
        public double S5;  /* L5 signal strength */

        /// <summary>
        /// Fourth signal group. It is serialized like the others, so a stream without the L8, P8,
        /// D8 and S8 keys cannot be loaded by this class.
        /// </summary>
        public double L8;
        public double P8;
        public double D8;
        public double S8;

        /// <summary>
        /// The field initializer runs before the body of either constructor, so an object built
        /// with new starts at -99. The deserialization constructor then overwrites it from the
        /// "channel" entry.
        /// </summary>
        public short channel = -99;
        /// <summary>
        /// 用于判断周跳的探测信息
        /// </summary>
        public Int32 locktime1;
        /// <summary>
        /// Stored and restored as Int32 under its own key, exactly like locktime1; nothing in this
        /// class reads or changes it.
        /// </summary>
        public Int32 locktime2;
        public Int32 locktime5;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GlonassObsev()
        {

        }
        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public GlonassObsev(SerializationInfo info, StreamingContext context)
        {
            // Every entry is read with a strict getter. If any key is absent, for example L8
            // through S8, SerializationInfo throws SerializationException and the object is not
            // rebuilt. Unlike SbasObsev and QzsObsev, this class reads nothing optionally.
            this.Prn = info.GetInt16("Prn");
            this.channel = info.GetInt16("channel");
            this.L1 = info.GetDouble("L1");
            this.L1P = info.GetDouble("L1P");
            this.L2 = info.GetDouble("L2");
            this.L5 = info.GetDouble("L5");
            this.C1 = info.GetDouble("C1");
            this.P1 = info.GetDouble("P1");
            this.P2 = info.GetDouble("P2");
            this.P5 = info.GetDouble("P5");
            this.D1 = info.GetDouble("D1");
            this.D1P = info.GetDouble("D1P");
            this.D2 = info.GetDouble("D2");
            this.D5 = info.GetDouble("D5");
            this.S1 = info.GetDouble("S1");
            this.S1P = info.GetDouble("S1P");
            this.S2 = info.GetDouble("S2");
            this.S5 = info.GetDouble("S5");

            // Entries are found by name, so the order of these reads does not need to follow the
            // order of the writes in GetObjectData.
            this.L8 = info.GetDouble("L8");
            this.P8 = info.GetDouble("P8");
            this.D8 = info.GetDouble("D8");
            this.S8 = info.GetDouble("S8");

            // The three lock-time counters are read as Int32 to match the Int32 values written, so
            // the conversion is exact.
            this.locktime1 = info.GetInt32("locktime1");
            this.locktime2 = info.GetInt32("locktime2");
            this.locktime5 = info.GetInt32("locktime5");
        }
        /// <summary>
        /// 序列化函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Each key string here must match the constructor's string for that field character
            // for character. Renaming a key on one side only breaks the round trip.
            info.AddValue("Prn", this.Prn);
            info.AddValue("channel", this.channel);
            info.AddValue("L1", this.L1);
            info.AddValue("L1P", this.L1P);
            info.AddValue("L2", this.L2);
            info.AddValue("L5", this.L5);
            info.AddValue("C1", this.C1);
            info.AddValue("P1", this.P1);
            info.AddValue("P2", this.P2);
            info.AddValue("P5", this.P5);
            info.AddValue("D1", this.D1);
            info.AddValue("D1P", this.D1P);
            info.AddValue("D2", this.D2);
            info.AddValue("D5", this.D5);
            info.AddValue("S1", this.S1);
            info.AddValue("S1P", this.S1P);
            info.AddValue("S2", this.S2);
            info.AddValue("S5", this.S5);

            info.AddValue("L8", this.L8);
            info.AddValue("P8", this.P8);
            info.AddValue("D8", this.D8);
            info.AddValue("S8", this.S8);

            info.AddValue("locktime1", this.locktime1);
            info.AddValue("locktime2", this.locktime2);
            info.AddValue("locktime5", this.locktime5);
        }
        /// <summary>
        /// Compares Prn values only, so channel and the measurements never affect order. Example:
        /// Prn 3 against Prn 7 gives a negative result, and Array.Sort places 3 first; two entries
        /// with equal Prn compare as 0. A direct call with null or with another type fails the is
        /// test and throws NotImplementedException.
        /// </summary>
        public int CompareTo(object obj)//IComparable
        {
            if (obj is GlonassObsev)
            {
                // The as cast cannot yield null here, because the is test above has already
                // confirmed the type.
                return this.Prn.CompareTo((obj as GlonassObsev).Prn);
            }
            else
                throw new System.NotImplementedException();
        }

    }
    #endregion
    /// <summary>
    /// GLONASS历元
    /// </summary>
    #region GloOneObserv
    [Serializable]
    public class GloOneObserv : ISerializable
    {
        /// <summary>
        /// GPS时
        /// </summary>
        public Double tk;
        // <summary>
        /// 观测值信息
        /// </summary>
        public GlonassObsev[] GlonassObsevN;
        /// <summary>
        /// 观测卫星数
        /// </summary>
        public int obsnum;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GloOneObserv()
        {
            // The array starts empty rather than null, so code can loop over GlonassObsevN or read
            // its Length before any satellites are added. obsnum 0 agrees with that length.
            tk = 0.0;
            GlonassObsevN = new GlonassObsev[0];
            obsnum = 0;
        }

        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public GloOneObserv(SerializationInfo info, StreamingContext context)
        {
            // Epoch time is a plain double here, while the other epoch classes in this file use
            // GPStime.
            this.tk = info.GetDouble("tk");
            // The whole array comes back as one value, and the formatter rebuilds each element
            // through GlonassObsev's deserialization constructor. A null array that was written
            // comes back as null.
            this.GlonassObsevN = (GlonassObsev[])info.GetValue("GlonassObsevN", typeof(GlonassObsev[]));
            // The count is stored separately from GlonassObsevN.Length, and this class does not
            // derive one from the other.
            this.obsnum = info.GetInt32("obsnum");

        }
        /// <summary>
        /// 序列化函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("tk", this.tk);
            // Passing the array to AddValue makes the formatter serialize each element through its
            // own GetObjectData.
            info.AddValue("GlonassObsevN", this.GlonassObsevN);
            info.AddValue("obsnum", this.obsnum);
        }

    }
    #endregion

    //五、Galileo数据存储结构：

    #region
    /// <summary>
    /// Galileo卫星的观测值
    /// </summary>
    [Serializable]
    public class GalileoOneObsev : ISerializable
    {
        /// <summary>
        /// 观测值的GPS时
        /// </summary>
        public GPStime Gpstime;
        /// <summary>
        /// 观测值信息
        /// </summary>
        public GalileoObsev[] GalileoObsevN;
        /// <summary>
        /// 观测卫星数
        /// </summary>
        public int obsnum;

        /// <summary>
        /// 构造函数
        /// </summary>
        public GalileoOneObsev()
        {
            // Starts with a fresh GPStime and an empty array, so a new epoch has no satellites and
            // a count of zero.
            Gpstime = new GPStime();
            GalileoObsevN = new GalileoObsev[0];
            obsnum = 0;
        }

        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public GalileoOneObsev(SerializationInfo info, StreamingContext context)
        {
            // The stored object must be a GPStime, or the cast throws InvalidCastException.
            // GPStime must itself be serializable for this value to be written.
            this.Gpstime = (GPStime)info.GetValue("Gpstime", typeof(GPStime));
            // Elements are rebuilt by GalileoObsev's own serialization, not by this class.
            this.GalileoObsevN = (GalileoObsev[])info.GetValue("GalileoObsevN", typeof(GalileoObsev[]));
            // Read by name on its own, with no check against the array length.
            this.obsnum = info.GetInt32("obsnum");
        }
        /// <summary>
        /// 序列化函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the time object, the array and the count under three keys that the
            // constructor reads back.
            info.AddValue("Gpstime", this.Gpstime);
            info.AddValue("GalileoObsevN", this.GalileoObsevN);
            info.AddValue("obsnum", this.obsnum);
        }

    }
    #endregion

    //六、Sbas数据存储结构：

    #region

    [Serializable]
    public class SbasObsev : ISerializable, IComparable
    {
        /// <summary>
        /// The sort key for CompareTo, as in GlonassObsev.
        /// </summary>
        public short Prn;      /* Block Number, nn */
        public double L1; /* Ll observation in cycles */
        public double L1P; /* P2 observation in cycles */
        public double L2;  /* L2 observation in cycles */
        public double L5;  /* L5 observation in cycles */
        public double C1; /* C/A observation in meters */
        public double P1;  /* P1 observation in meters */
        public double P2;  /* P2 observation in meters */
        public double P5;  /* P5 observation in meters */
        public double D1;  /* Doppler Ll P code observation */
        public double D1P;  /* Doppler P2 code observation */
        public double D2;  /* Doppler L2 P code observation */
        public double D5;  /* Doppler L5 P code observation */
        public double S1;  /*C/A signal strength */
        public double S1P;  /* P1 signal strength */
        public double S2;  /* L2 signal strength */
        public double S5;  /* L5 signal strength */

        /// <summary>
        /// Loss-of-lock values kept as double, so they are serialized and restored through
        /// GetDouble-compatible entries.
        /// </summary>
        public double LLI1; /* Ll loss of lock indicator */
        public double LLI1P; /* P2 loss of lock indicator */
        public double LLI2; /* L2 loss of lock indicator */
        public double LLI5; /* L5 loss of lock indicator */

        /// <summary>
        /// Starts at -99 for objects built with new. The deserialization constructor sets it from
        /// the stream through CmpObsev.GetOptional.
        /// </summary>
        public short channelno = -99;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SbasObsev()
        {

        }
        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public SbasObsev(SerializationInfo info, StreamingContext context)
        {
            // The first seventeen keys are read with strict getters, and any missing one throws
            // SerializationException.
            this.Prn = info.GetInt16("Prn");
            this.L1 = info.GetDouble("L1");
            this.L1P = info.GetDouble("L1P");
            this.L2 = info.GetDouble("L2");
            this.L5 = info.GetDouble("L5");
            this.C1 = info.GetDouble("C1");
            this.P1 = info.GetDouble("P1");
            this.P2 = info.GetDouble("P2");
            this.P5 = info.GetDouble("P5");
            this.D1 = info.GetDouble("D1");
            this.D1P = info.GetDouble("D1P");
            this.D2 = info.GetDouble("D2");
            this.D5 = info.GetDouble("D5");
            this.S1 = info.GetDouble("S1");
            this.S1P = info.GetDouble("S1P");
            this.S2 = info.GetDouble("S2");
            this.S5 = info.GetDouble("S5");
            // These five use CmpObsev.GetOptional instead of a strict getter, so what a stream
            // without these keys produces depends on that helper, not on this constructor.
            this.channelno = CmpObsev.GetOptional<short>(info, "channelno");
            this.LLI1 = CmpObsev.GetOptional<double>(info, "LLI1");
            this.LLI1P = CmpObsev.GetOptional<double>(info, "LLI1P");
            this.LLI2 = CmpObsev.GetOptional<double>(info, "LLI2");
            this.LLI5 = CmpObsev.GetOptional<double>(info, "LLI5");
        }
        /// <summary>
        /// 序列化函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes all 22 fields, including the five read through GetOptional, so streams
            // produced here always carry every key.
            info.AddValue("Prn", this.Prn);
            info.AddValue("L1", this.L1);
            info.AddValue("L1P", this.L1P);
            info.AddValue("L2", this.L2);
            info.AddValue("L5", this.L5);
            info.AddValue("C1", this.C1);
            info.AddValue("P1", this.P1);
            info.AddValue("P2", this.P2);
            info.AddValue("P5", this.P5);
            info.AddValue("D1", this.D1);
            info.AddValue("D1P", this.D1P);
            info.AddValue("D2", this.D2);
            info.AddValue("D5", this.D5);
            info.AddValue("S1", this.S1);
            info.AddValue("S1P", this.S1P);
            info.AddValue("S2", this.S2);
            info.AddValue("S5", this.S5);
            info.AddValue("channelno", this.channelno);
            info.AddValue("LLI1", this.LLI1);
            info.AddValue("LLI1P", this.LLI1P);
            info.AddValue("LLI2", this.LLI2);
            info.AddValue("LLI5", this.LLI5);
        }
        /// <summary>
        /// Same ordering rule as GlonassObsev: ascending by Prn, 0 on a tie. A non-SbasObsev
        /// argument, including null, throws NotImplementedException.
        /// </summary>
        public int CompareTo(object obj)//IComparable
        {
            if (obj is SbasObsev)
            {
                return this.Prn.CompareTo((obj as SbasObsev).Prn);
            }
            else
                throw new System.NotImplementedException();
        }
    }
    #endregion

    #region SAS历元

    /// <summary>
    /// SBAS epoch: one time, the satellites observed at it, and a separate satellite count.
    /// </summary>
    [Serializable]
    public class SbasOneObserv : ISerializable//ISerializable
    {
        public GPStime Sbastime;
        public SbasObsev[] SbasObsevN;
        public int sbasobsnum;

        public SbasOneObserv()
        {
            // Defaults give an empty, non-null array and a zero count, so the object can be
            // serialized before anything is added.
            Sbastime = new GPStime();
            SbasObsevN = new SbasObsev[0];
            sbasobsnum = 0;
        }
        public SbasOneObserv(SerializationInfo info, StreamingContext context)
        {
            // The key names here are specific to this class, so an SbasOneObserv stream cannot be
            // read as another epoch type.
            this.Sbastime = (GPStime)info.GetValue("Sbastime", typeof(GPStime));
            this.SbasObsevN = (SbasObsev[])info.GetValue("SbasObsevN", typeof(SbasObsev[]));
            // The count is restored as written and is not compared with SbasObsevN.Length.
            this.sbasobsnum = info.GetInt32("sbasobsnum");
        }	//反序列化构造函数
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The array is written as a single value, and its SbasObsev elements serialize
            // themselves.
            info.AddValue("Sbastime", this.Sbastime);
            info.AddValue("SbasObsevN", this.SbasObsevN);
            info.AddValue("sbasobsnum", this.sbasobsnum);
        }	//序列化函数

    }
    #endregion

    //七、QZSS数据存储结构：

    #region
    [Serializable]
    public class QzsObsev : ISerializable, IComparable
    {
        /// <summary>
        /// Sort key for CompareTo. The channelno field below does not take part in comparison.
        /// </summary>
        public short Prn;      /* Block Number, nn */
        public double L1; /* Ll observation in cycles */
        public double L1P; /* P2 observation in cycles */
        public double L2;  /* L2 observation in cycles */
        public double L5;  /* L5 observation in cycles */
        /// <summary>
        /// The sixth-frequency members, L6, P6, D6, S6 and LLI6, extend the field set that
        /// SbasObsev has.
        /// </summary>
        public double L6;
        public double C1; /* C/A observation in meters */
        public double P1;  /* P1 observation in meters */
        public double P2;  /* P2 observation in meters */
        public double P5;  /* P5 observation in meters */
        public double P6;
        public double D1;  /* Doppler Ll P code observation */
        public double D1P;  /* Doppler P2 code observation */
        public double D2;  /* Doppler L2 P code observation */
        public double D5;  /* Doppler L5 P code observation */
        public double D6;
        public double S1;  /*C/A signal strength */
        public double S1P;  /* P1 signal strength */
        public double S2;  /* L2 signal strength */
        public double S5;  /* L5 signal strength */
        public double S6;

        /// <summary>
        /// Loss-of-lock values for each frequency. Like SbasObsev, they are read through
        /// CmpObsev.GetOptional rather than a strict getter.
        /// </summary>
        public double LLI1; /* Ll loss of lock indicator */
        public double LLI1P; /* P2 loss of lock indicator */
        public double LLI2; /* L2 loss of lock indicator */
        public double LLI5; /* L5 loss of lock indicator */
        public double LLI6;
        /// <summary>
        /// 输出文件按此顺序排列，要求此处通道号必须赋初值，否则排序可能错乱
        /// </summary>
        public short channelno = -99;

        /// <summary>
        /// 构造函数
        /// </summary>
        public QzsObsev()
        {

        }
        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public QzsObsev(SerializationInfo info, StreamingContext context)
        {
            // All measurement keys from Prn to S6 are required; a stream without, for example, the
            // L6 key throws SerializationException here.
            this.Prn = info.GetInt16("Prn");
            this.L1 = info.GetDouble("L1");
            this.L1P = info.GetDouble("L1P");
            this.L2 = info.GetDouble("L2");
            this.L5 = info.GetDouble("L5");
            this.L6 = info.GetDouble("L6");
            this.C1 = info.GetDouble("C1");
            this.P1 = info.GetDouble("P1");
            this.P2 = info.GetDouble("P2");
            this.P5 = info.GetDouble("P5");
            this.P6 = info.GetDouble("P6");
            this.D1 = info.GetDouble("D1");
            this.D1P = info.GetDouble("D1P");
            this.D2 = info.GetDouble("D2");
            this.D5 = info.GetDouble("D5");
            this.D6 = info.GetDouble("D6");
            this.S1 = info.GetDouble("S1");
            this.S1P = info.GetDouble("S1P");
            this.S2 = info.GetDouble("S2");
            this.S5 = info.GetDouble("S5");
            this.S6 = info.GetDouble("S6");
            // channelno and the five LLI entries go through CmpObsev.GetOptional, so how an absent
            // key is handled is set by that helper.
            this.channelno = CmpObsev.GetOptional<short>(info, "channelno");
            this.LLI1 = CmpObsev.GetOptional<double>(info, "LLI1");
            this.LLI1P = CmpObsev.GetOptional<double>(info, "LLI1P");
            this.LLI2 = CmpObsev.GetOptional<double>(info, "LLI2");
            this.LLI5 = CmpObsev.GetOptional<double>(info, "LLI5");
            this.LLI6 = CmpObsev.GetOptional<double>(info, "LLI6");
        }
        /// <summary>
        /// 序列化函数
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes every field, including the six read through GetOptional, so a round trip
            // keeps all 27 values.
            info.AddValue("Prn", this.Prn);
            info.AddValue("L1", this.L1);
            info.AddValue("L1P", this.L1P);
            info.AddValue("L2", this.L2);
            info.AddValue("L5", this.L5);
            info.AddValue("L6", this.L6);
            info.AddValue("C1", this.C1);
            info.AddValue("P1", this.P1);
            info.AddValue("P2", this.P2);
            info.AddValue("P5", this.P5);
            info.AddValue("P6", this.P6);
            info.AddValue("D1", this.D1);
            info.AddValue("D1P", this.D1P);
            info.AddValue("D2", this.D2);
            info.AddValue("D5", this.D5);
            info.AddValue("D6", this.D6);
            info.AddValue("S1", this.S1);
            info.AddValue("S1P", this.S1P);
            info.AddValue("S2", this.S2);
            info.AddValue("S5", this.S5);
            info.AddValue("S6", this.S6);
            info.AddValue("channelno", this.channelno);
            info.AddValue("LLI1", this.LLI1);
            info.AddValue("LLI1P", this.LLI1P);
            info.AddValue("LLI2", this.LLI2);
            info.AddValue("LLI5", this.LLI5);
            info.AddValue("LLI6", this.LLI6);
        }
        /// <summary>
        /// Orders by Prn only, so QzsObsev arrays sort by satellite number, not by channelno. Any
        /// other argument throws NotImplementedException.
        /// </summary>
        public int CompareTo(object obj)//IComparable
        {
            if (obj is QzsObsev)
            {
                return this.Prn.CompareTo((obj as QzsObsev).Prn);
            }
            else
                throw new System.NotImplementedException();
        }

    }
    #endregion
    #region QZS历元
    /// <summary>
    /// QZSS epoch container with the same layout as SbasOneObserv, but its own key names.
    /// </summary>
    [Serializable]
    public class QzsOneObserv : ISerializable//ISerializable
    {
        public GPStime Qzstime;
        public QzsObsev[] QzsObsevN;
        public int qzsobsnum;
        public QzsOneObserv()
        {
            // Starts as a new GPStime, an empty QzsObsev array and a zero count.
            Qzstime = new GPStime();
            QzsObsevN = new QzsObsev[0];
            qzsobsnum = 0;
        }
        public QzsOneObserv(SerializationInfo info, StreamingContext context)
        {
            // The key names must match those written in GetObjectData below, or
            // SerializationException is thrown.
            this.Qzstime = (GPStime)info.GetValue("Qzstime", typeof(GPStime));
            this.QzsObsevN = (QzsObsev[])info.GetValue("QzsObsevN", typeof(QzsObsev[]));
            // Restored as stored; nothing here makes it equal to QzsObsevN.Length.
            this.qzsobsnum = info.GetInt32("qzsobsnum");
        }	//反序列化构造函数
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the time, the array and the count; the formatter handles each QzsObsev
            // element through its own GetObjectData.
            info.AddValue("Qzstime", this.Qzstime);
            info.AddValue("QzsObsevN", this.QzsObsevN);
            info.AddValue("qzsobsnum", this.qzsobsnum);
        }	//序列化函数


    }
    #endregion


    #region 星历




    /// <summary>
    /// RINEX 3格式下的CMP星历参数
    /// </summary>
    [Serializable]
    public class CMPNav : ISerializable//ISerializable
    {

        /// <summary>
        /// Time object serialized as one value under "referenceTime". It must be a GPStime when
        /// read back.
        /// </summary>
        public GPStime referenceTime; /*参考时刻，在RINEX_NAV中时间是BDT时，如果后期转换到GPS就转换为GPST时。*/

        /// <summary>
        /// Kept as a double count of seconds, and serialized with AddValue(double) and GetDouble.
        /// </summary>
        public double lToc;             /*BDT时钟数据集时刻（s） 相对参考周秒*/
        /// <summary>
        /// Serialized as Int64 and read back with GetInt64.
        /// </summary>
        public Int64 lWeek;
        /// <summary>
        /// Unsigned 64-bit satellite number, read back with GetUInt64.
        /// </summary>
        public UInt64 ulPRN;

        public double dAf0;      /* 卫星钟差（s）,问题*/
        public double dAf1;      /* 卫星钟速(s/s)RinexNavFile中的参数a1 a2应该是下Af1 Af2，而不是Af0 Af1*/
        public double dAf2;      /* 卫星钟漂(s/s^2)*/

        public int iIODE;
        public double dCrs;              /* BDS轨道参数  单位（m）*/
        public double dDlta_N;            /* （rad /s）*/
        public double dM0;               /*（rad）*/
        public double dCuc;      /* （rad）*/
        public double dE;             /* 偏心率*/
        public double dCus;             /* （rad）*/
        public double dSqr_A;           /* （m^1/2）*/
        public double lToe;             /* BDT星历数据集时刻（s）相对参考周秒*/
        public double dCic;                 /* （rad）*/
        public double dOmega;              /*（rad）*/
        public double dCis;       /* （rad）*/
        public double dI;               /* 轨道倾角（rad）*/
        public double dCrc;               /*（m）*/
        public double dW;              /* （rad）*/
        public double dOmegaDot;        /*升交点赤经变化率（rad/s）    omega dot*/
        public double dIdot;               /* 轨道倾角变化率（rad/s）*/
        public int iL2;       /* OD (页14, 4-16), reserved for code on L2 channel on broadcast ephemeris*/
        public UInt64 ulRefWeek;       /* L2 P(Y) code flag on broadcast ephemeris.*/
        public int iL2p; /* 完好性标志*/





        /// <summary>
        /// Flag read inside its own try/catch, so a stream without "isB2a" leaves it at 0.
        /// </summary>
        public int isB2a;
        /// <summary>
        /// Written and read as a required double entry.
        /// </summary>
        public double dSatPrec;       /* BDT星历中情报用349页Accuracy URA（m）    SV accuracy in meters.*/
        public int iSatHealth;  /* 卫星自身健康状态信息1~4位 （页14） Health Word in 1~4 bit (Page 14)*/
        public double dTGD;/* Group delay differential L1 relative to L1/L2  ms */
        public double dIODC;            /* 时钟数据延迟(4-17) 页14:IODC1,IODC2,IODC3*/
        public double tom;      /*传输时间 电文发射时刻 BDT时转换为GPST时S ref weekly sec*/
        /// <summary>
        /// A required entry, read with GetInt64. It is the last field before the block of entries
        /// that default to 0 when missing.
        /// </summary>
        public Int64 Fit_Interval;

        /// <summary>
        /// Second group delay, read inside try/catch, so it is 0 when the stream lacks "dTGD2".
        /// </summary>
        public double dTGD2;
        /// <summary>
        /// Each of the signal, message and satellite type codes is read optionally and falls back
        /// to 0.
        /// </summary>
        public int SigType;
        public int NavType;
        // New 2014-12-25, used to store satellite type: 0 MEO/IGSO, 1 GEO.
        public int SatType;

        /// <summary>
        /// These four integers are read one by one, each inside its own try/catch, so a missing key
        /// zeroes only that field.
        /// </summary>
        public int SISAI_oe;
        public int SISAI_ocb;
        public int SISAI_oc1;
        public int SISAI_oc2;
        /// <summary>
        /// Adot, deltnDot and T_op are read optionally with a default of 0, the same as the SISAI
        /// fields.
        /// </summary>
        public double Adot;
        public double deltnDot;
        public double T_op;
        /// <summary>
        /// ISC1 and ISC2 are optional doubles, and each defaults to 0 when the stream lacks it.
        /// </summary>
        public double ISC1;
        public double ISC2;
        /// <summary>
        /// SISMAI and Integrityflag are also optional and default to 0 on a failed read.
        /// </summary>
        public double SISMAI;
        public int Integrityflag;
        /// <summary>
        /// Sets nothing, so numeric fields start at zero and referenceTime at the default of its
        /// type until a caller assigns it.
        /// </summary>
        public CMPNav()
        {

        }
        /// <summary>
        /// Everything from referenceTime through Fit_Interval is required; any missing key throws
        /// and stops the rebuild.
        /// </summary>
        public CMPNav(SerializationInfo info, StreamingContext context)
        {
            this.referenceTime = (GPStime)info.GetValue("referenceTime", typeof(GPStime));
            this.lToc = info.GetDouble("lToc");
            this.lWeek = info.GetInt64("lWeek");
            this.ulPRN = info.GetUInt64("ulPRN");
            this.dAf0 = info.GetDouble("dAf0");
            this.dAf1 = info.GetDouble("dAf1");
            this.dAf2 = info.GetDouble("dAf2");
            this.iIODE = info.GetInt32("iIODE");
            this.dCrs = info.GetDouble("dCrs");
            this.dDlta_N = info.GetDouble("dDlta_N");
            this.dM0 = info.GetDouble("dM0");
            this.dCuc = info.GetDouble("dCuc");
            this.dE = info.GetDouble("dE");
            this.dCus = info.GetDouble("dCus");
            this.dSqr_A = info.GetDouble("dSqr_A");
            this.lToe = info.GetDouble("lToe");
            this.dCic = info.GetDouble("dCic");
            this.dOmega = info.GetDouble("dOmega");
            this.dCis = info.GetDouble("dCis");
            this.dI = info.GetDouble("dI");
            this.dCrc = info.GetDouble("dCrc");
            this.dW = info.GetDouble("dW");
            this.dOmegaDot = info.GetDouble("dOmegaDot");
            this.dIdot = info.GetDouble("dIdot");
            this.iL2 = info.GetInt32("iL2");
            this.ulRefWeek = info.GetUInt64("ulRefWeek");
            this.iL2p = info.GetInt32("iL2p");
            this.dSatPrec = info.GetDouble("dSatPrec");
            this.iSatHealth = info.GetInt32("iSatHealth");
            this.dTGD = info.GetDouble("dTGD");
            this.dIODC = info.GetDouble("dIODC");
            this.tom = info.GetDouble("tom");

            // The last strict read. All reads after this line fall back to zero instead of
            // throwing.
            this.Fit_Interval = info.GetInt64("Fit_Interval");
            // Each optional field has its own try/catch, so one missing entry does not affect the
            // others. Example: a stream with no "SatType" key makes GetInt32 throw
            // SerializationException, the catch sets SatType to 0, and reading moves on to Adot.
            try
            {
                // The catch handles any exception type, so a value stored under this key that
                // cannot convert to Int32 also results in 0.
                this.SigType = info.GetInt32("SigType");
            }
            catch (Exception e)
            {
                // Assigning 0 here keeps the fallback visible, although the field already holds 0
                // after construction.
                this.SigType = 0;
            }
            try
            {
                this.NavType = info.GetInt32("NavType");
            }
            catch (Exception e)
            {
                this.NavType = 0;
            }
            try
            {
                this.SatType = info.GetInt32("SatType");
            }
            catch (Exception e)
            {
                this.SatType = 0;
            }
            try
            {
                // Same pattern for a double: a missing or unconvertible "Adot" entry gives 0.
                this.Adot = info.GetDouble("Adot");
            }
            catch (Exception e)
            {
                this.Adot = 0;
            }
            try
            {
                this.deltnDot = info.GetDouble("deltnDot");
            }
            catch (Exception e)
            {
                this.deltnDot = 0;
            }
            try
            {
                this.T_op = info.GetDouble("T_op");
            }
            catch (Exception e)
            {
                this.T_op = 0;
            }
            try
            {
                // The SISAI values are read separately, so a stream can supply some of them and
                // leave the rest at 0.
                this.SISAI_oe = info.GetInt32("SISAI_oe");
            }
            catch (Exception e)
            {
                this.SISAI_oe = 0;
            }
            try
            {
                this.SISAI_ocb = info.GetInt32("SISAI_ocb");
            }
            catch (Exception e)
            {
                this.SISAI_ocb = 0;
            }
            try
            {
                this.SISAI_oc1 = info.GetInt32("SISAI_oc1");
            }
            catch (Exception e)
            {
                this.SISAI_oc1 = 0;
            }
            try
            {
                this.SISAI_oc2 = info.GetInt32("SISAI_oc2");
            }
            catch (Exception e)
            {
                this.SISAI_oc2 = 0;
            }
            try
            {
                // The ISC values follow the same rule: each key is tried on its own and defaults
                // to 0.
                this.ISC1 = info.GetDouble("ISC1");
            }
            catch (Exception e)
            {
                this.ISC1 = 0;
            }
            try
            {
                this.ISC2 = info.GetDouble("ISC2");
            }
            catch (Exception e)
            {
                this.ISC2 = 0;
            }
            try
            {
                this.SISMAI = info.GetDouble("SISMAI");
            }
            catch (Exception e)
            {
                this.SISMAI = 0;
            }
            try
            {
                this.Integrityflag = info.GetInt32("Integrityflag");
            }
            catch (Exception e)
            {
                this.Integrityflag = 0;
            }
            try
            {
                // dTGD2 is read near the end, but its place in this sequence is unimportant,
                // because entries are looked up by name.
                this.dTGD2 = info.GetDouble("dTGD2");
            }
            catch (Exception e)
            {
                this.dTGD2 = 0;
            }
            try
            {
                // Read last here, while GetObjectData writes it right after iL2p; the different
                // order does no harm for the same reason.
                this.isB2a = info.GetInt32("isB2a");
            }
            catch (Exception e)
            {
                this.isB2a = 0;
            }
        }	//反序列化构造函数
        /// <summary>
        /// Writes every field, required and optional, so a stream produced here always supplies
        /// each key the constructor tries to read.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("referenceTime", this.referenceTime);
            info.AddValue("lToc", this.lToc);
            info.AddValue("lWeek", this.lWeek);
            info.AddValue("ulPRN", this.ulPRN);
            info.AddValue("dAf0", this.dAf0);
            info.AddValue("dAf1", this.dAf1);
            info.AddValue("dAf2", this.dAf2);
            info.AddValue("iIODE", this.iIODE);
            info.AddValue("dCrs", this.dCrs);
            info.AddValue("dDlta_N", this.dDlta_N);
            info.AddValue("dM0", this.dM0);
            info.AddValue("dCuc", this.dCuc);
            info.AddValue("dE", this.dE);
            info.AddValue("dCus", this.dCus);
            info.AddValue("dSqr_A", this.dSqr_A);
            info.AddValue("lToe", this.lToe);
            info.AddValue("dCic", this.dCic);
            info.AddValue("dOmega", this.dOmega);
            info.AddValue("dCis", this.dCis);
            info.AddValue("dI", this.dI);
            info.AddValue("dCrc", this.dCrc);
            info.AddValue("dW", this.dW);
            info.AddValue("dOmegaDot", this.dOmegaDot);
            info.AddValue("dIdot", this.dIdot);
            info.AddValue("iL2", this.iL2);
            info.AddValue("ulRefWeek", this.ulRefWeek);
            info.AddValue("iL2p", this.iL2p);
            // Written early in the sequence, even though the constructor reads it last.
            info.AddValue("isB2a", this.isB2a);
            info.AddValue("dSatPrec", this.dSatPrec);
            info.AddValue("iSatHealth", this.iSatHealth);
            info.AddValue("dTGD", this.dTGD);
            info.AddValue("dIODC", this.dIODC);
            info.AddValue("tom", this.tom);
            info.AddValue("Fit_Interval", this.Fit_Interval);
            // dTGD2 and SigType are written here, between Fit_Interval and NavType.
            info.AddValue("dTGD2", this.dTGD2);
            info.AddValue("SigType", this.SigType);

            // From here on, each key written has a matching try/catch in the constructor.
            info.AddValue("NavType", this.NavType);
            info.AddValue("SatType", this.SatType);
            info.AddValue("Adot", this.Adot);
            info.AddValue("deltnDot", this.deltnDot);
            info.AddValue("T_op", this.T_op);
            info.AddValue("SISAI_oe", this.SISAI_oe);
            info.AddValue("SISAI_ocb", this.SISAI_ocb);
            info.AddValue("SISAI_oc1", this.SISAI_oc1);
            info.AddValue("SISAI_oc2", this.SISAI_oc2);
            info.AddValue("ISC1", this.ISC1);
            info.AddValue("ISC2", this.ISC2);
            info.AddValue("SISMAI", this.SISMAI);
            // Integrityflag is the last entry written, and the constructor reads it optionally
            // with a default of 0.
            info.AddValue("Integrityflag", this.Integrityflag);
        }	//序列化函数

    }
    /// <summary>
    /// Ephemeris record serialized the same way as CMPNav, with required core keys and optional
    /// extras. Its optional set differs: URAI, ISC_ and wn_op entries, and no SigType, SISAI,
    /// ISC1/ISC2, SISMAI, dTGD2 or isB2a.
    /// </summary>
    [Serializable]
    public class NavData : ISerializable//ISerializable
    {
        /// <summary>
        /// Restored with GetValue and a cast to GPStime, so the stored object must be of that type.
        /// </summary>
        public GPStime referenceTime;       /*参考时刻，在RINEX_NAV中时间是GPST时*/
        public double lToc;             /* GPST时钟数据集时刻（s） */

        public long lWeek;            /*GPS周  通常和ulRefWeek相同*/
        /// <summary>
        /// Unsigned satellite number, serialized as UInt64.
        /// </summary>
        public ulong ulPRN;

        public double dAf0;      /* 卫星钟差（s）*/
        public double dAf1;      /* 卫星钟速(s/s)*/
        public double dAf2;      /* 卫星钟漂(s/s^2)*/

        public int iIODE;
        public double dCrs;            /*  GPS轨道参数   单位 (m）*/
        public double dDlta_N;         /* （rad /s）*/
        public double dM0;             /* （rad）*/
        public double dCuc;            /* （rad）*/
        public double dE;             /* 偏心率*/
        public double dCus;             /* （rad）*/
        public double dSqr_A;           /* （m^1/2）*/
        /// <summary>
        /// A double despite its use as a time of ephemeris, written with AddValue(double) and read
        /// with GetDouble.
        /// </summary>
        public double lToe;             /* GPST星历数据集时刻（s）*/
        public double dCic;                 /* （rad）*/
        public double dOmega;              /*（rad）*/
        public double dCis;       /* （rad）*/
        public double dI;               /* 轨道倾角（rad）*/
        public double dCrc;               /*（m）*/
        public double dW;              /* （rad）*/
        public double dOmegaDot;       /*升交点赤经变化率（rad/s）*/
        public double dIdot;               /* 轨道倾角变化率（rad/s）*/

        public int iL2;       /* OD (页14, 4-16)*/
        public ulong ulRefWeek;       /* L2 P(Y) code flag on broadcast ephemeris.*/
        public int iL2p; /* 完好性标志(Word 2, bit 17 (MSB = 1, LSB = 24)) w 1=P on L2; 0=C/A on L2*/

        public double dSatPrec;       /* GPS星历中情报用349页Accuracy URA（m）    SV accuracy in meters.*/
        public int iSatHealth;  /* 卫星自身健康状态信息1~4位 （页14） Health Word in 1~4 bit (Page 14)*/
        public double dTGD;/* Group delay differential s */
        public double dIODC;            /* 时钟数据延迟(4-17) 页14:IODC1,IODC2,IODC3*/
        /// <summary>
        /// 传输时间 电文发射时刻 GPST  S ref weekly sec
        /// </summary>
        public double tom;
        /// <summary>
        /// The last required entry; a stream without "Fit_Interval" throws before any optional
        /// read.
        /// </summary>
        public Int64 Fit_Interval;

        /// <summary>
        /// Read inside try/catch, so it defaults to 0 when absent, and likewise for SatType.
        /// </summary>
        public int NavType;
        // New 2014-12-25, used to store satellite type: 0 MEO/IGSO, 1 GEO.
        public int SatType;

        
        /// <summary>
        /// Four accuracy indices, each read on its own with a fallback of 0.
        /// </summary>
        public int URAI_NED0;
        public int URAI_NED1;
        public int URAI_NED2;
        public int URAI_ED;
        
        /// <summary>
        /// Adot, deltnDot and T_op are optional doubles, each defaulting to 0.
        /// </summary>
        public double Adot;
        public double deltnDot;
        public double T_op;
        
        /// <summary>
        /// Six inter-signal correction values, each read separately and set to 0 when its key is
        /// missing or cannot be converted.
        /// </summary>
        public double ISC_L1CA;
        public double ISC_L2C;
        public double ISC_L5I5;
        public double ISC_L5Q5;
        public double ISC_L1Cd;
        public double ISC_L1Cp;
        /// <summary>
        /// Unsigned 64-bit value, read with GetUInt64 inside try/catch and set to 0 on failure.
        /// </summary>
        public ulong wn_op;

        /// <summary>
        /// No field is set, so every numeric field starts at zero.
        /// </summary>
        public NavData()
        {

        }
        /// <summary>
        /// referenceTime through Fit_Interval are read with strict getters, and any missing key
        /// throws SerializationException out of this constructor.
        /// </summary>
        public NavData(SerializationInfo info, StreamingContext context)
        {
            this.referenceTime = (GPStime)info.GetValue("referenceTime", typeof(GPStime));
            this.lToc = info.GetDouble("lToc");
            this.lWeek = info.GetInt64("lWeek");
            this.ulPRN = info.GetUInt64("ulPRN");
            this.dAf0 = info.GetDouble("dAf0");
            this.dAf1 = info.GetDouble("dAf1");
            this.dAf2 = info.GetDouble("dAf2");
            this.iIODE = info.GetInt32("iIODE");
            this.dCrs = info.GetDouble("dCrs");
            this.dDlta_N = info.GetDouble("dDlta_N");
            this.dM0 = info.GetDouble("dM0");
            this.dCuc = info.GetDouble("dCuc");
            this.dE = info.GetDouble("dE");
            this.dCus = info.GetDouble("dCus");
            this.dSqr_A = info.GetDouble("dSqr_A");
            this.lToe = info.GetDouble("lToe");
            this.dCic = info.GetDouble("dCic");
            this.dOmega = info.GetDouble("dOmega");
            this.dCis = info.GetDouble("dCis");
            this.dI = info.GetDouble("dI");
            this.dCrc = info.GetDouble("dCrc");
            this.dW = info.GetDouble("dW");
            this.dOmegaDot = info.GetDouble("dOmegaDot");
            this.dIdot = info.GetDouble("dIdot");
            this.iL2 = info.GetInt32("iL2");
            this.ulRefWeek = info.GetUInt64("ulRefWeek");
            this.iL2p = info.GetInt32("iL2p");
            this.dSatPrec = info.GetDouble("dSatPrec");
            this.iSatHealth = info.GetInt32("iSatHealth");
            this.dTGD = info.GetDouble("dTGD");
            this.dIODC = info.GetDouble("dIODC");
            this.tom = info.GetDouble("tom");
            // Reading it as Int64 matches the Int64 written in GetObjectData.
            this.Fit_Interval = info.GetInt64("Fit_Interval");
           


            // From here on, each read sits in its own try/catch, so a missing or unconvertible
            // entry sets only that field to 0. Example: a stream with no "ISC_L5Q5" key leaves
            // ISC_L5Q5 at 0, while ISC_L1Cd is still read normally.
            try
            {
                this.NavType = info.GetInt32("NavType");
            }
            catch (Exception e)
            {
                this.NavType = 0;
            }
            try
            {
                this.SatType = info.GetInt32("SatType");
            }
            catch (Exception e)
            {
                this.SatType = 0;
            }
            try
            {
                this.Adot = info.GetDouble("Adot");
            }
            catch (Exception e)
            {
                this.Adot = 0;
            }
            try
            {
                this.deltnDot = info.GetDouble("deltnDot");
            }
            catch (Exception e)
            {
                this.deltnDot = 0;
            }
            try
            {
                this.T_op = info.GetDouble("T_op");
            }
            catch (Exception e)
            {
                this.T_op = 0;
            }
            // The URAI indices are tried one at a time, so a partial set restores the present keys
            // and zeroes the rest.
            try
            {
                this.URAI_NED0 = info.GetInt32("URAI_NED0");
            }
            catch (Exception e)
            {
                this.URAI_NED0 = 0;
            }
            try
            {
                this.URAI_NED1 = info.GetInt32("URAI_NED1");
            }
            catch (Exception e)
            {
                this.URAI_NED1 = 0;
            }
            try
            {
                this.URAI_NED2 = info.GetInt32("URAI_NED2");
            }
            catch (Exception e)
            {
                this.URAI_NED2 = 0;
            }
            try
            {
                this.URAI_ED = info.GetInt32("URAI_ED");
            }
            catch (Exception e)
            {
                this.URAI_ED = 0;
            }
            // Each ISC_ key is looked up on its own, and failures are handled per field.
            try
            {
                this.ISC_L1CA = info.GetDouble("ISC_L1CA");
            }
            catch (Exception e)
            {
                this.ISC_L1CA = 0;
            }
            try
            {
                this.ISC_L2C = info.GetDouble("ISC_L2C");
            }
            catch (Exception e)
            {
                this.ISC_L2C = 0;
            }
            try
            {
                this.ISC_L5I5 = info.GetDouble("ISC_L5I5");
            }
            catch (Exception e)
            {
                this.ISC_L5I5 = 0;
            }
            try
            {
                this.ISC_L5Q5 = info.GetDouble("ISC_L5Q5");
            }
            catch (Exception e)
            {
                this.ISC_L5Q5 = 0;
            }
            try
            {
                this.ISC_L1Cd = info.GetDouble("ISC_L1Cd");
            }
            catch (Exception e)
            {
                this.ISC_L1Cd = 0;
            }
            try
            {
                this.ISC_L1Cp = info.GetDouble("ISC_L1Cp");
            }
            catch (Exception e)
            {
                this.ISC_L1Cp = 0;
            }
            // wn_op is read with GetUInt64; it returns 0 when the stream lacks it.
            try
            {
                this.wn_op = info.GetUInt64("wn_op");
            }
            catch (Exception e)
            {
                this.wn_op = 0;
            }
        }//反序列化构造函数
        /// <summary>
        /// Writes the required core fields first, then every optional field, so streams produced
        /// here contain all keys the constructor looks for.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("referenceTime", this.referenceTime);
            info.AddValue("lToc", this.lToc);
            info.AddValue("lWeek", this.lWeek);
            info.AddValue("ulPRN", this.ulPRN);
            info.AddValue("dAf0", this.dAf0);
            info.AddValue("dAf1", this.dAf1);
            info.AddValue("dAf2", this.dAf2);
            info.AddValue("iIODE", this.iIODE);
            info.AddValue("dCrs", this.dCrs);
            info.AddValue("dDlta_N", this.dDlta_N);
            info.AddValue("dM0", this.dM0);
            info.AddValue("dCuc", this.dCuc);
            info.AddValue("dE", this.dE);
            info.AddValue("dCus", this.dCus);
            info.AddValue("dSqr_A", this.dSqr_A);
            info.AddValue("lToe", this.lToe);
            info.AddValue("dCic", this.dCic);
            info.AddValue("dOmega", this.dOmega);
            info.AddValue("dCis", this.dCis);
            info.AddValue("dI", this.dI);
            info.AddValue("dCrc", this.dCrc);
            info.AddValue("dW", this.dW);
            info.AddValue("dOmegaDot", this.dOmegaDot);
            info.AddValue("dIdot", this.dIdot);
            info.AddValue("iL2", this.iL2);
            info.AddValue("ulRefWeek", this.ulRefWeek);
            info.AddValue("iL2p", this.iL2p);
            info.AddValue("dSatPrec", this.dSatPrec);
            info.AddValue("iSatHealth", this.iSatHealth);
            info.AddValue("dTGD", this.dTGD);
            info.AddValue("dIODC", this.dIODC);
            info.AddValue("tom", this.tom);
            // Written as Int64, matching the GetInt64 used to read it.
            info.AddValue("Fit_Interval", this.Fit_Interval);
            
            // Each key from NavType on has a try/catch counterpart in the constructor, so dropping
            // one of these writes makes later loads give 0 for that field instead of failing.
            info.AddValue("NavType", this.NavType);
            info.AddValue("SatType", this.SatType);
            info.AddValue("Adot", this.Adot);
            info.AddValue("deltnDot", this.deltnDot);
            info.AddValue("T_op", this.T_op);
            info.AddValue("URAI_NED0", this.URAI_NED0);
            info.AddValue("URAI_NED1", this.URAI_NED1);
            info.AddValue("URAI_NED2", this.URAI_NED2);
            info.AddValue("URAI_ED", this.URAI_ED);
            info.AddValue("ISC_L1CA", this.ISC_L1CA);
            info.AddValue("ISC_L2C", this.ISC_L2C);
            info.AddValue("ISC_L5I5", this.ISC_L5I5);
            info.AddValue("ISC_L5Q5", this.ISC_L5Q5);
            info.AddValue("ISC_L1Cd", this.ISC_L1Cd);
            info.AddValue("ISC_L1Cp", this.ISC_L1Cp);
            // wn_op is written as ulong, which keeps it compatible with the GetUInt64 read.
            info.AddValue("wn_op", this.wn_op);
        }//序列化函数
    }
    #endregion 星历
}
