/*
 * Holds one record of raw measurement values in public mutable fields, with no validation,
 * conversion or methods, so callers fill and read each field directly.
 */
using System;

namespace GNSSBase.Decode
{
    public class GLogBaseData
    {
        /// <summary>
        /// The only unsigned 64-bit field; the rest are int or double.
        /// </summary>
        public UInt64 State;
        public int ConstellationType;
        public int Svid;
        public double FullBiasNanos;
        public double BiasNanos;
        public double TimeNanos;
        public double TimeOffsetNanos;
        public double ReceivedSvTimeNanos;
        public double PseudorangeRateMetersPerSecond;
        public double AccumulatedDeltaRangeMeters; 
        public double CarrierFrequencyHz;
        public double Cn0DbHz;
        public double LeapSecond;
    }
}
