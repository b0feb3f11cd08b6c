using System;
using System.ComponentModel.DataAnnotations;
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using GARVIVEX.NORVOVIO.Common.Area.RTK.Enum;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public interface RTKPtGridViewNode
    {
        /// <summary>
        /// Display Name
        /// </summary>
        [Display(Name = "Name")]
        string Name { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        [Display(Name = "Code")]
        string Code { get; set; }

        /// <summary>
        /// Point Role
        /// </summary>
        [Display(Name = "Role")]
        RTKPtRole Role { get; set; }

        [Display(Name = "Base Station")]
        string StationName { get; set; }     //Base Station

        // CGCS2000 X/EA
        [Display(Name = "Local X")]
        double LocalX { get; set; }

        // CGCS2000 Y/NO
        [Display(Name = "Local Y")]
        double LocalY { get; set; }

        // CGCS2000 H
        [Display(Name = "Local H")]
        double LocalH { get; set; }

        // WGS84 B
        [Display(Name = "WGS84 B")]
        string WGS84B { get; set; }

        // WGS84 L
        [Display(Name = "WGS84 L")]
        string WGS84L { get; set; }

        // WGS84 H
        [Display(Name = "WGS84 H")]
        double WGS84H { get; set; }

        //天线类型
        [Display(Name = "Antenna Type")]
        AnteType AntennaType { get; set; }

        /// <summary>
        /// /// 天线量测方式
        /// </summary>
        [Display(Name = "Measure Method")]
        AnteSurveyMethod MeasureMethod { get; set; }

        /// <summary>
        /// 天线高度
        /// </summary>
        [Display(Name = "Antenna Height")]
        double AntennaHeight { get; set; }
    }
}
