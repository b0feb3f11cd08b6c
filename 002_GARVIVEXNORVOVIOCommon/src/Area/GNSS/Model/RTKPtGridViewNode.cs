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
        string Name { get; }

        /// <summary>
        /// Code
        /// </summary>
        [Display(Name = "Code")]
        string Code { get; }

        /// <summary>
        /// Point Role
        /// </summary>
        [Display(Name = "Role")]
        RTKPtRole Role { get; }

        [Display(Name = "Base Station")]
        string StationName { get; }     //Base Station

        // CGCS2000 X/EA
        [Display(Name = "Local X")]
        double LocalX { get; }

        // CGCS2000 Y/NO
        [Display(Name = "Local Y")]
        double LocalY { get; }

        // CGCS2000 H
        [Display(Name = "Local H")]
        double LocalH { get; }

        // WGS84 B
        [Display(Name = "WGS84 B")]
        string WGS84B { get; }

        // WGS84 L
        [Display(Name = "WGS84 L")]
        string WGS84L { get; }

        // WGS84 H
        [Display(Name = "WGS84 H")]
        double WGS84H { get; }

        //天线类型
        [Display(Name = "Antenna Type")]
        AnteType AntennaType { get; }

        /// <summary>
        /// /// 天线量测方式
        /// </summary>
        [Display(Name = "Measure Method")]
        AnteSurveyMethod MeasureMethod { get; }

        /// <summary>
        /// 天线高度
        /// </summary>
        [Display(Name = "Antenna Height")]
        double AntennaHeight { get; }
    }
}
