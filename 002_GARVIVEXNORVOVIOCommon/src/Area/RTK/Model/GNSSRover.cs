/*
 * Models one rover point measured by GNSS RTK. It extends RTKPoint's name, role, station and
 * coordinates with source, time, antenna setup, offset compensations, error and DOP figures,
 * differential ages, solution type and survey details. Each property carries a DisplayAttribute
 * whose Name is the label, GroupName the section and Order the sort key for any reflection-based
 * reader. The class only holds data: both constructors set properties, and nothing is validated or
 * computed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Model
{
    /// <summary>
    /// Inherits Name, Code, Role, StationName, LocalX/Y/H and WGS84B/L/H from RTKPoint, and the
    /// full constructor fills these inherited members directly.
    /// </summary>
    public class GNSSRover : RTKPoint
    {
        /// <summary>
        /// 数据流来源
        /// </summary>
        [Display(Name = "Source", GroupName = "Basic Info.", Order = 0)]
        public RTKPtSource Source { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        [Display(Name = "Time", GroupName = "Time Info.", Order = 1)]
        public DateTime Time { get; set; }

        /// <summary>
        /// Grouped under Antenna Info. with the two properties that follow, so a grouped view shows
        /// antenna type, measuring method and height together.
        /// </summary>
        [Display(Name = "Antenna Type", GroupName = "Antenna Info.", Order = 2)]
        /// <summary>
        /// antenna type
        /// </summary>
        public AnteType AntennaType { get; set; }

        /// <summary>
        /// antenna survey method
        /// </summary>
        [Display(Name = "Mesasure Method", GroupName = "Antenna Info.", Order = 3)]
        public AnteSurveyMethod AntennaSurveyMethod { get; set; }

        /// <summary>
        /// antenna hight
        /// </summary>
        [Display(Name = "Antenna Height", GroupName = "Antenna Info.", Order = 4)]
        public double AntennaHeight { get; set; }

        /// <summary>
        /// east compensation 
        /// </summary>
        [Display(Name = "East Compensation", GroupName = "Compensation Info.", Order = 5)]
        public double EastCompensation { get; set; }

        /// <summary>
        /// north compensation
        /// </summary>
        [Display(Name = "North Compensation", GroupName = "Compensation Info.", Order = 6)]
        public double NorthCompensation { get; set; }

        /// <summary>
        /// elevation compensation
        /// </summary>
        [Display(Name = "Elevation Compensation", GroupName = "Compensation Info.", Order = 7)]
        public double ElevationCompensation { get; set; }

        /// <summary>
        /// rms
        /// </summary>
        [Display(Name = "RMS", GroupName = "Measurement Info.", Order = 8)]
        public double RMS { get; set; }

        /// <summary>
        /// x error
        /// </summary>
        [Display(Name = "x Error", GroupName = "Measurement Info.", Order = 9)]
        public double xError { get; set; }

        /// <summary>
        /// y error
        /// </summary>
        [Display(Name = "y Error", GroupName = "Measurement Info.", Order = 10)]
        public double yError { get; set; }

        /// <summary>
        /// horizontal error
        /// </summary>
        [Display(Name = "Horizontal Error", GroupName = "Measurement Info.", Order = 11)]
        public double HorizontalError { get; set; }

        /// <summary>
        /// vertical error
        /// </summary>
        [Display(Name = "Vertical Error", GroupName = "Measurement Info.", Order = 12)]
        public double VerticalError { get; set; }

        /// <summary>
        /// PDOP
        /// </summary>
        [Display(Name = "PDOP", GroupName = "Dops Info.", Order = 13)]
        public double PDop { get; set; }

        /// <summary>
        /// HDOP
        /// </summary>
        [Display(Name = "HDOP", GroupName = "Dops Info.", Order = 14)]
        public double HDop { get; set; }

        /// <summary>
        /// VDOP
        /// </summary>
        [Display(Name = "VDOP", GroupName = "Dops Info.", Order = 15)]
        public double VDop { get; set; }

        /// <summary>
        /// 卫星截止高度角(度)
        /// </summary>
        [Display(Name = "Elevation Mask", GroupName = "Measurement Info.", Order = 16)]
        public double ElevationMask { get; set; }

        /// <summary>
        /// 星历最长龄期（最早的）
        /// </summary>
        [Display(Name = "Worst Diff Age", GroupName = "Measurement Info.", Order = 17)]
        public double WorstDiffAge { get; set; }

        /// <summary>
        /// 星历最短龄期（最晚的）
        /// </summary>
        [Display(Name = "Best Diff Age", GroupName = "Measurement Info.", Order = 18)]
        public double BestDiffAge { get; set; }

        /// <summary>
        /// 解的类型
        /// </summary>
        [Display(Name = "Solve Type", GroupName = "Measurement Info.", Order = 19)]
        public SolveType SolveType { get; set; }

        /// <summary>
        /// 采集了多少个历元
        /// </summary>
        [Display(Name = "Epoch", GroupName = "Measurement Info.", Order = 20)]
        public int Epoch { get; set; }

        /// <summary>
        /// 点的采集方法
        /// </summary>
        [Display(Name = "Measure Method", GroupName = "Measurement Info.", Order = 21)]
        public SurveyMethod MeasureMethod { get; set; }

        /// <summary>
        /// 是否为自动采点
        /// </summary>
        [Display(Name = "Is Auto Survey", GroupName = "Measurement Info.", Order = 22)]
        public bool IsAutoSurvey { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        [Display(Name = "From", GroupName = "Source", Order = 23)]
        public string From { get; set; }
        /// <summary>
        /// Leaves every property at its default: null strings, zero numbers, the zero enum value
        /// and DateTime.MinValue. It is for callers that fill properties one at a time.
        /// </summary>
        public GNSSRover()
        { }

        /// <summary>
        /// Copies each argument into its matching property with no checks, so nulls, NaN or
        /// negative heights pass through unchanged. Parameter names are abbreviated, and the
        /// mapping is spelled out at the assignments below.
        /// </summary>
        public GNSSRover(string name, string code,
                        RTKPtRole role, string station,
                        double x, double y, double h,
                        string B, string L, double H,
                        DateTime time, AnteType antType, AnteSurveyMethod antMethod, double antHeight,
                        double eastCompensation, double northCompensation, double hCompensation,
                        int constellationCount, int satUseNum, int satTotalNum, double rms,
                        double xError, double yError, double hError, double vError, double pDop,
                        double hDop, double vDop, double elevMask, double worstDiff, double bestDiff,
                        SolveType solveType, int epoch, SurveyMethod measureMethod, bool isAutoSurvey, string from)
        {
            // Name, Code and Role are inherited from RTKPoint and are set the same way as the
            // rover's own properties.
            this.Name = name;

            this.Code = code;

            this.Role = role;

            // The x, y and h arguments become the local plane coordinates LocalX, LocalY and
            // LocalH.
            this.LocalX = x;
            this.LocalY = y;
            this.LocalH = h;

            // Latitude B and longitude L are stored as strings exactly as given, with no parsing
            // or formatting, while the WGS84 height H stays numeric.
            this.WGS84B = B;
            this.WGS84L = L;
            this.WGS84H = H;

            this.Time = time;

            this.AntennaType = antType;

            this.AntennaSurveyMethod = antMethod;

            this.AntennaHeight = antHeight;

            this.EastCompensation = eastCompensation;

            this.NorthCompensation = northCompensation;

            // hCompensation fills ElevationCompensation, so h here means height, whereas hError
            // below fills HorizontalError. Keep the two prefixes apart when editing.
            this.ElevationCompensation = hCompensation;

            this.RMS = rms;

            this.xError = xError;

            this.yError = yError;

            // hError and vError map to HorizontalError and VerticalError. These are separate from
            // the xError and yError components set just above.
            this.HorizontalError = hError;

            this.VerticalError = vError;

            this.PDop = pDop;

            this.HDop = hDop;

            this.VDop = vDop;

            this.ElevationMask = elevMask;

            // worstDiff and bestDiff go to WorstDiffAge and BestDiffAge in that order. Both are
            // plain doubles, so swapping the arguments would silently swap the two ages.
            this.WorstDiffAge = worstDiff;

            this.BestDiffAge = bestDiff;

            this.SolveType = solveType;

            // Epoch is an int count copied as given, with no lower bound enforced.
            this.Epoch = epoch;

            this.MeasureMethod = measureMethod;

            this.IsAutoSurvey = isAutoSurvey;

            // The station argument, not name, becomes StationName, so a rover records the base
            // station shown under Base Station. GnssBase instead copies its own name here.
            this.StationName = station;

            // From is set last and, like the other strings, may be null.
            this.From = from;
        }
    }
}
