/*
 * Collects one epoch's observations for all systems: a shared epoch time, one container each for
 * GPS, GLONASS, BeiDou, Galileo, SBAS and QZSS, and an optional backup BeiDou container. The
 * constructor and Clear give every system container a fresh instance and set the backup to null.
 * Serialization carries the epoch time and the six system containers.
 */
namespace GNSSBase.BaseCls
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class EpochObserv : ISerializable
    {
        public GPStime EpochTime; 
        public Observ Gps; 
        public GloOneObserv Glo;
        public CmpOneObserv Cmp;
        public GalileoOneObsev Gal;
        public SbasOneObserv Sbas;
        public QzsOneObserv Qzs;

        /// <summary>
        /// Null unless a caller sets it. GetObjectData never writes it and the serialization
        /// constructor never reads it, so it is null after deserialization.
        /// </summary>
        public CmpOneObserv BackupCmp;

        public EpochObserv()
        {
            EpochTime = new GPStime();
            Gps = new Observ();
            Glo = new GloOneObserv();
            Cmp = new CmpOneObserv();          //北斗
            Gal = new GalileoOneObsev();
            Sbas = new SbasOneObserv();
            Qzs = new QzsOneObserv();

            BackupCmp = null;
        }

        public void Clear()
        {
            // EpochTime is zeroed in place rather than replaced, so any other object holding the
            // same GPStime reference also sees week 0, second 0.
            this.EpochTime.Clear();
            Gps = new Observ();
            Glo = new GloOneObserv();
            Cmp = new CmpOneObserv();          //北斗
            Gal = new GalileoOneObsev();
            Sbas = new SbasOneObserv();
            Qzs = new QzsOneObserv();

            BackupCmp = null;
        }

        public EpochObserv(SerializationInfo info, StreamingContext ctxt)
        {
            this.EpochTime = (GPStime)info.GetValue("EpochTime", typeof(GPStime));
            this.Gps = (Observ)info.GetValue("Gps", typeof(Observ));
            this.Glo = (GloOneObserv)info.GetValue("Glo", typeof(GloOneObserv));
            this.Cmp = (CmpOneObserv)info.GetValue("Cmp", typeof(CmpOneObserv));
            this.Gal = (GalileoOneObsev)info.GetValue("Gal", typeof(GalileoOneObsev));
            this.Sbas = (SbasOneObserv)info.GetValue("Sbas", typeof(SbasOneObserv));
            this.Qzs = (QzsOneObserv)info.GetValue("Qzs", typeof(QzsOneObserv));
        }


        #region ISerializable 成员

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("EpochTime", this.EpochTime);
            info.AddValue("Gps", this.Gps);
            info.AddValue("Glo", this.Glo);
            info.AddValue("Cmp", this.Cmp);
            info.AddValue("Gal", this.Gal);
            info.AddValue("Sbas", this.Sbas);
            info.AddValue("Qzs", this.Qzs);
        }

        #endregion
    }

}
