/*
 * Models a base station point for GNSS RTK work, adding time, antenna setup, a translation offset
 * and a source string to RTKPoint. The full constructor fixes the role as a base and starts with
 * no translation. Translation values and StartOnKnown must therefore be set afterwards through
 * their properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.RTK.Model
{

    public class GnssBase : RTKPoint
    {
        /// <summary>
        ///  The time that collect the base's point 
        /// </summary>
        [Display(Name = "Time", GroupName = "Time Info.", Order = 10)]
        public DateTime Time { get; set; }

        /// <summary>
        /// 天线类型
        /// </summary>
        [Display(Name = "Antenna Type", GroupName = "Antenna Parameters", Order = 11)]
        public AnteType AntennaType { get; set; }

        /// <summary>
        /// 测量方法
        /// </summary>
        [Display(Name = "Mesasure Method", GroupName = "Antenna Parameters", Order = 12)]
        public AnteSurveyMethod AntennaSurveyMethod { get; set; }

        /// <summary>
        /// 基站天线高
        /// </summary>
        [Display(Name = "Antenna Height", GroupName = "Antenna Parameters", Order = 13)]
        public double AntennaHeight { get; set; }

        /// <summary>
        /// 基站平移X
        /// </summary>
        [Display(Name = "x Translation", GroupName = "Translation", Order = 14)]
        public double xTranslation { get; set; }


        /// <summary>
        /// 基站平移Y
        /// </summary>
        [Display(Name = "y Translation", GroupName = "Translation", Order = 15)]
        public double yTranslation { get; set; }


        /// <summary>
        /// 基站平移H
        /// </summary>
        [Display(Name = "h Translation", GroupName = "Translation", Order = 16)]
        public double hTranslation { get; set; }

        /// <summary>
        /// StartOnKnown is shown in the Translation group beside the three offsets it relates to.
        /// </summary>
        [Display(Name = "Start on Known", GroupName = "Translation", Order = 17)]
        /// <summary>
        /// 基站是否从已知坐标点平移
        /// </summary>
        public bool StartOnKnown { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        [Display(Name = "From", GroupName = "Source", Order = 18)]
        public string From { get; set; }

        /// <summary>
        /// Does not set Role, StationName or the translation fields; only the full constructor
        /// assigns PS_BASE and the zero translation.
        /// </summary>
        public GnssBase()
        { }

        public GnssBase(string name, string code,
                        double x, double y, double h,
                        string B, string L, double H,
                        DateTime time,
                        AnteType type, AnteSurveyMethod method, double height,
                        string from)
        {
            this.Name = name;
            this.Code = code;

            // The role is fixed here, so callers cannot pass a different one, unlike the GNSSRover
            // constructor, which takes role as an argument.
            this.Role = RTKPtRole.PS_BASE;

            this.LocalX = x;
            this.LocalY = y;
            this.LocalH = h;

            this.WGS84B = B;
            this.WGS84L = L;
            this.WGS84H = H;

            this.Time = time;
            this.AntennaType = type;
            this.AntennaSurveyMethod = method;
            this.AntennaHeight = height;

            // StationName reuses the point's own name, making the base its own station.
            this.StationName = name;

            // Translation starts at zero on all three axes and StartOnKnown at false, whatever
            // arguments were passed.
            this.xTranslation = 0;

            this.yTranslation = 0;

            this.hTranslation = 0;

            this.StartOnKnown = false;

            this.From = from;
        }
    }
}
