/*
 * Holds one closure-loop check result: its name, loop type, quality status, baseline count,
 * observation time, total length, the X, Y, Z and side-length closure errors and the relative
 * error. DisplayAttribute names and orders are attached for any consumer that reads them. The
 * class has no change notification, so changing a property after construction does not refresh a
 * bound view by itself. Baselines is set only by the longest constructor and stays null otherwise.
 * BaselineNames and StationNames are never created here, so callers must assign the lists before
 * adding to them.
 */
using GARVIVEX.NORVOVIO.Common.Area.GNSS.Enum;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GARVIVEX.NORVOVIO.Common.Area.GNSS.Model
{
    /// <summary>
    /// GNSS闭合环
    /// </summary>
    public class GNSSClosedLoop
    {
        /// <summary>
        /// 闭合环名称
        /// </summary>
        [Display(Name = "Name", Order = 0)]
        public string Name { get; set; }
        /// <summary>
        /// 闭合环类型
        /// </summary>
        [Display(Name = "Type", Order = 1)]
        public ClosedLoopType Type { get; set; }
        /// <summary>
        /// 闭合环质量
        /// </summary>
        [Display(Name = "Quality", Order = 2)]
        public CheckStatus Quality { get; set; }
        /// <summary>
        /// 基线个数
        /// </summary>
        [Display(Name = "Baseline Count", Order = 3)]
        public int Count { get; set; }
        /// <summary>
        /// 观测时间
        /// </summary>
        [Display(Name = "Observation Time", Order = 4)]
        public DateTime ObservationTime { get; set; }
        /// <summary>
        /// 总边长(km)
        /// </summary>
        [Display(Name = "Total Length", Order = 5)]
        public double Length { get; set; }
        /// <summary>
        /// X闭合差(m)
        /// </summary>
        [Display(Name = "X Closure", Order = 6)]
        public double XClosure { get; set; }
        /// <summary>
        /// Y闭合差(m)
        /// </summary>
        [Display(Name = "Y Closure", Order = 7)]
        public double YClosure { get; set; }
        /// <summary>
        /// Z闭合差(m)
        /// </summary>
        [Display(Name = "Z Closure", Order = 8)]
        public double ZClosure { get; set; }
        /// <summary>
        /// 边长闭合差(m)
        /// </summary>
        [Display(Name = "Side Closure Error", Order = 9)]
        public double SideLengthClosure { get; set; }
        /// <summary>
        /// 相对误差
        /// </summary>
        [Display(Name = "Relative Error", Order = 10)]
        public double RelativeError { get; set; }
        /// <summary>
        /// 基线计算质量
        /// </summary>
        public IEnumerable<BaselineInClosedLoop> Baselines { get; private set; }
        /// <summary>
        /// 此闭合环包含的基线名称集合,用于判断同步环是否含有重复的基线
        /// </summary>
        public List<string> BaselineNames { get; set; }
        /// <summary>
        /// 此闭合环包含的测站名称集合
        /// </summary>
        public List<string> StationNames { get; set; }

        /// <summary>
        /// Leaves every property at its default: null strings and collections, zero numbers,
        /// DateTime.MinValue and the zero value of each enum.
        /// </summary>
        public GNSSClosedLoop() { }

        /// <summary>
        /// Sets only the name; both fuller constructors chain here, so the name is always assigned
        /// before the other values.
        /// </summary>
        public GNSSClosedLoop(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Fills every scalar result but leaves Baselines null. Values are stored exactly as
        /// passed, with no unit conversion, so a length of 2.5 stays 2.5 in the km unit named on
        /// Length.
        /// </summary>
        public GNSSClosedLoop(string name, ClosedLoopType type
            , CheckStatus status, int count, DateTime time
            , double length, double xClosure, double yClosure
            , double zClosure, double sideClosure, double error) : this(name)
        {
            this.Type = type;
            this.Quality = status;
            this.Count = count;
            this.ObservationTime = time;
            this.Length = length;

            this.XClosure = xClosure;
            this.YClosure = yClosure;
            this.ZClosure = zClosure;
            this.SideLengthClosure = sideClosure;

            this.RelativeError = error;
        }

        /// <summary>
        /// Makes the same assignments as the overload above and also keeps the per-baseline quality
        /// sequence.
        /// </summary>
        public GNSSClosedLoop(string name, ClosedLoopType type
            , CheckStatus status, int count, DateTime time
            , double length, double xClosure, double yClosure
            , double zClosure, double sideClosure, double error
            , IEnumerable<BaselineInClosedLoop> baselines) : this(name)
        {
            this.Type = type;
            this.Quality = status;
            this.Count = count;
            this.ObservationTime = time;
            this.Length = length;
            this.XClosure = xClosure;
            this.YClosure = yClosure;
            this.ZClosure = zClosure;
            this.SideLengthClosure = sideClosure;
            this.RelativeError = error;

            // Stores the caller's reference as given. A deferred LINQ query is therefore re-run on
            // every enumeration, and later changes to a caller's list show through here.
            this.Baselines = baselines;
        }
    }
}
