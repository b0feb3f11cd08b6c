/*
 * Carries one station's quality check results as plain settable properties with no logic or
 * validation: run state and error text, timing, usage and slip ratios, per-signal mean RMS and SNR
 * splits, the elevation mask, the interval, and three satellite system flags.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS
{
    public class OneStationQcResult
    {
        public  string IsRun{ get; set; }
      
        public  string ErrorMsg{ get; set; }
       
        public  DateTime BeginTime{ get; set; }
       
        public  DateTime CurrentTime {get; set; }

        /// <summary>
        /// Stored on its own; nothing here derives it from BeginTime and CurrentTime.
        /// </summary>
        public  TimeSpan timeSpan { get; set; }
     
        public  double dataUseRatio {get; set; }
    
        public  double meanRmsMp1 {get; set; }
       
        public  double meanRmsMp2 {get; set; }
      
        public  double meanRmsMp5 {get; set; }
      
        public  double oSlipsRatio {get; set; }
    
        public  double SNR1Less30 {get; set; }
     
        public  double SNR1More30 {get; set; }
      
        public  double SNR2Less30 {get; set; }
      
        public  double SNR2More30 {get; set; }

        public  double SNR5Less30 {get; set; }
      
        public  double SNR5More30 {get; set; }

        public  double degElevationMask {get; set; }
       
        public  double dataInterval {get; set; }
       
        public  bool UseBDS {get; set; }
      
        public  bool UseGLONASS {get; set; }
        
        public  bool UseGPS {get; set; }
    }
}
