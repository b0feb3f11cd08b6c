/*
 * Carries the quality-check limits and switches as public fields with starting defaults, and can
 * make an independent copy of itself. The fields cover an elevation mask, RMS limits, a
 * completeness threshold and a slip threshold. They also hold a minimum value and a satellite
 * count for each system and band, per-band enable flags, a data interval, a system selection
 * array, an approximate position and a frequency count. Clone is the way to pass settings on
 * without sharing the changeable parts.
 */
using System;
using GNSSBase.Position;

namespace BriveLio
{
    /// <summary>
    /// Marked for serialization, so all fields, including usedSys and AppPos, are part of its
    /// serialized form.
    /// </summary>
    [Serializable]
    public class QcSettingParm
    {
        public double degElevationMask = 10.0;

        public double maxMp1Rms = 0.5;

        public double maxMp2Rms = 0.6;

        public double maxMp5Rms = 0.5;

        public double dataComThreshold = 0.95;

        public int slipThreshold = 400;

        public double snrGPSL1Min = 48.0;

        public double snrGPSL2Min = 36.0;

        public double snrGPSL5Min = 45.0;

        public double snrGLOL1Min = 48.0;

        public double snrGLOL2Min = 36.0;

        public double snrGLOL3Min = 45.0;

        public double snrBDSL1Min = 48.0;

        public double snrBDSL2Min = 36.0;

        public double snrBDSL3Min = 45.0;

        public int numSatGPSSNR1 = 2;

        public int numSatGPSSNR2 = 2;

        public int numSatGPSSNR5 = 2;

        public int numSatGLOSNR1 = 2;

        public int numSatGLOSNR2 = 2;

        public int numSatGLOSNR3 = 2;

        public int numSatBDSSNR1 = 2;

        public int numSatBDSSNR2 = 2;

        public int numSatBDSSNR3 = 2;

        /// <summary>
        /// Starts empty. Clone copies the reference, and a string cannot be changed in place.
        /// </summary>
        public string disableSats = "";

        public bool gpsL1 = true;
        public bool gpsL2 = true;
        public bool gpsL5 = true;
        
        public bool gloG1 = true;
        public bool gloG2 = true;
        public bool gloG3 = true;

        public bool bdsB1 = true;
        public bool bdsB2 = true;
        public bool bdsB3 = true;

        public float dataInterval = 1.0f;

        /// <summary>
        /// Four entries, with the first three set to 1. Clone copies the array, so changing an
        /// entry on a copy leaves the original as it is.
        /// </summary>
        public int[] usedSys = new int[] { 1, 1, 1, 0 };

        public SpatialPosition AppPos = new SpatialPosition();

        public int freNum = 2;

        /// <summary>
        /// Returns a new instance with each field set from this one. usedSys is copied with
        /// Array.Clone, so it is not shared. AppPos is taken through its own Clone instead of being
        /// assigned directly. Any field added to the class must also be added here, or the copy
        /// falls back to that field's default.
        /// </summary>
        public QcSettingParm Clone()
        {
            QcSettingParm newQCSetting = new QcSettingParm()
            {
                degElevationMask = this.degElevationMask,
                maxMp1Rms = this.maxMp1Rms,
                maxMp2Rms = this.maxMp2Rms,
                maxMp5Rms = this.maxMp5Rms,
                dataComThreshold = this.dataComThreshold,
                slipThreshold = this.slipThreshold,
                snrGPSL1Min = this.snrGPSL1Min,
                snrGPSL2Min = this.snrGPSL2Min,
                snrGPSL5Min = this.snrGPSL5Min,
                snrGLOL1Min = this.snrGLOL1Min,
                snrGLOL2Min = this.snrGLOL2Min,
                snrGLOL3Min = this.snrGLOL3Min,
                snrBDSL1Min = this.snrBDSL1Min,
                snrBDSL2Min = this.snrBDSL2Min,
                snrBDSL3Min = this.snrBDSL3Min,

                numSatGPSSNR1 = this.numSatGPSSNR1,
                numSatGPSSNR2 = this.numSatGPSSNR2,
                numSatGPSSNR5 = this.numSatGPSSNR5,

                numSatGLOSNR1 = this.numSatGLOSNR1,
                numSatGLOSNR2 = this.numSatGLOSNR2,
                numSatGLOSNR3 = this.numSatGLOSNR3,

                numSatBDSSNR1 = this.numSatBDSSNR1,
                numSatBDSSNR2 = this.numSatBDSSNR2,
                numSatBDSSNR3 = this.numSatBDSSNR3,

                disableSats = this.disableSats,
                
                gpsL1 = this.gpsL1,
                gpsL2 = this.gpsL2,
                gpsL5 = this.gpsL5,
                gloG1 = this.gloG1,
                gloG2 = this.gloG2,
                gloG3 = this.gloG3,
                bdsB1 = this.bdsB1,
                bdsB2 = this.bdsB2,
                bdsB3 = this.bdsB3,
                dataInterval = this.dataInterval,
                usedSys = (int[])usedSys.Clone(),

                AppPos = this.AppPos.Clone(),
                freNum = this.freNum
            };
            return newQCSetting;
        }
    }
}
