 /*
  * Holds one satellite's decoded observation: MSMOneObs carries satellite fields such as Prn,
  * rough range and channel, plus a Sigals list of ObsSignal entries with fine values, lock time,
  * half-cycle flag and SNR.
  */
 namespace GNSSBase.Decode
{
    using System;
    using System.Collections.Generic;

    public class ObsSignal
    {
        public Int32 type;//用到  appendix1.  表met a34.其中1 2 用到，自己定义
        public Int32 finePs;
        public Int32 finePhase;//用到
        public UInt32 Phaselocktime;//用到
        public Int32 halfcycleflag;//用到
        public UInt32 snr;
        public Int32 finephaserate;
        public Int32 sigmark;
    }

    public class MSMOneObs
    {
        public Int32 Prn;
        public UInt32 intMillsec;
        public UInt32 roughRange;//用到
        public Int32 roughphaseRangRate;
        public Int32 channel;
        public List<ObsSignal> Sigals = new List<ObsSignal>();
    }
}
