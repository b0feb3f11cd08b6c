/*
 * Holds one row describing a closed loop of GNSS baselines: its name, quality check status,
 * solution type, count, observation time, total length and X, Y and Z closure values. Each
 * property carries a Display attribute with a label and an Order from 0 to 8, so any consumer that
 * reads DataAnnotations metadata can lay out columns in that sequence.
 */
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using System;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    public class BaselineInClosedLoop
    {
        [System.ComponentModel.DataAnnotations.Display(Name = "Name", Order = 0)]
        public string Name { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Quality", Order = 1)]
        public CheckStatus Quality { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Solution Type", Order = 2)]
        public SolutionType SolveType { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Baseline Count", Order = 3)]
        public string Count { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Observation Time", Order = 4)]
        public DateTime ObservationTime { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Total Length", Order = 5)]
        public Double Length { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "X Closure", Order = 6)]
        public Double XClosure { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Y Closure", Order = 7)]
        public Double YClosure { get; set; }

        [System.ComponentModel.DataAnnotations.Display(Name = "Z Closure", Order = 8)]
        public Double ZClosure { get; set; }
        /// <summary>
        /// The parameterless constructor leaves every property at its default, so callers or
        /// binders can set the properties one by one.
        /// </summary>
        public BaselineInClosedLoop()
        {

        }
        /// <summary>
        /// Sets every property except Quality, which keeps the default CheckStatus value; the
        /// baselineName argument is stored in Count, not in Name.
        /// </summary>
        public BaselineInClosedLoop(string name, string baselineName, SolutionType type, DateTime time, Double length
            , Double xClosure, Double yClosure, Double zClosure)
        {
            this.Name = name;
            this.Count = baselineName;
            this.ObservationTime = time;
            this.SolveType = type;
            this.Length = length;
            this.XClosure = xClosure;
            this.YClosure = yClosure;
            this.ZClosure = zClosure;
        }
    }
}
