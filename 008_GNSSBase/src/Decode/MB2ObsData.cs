/*
 * Plain data holders for observations. A satellite record keeps its PRN, coarse range terms, a
 * list of signal records and an extended satellite block, and each signal record keeps its own
 * extended signal block. Every list and nested block is created with its owner, so none starts
 * null.
 */
using System.Collections.Generic;

namespace GNSSBase.Decode
{
    public class MB2OneObs
    {
        public int Prn;

        public uint intMillsec;
        public uint roughRange;

        /// <summary>
        /// One entry per signal of this satellite; starts empty.
        /// </summary>
        public List<MB2ObsSignal> Sigals = new List<MB2ObsSignal>();

        public ExtendSatData SuppleSatData = new ExtendSatData();
    }
    public class MB2ObsSignal
    {
       
        public int type;

        public int finePseudoRange;
        public uint PhaseLossIndicator;
        public int IntegCycleCarrier;
        public uint FractionalCycle;
        public uint SNR;
        /// <summary>
        /// Created with each signal, so a reader never finds it null.
        /// </summary>
        public ExtendSingnalData SuppleSignalData = new ExtendSingnalData();
    }

    public class ExtendSatData
    { 
        public uint Azimuth;
        public uint Elevation;
        public int RoughDoppler;

        public uint FullRangeAva;

        public uint SatStatus;
    }
    public class ExtendSingnalData
    {
        public uint ChannalNumber;

        public double fineDoppler;

        public double SmoothingResu;

        public uint SmoothingCount;

        public uint FracCarrBias;

        public uint CarrQuality;

        public uint PseduRangQuality;

        public uint DopplerQuality;

        public uint CyclePossible;

        public uint LossofContinuity;

    }
}
