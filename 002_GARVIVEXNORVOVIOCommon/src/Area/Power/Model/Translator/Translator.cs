/*
 * Holds the state a conversion works from (a point count, a target folder and the current tower
 * project) and gives subclasses lookups of a point's neighbouring sections in
 * Item.ElectricPointList, matched by Pid.
 */
using System;
using System.Linq;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Translator
{
    /// <summary>
    /// 用于从手簿端转换到内业端的数据编码工具
    /// </summary>
    public class Translator
    {
        /// <summary>
        /// 这是因为切断线放样时需要用到，因为不会经过立杆点和土方点，PointNum 恒为0
        /// </summary>
        public int PointNum { get; set; }

        /// <summary>
        /// 目标文件夹路径
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// 当前需要转换的该杆塔工程的数据
        /// </summary>
        public PowerItem Item { get; set; }

        /// <summary>
        /// Scans the list in order and returns the first point whose Pid equals the given point's
        /// BackwardSectionID.
        /// </summary>
        protected ElectricPoint FindBackwardSection(ElectricPoint point)
        {
            foreach (var item in this.Item.ElectricPointList)
            {
                if (item.Pid.Equals(point.BackwardSectionID))
                {
                    return item;
                }
            }
            // If no Pid matches, the last point in the list is returned instead, or null when the
            // list is empty.
            return this.Item.ElectricPointList.LastOrDefault();
        }

        /// <summary>
        /// Same search as FindBackwardSection, but matched on ForwardSectionID and with the same
        /// last-point fallback.
        /// </summary>
        protected ElectricPoint FindForwardSection(ElectricPoint point)
        {
            foreach (var item in this.Item.ElectricPointList)
            {
                if (item.Pid.Equals(point.ForwardSectionID))
                {
                    return item;
                }
            }
            return this.Item.ElectricPointList.LastOrDefault();
        }

    }
}
