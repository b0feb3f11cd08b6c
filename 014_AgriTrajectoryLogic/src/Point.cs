/*
 * Two-coordinate point built either from numbers or by parsing WKT-style "POINT(x y)" text.
 */
using System;
using System.Globalization;

namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 平面/经纬度点: x 经度, y 纬度
    /// </summary>
    public class Point
    {
        public double x { get; set; }

        public double y { get; set; }

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// 由 WKT "POINT(x y)" 生成
        /// </summary>
        public Point(string wkt)
        {
            // Takes text after the first '(', strips trailing ')' and spaces, splits on spaces;
            // "POINT(116.3 39.9)" gives x 116.3, y 39.9, parsed with invariant culture so '.' is
            // always the decimal mark.
            var text = wkt.Trim();
            var xy = text.Substring(text.IndexOf('(') + 1).TrimEnd(')', ' ').Trim()
                         .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            x = double.Parse(xy[0], CultureInfo.InvariantCulture);
            y = double.Parse(xy[1], CultureInfo.InvariantCulture);
        }
    }
}
