/*
 * Builds numbered names from a text prefix plus a stepped numeric suffix, and holds an interval of
 * comparable values.
 */
using System;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 根据规则生成自动编号
    /// </summary>
    public struct Naming
    {
        public string Prefix;
        public int Suffix;
        /// <summary>
        /// 自增值
        /// </summary>
        public int Step;
        /// <summary>
        /// 返回前缀和后缀构成的编号
        /// </summary>
        public string Name
        {
            get { return Prefix + Suffix; }
        }

        /// <summary>
        /// 返回下一个编号
        /// </summary>
        public Naming Next()
        {
            // Returns a new value and leaves this one unchanged, so callers must keep the result;
            // with Prefix "P", Suffix 3 and Step 2, Next().Name is "P5".
            return new Naming {Prefix = Prefix, Suffix = Suffix + Step, Step = Step};
        }
    }
    /// <summary>
    /// 一个可比较值的区间
    /// </summary>
    public struct Range
    {
        /// <summary>
        /// A range is valid only when both ends are set and Max sorts strictly after Min, so equal
        /// ends count as invalid.
        /// </summary>
        public System.IComparable Min;
        public System.IComparable Max;
        /// <summary>
        /// 是否为一个有效区间
        /// </summary>
        public bool IsValid
        { get { return (Max != null && Min != null && Max.CompareTo(Min) > 0); } }
    }
}
