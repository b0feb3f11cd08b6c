/*
 * Converts coordinates from BD-09 to GCJ-02 and from GCJ-02 to WGS84 with closed-form formulas.
 * gcj_To_Gps84 calls transform, which computes the forward WGS84-to-GCJ-02 shift at the given
 * point from transformLat, transformLon and the ellipsoid constants. It then subtracts that shift
 * once rather than iterating, so the result is approximate. Points outside the fixed
 * latitude/longitude box get no shift and return unchanged.
 */
using System;

namespace AgriTrajectory.Logic
{
    /// <summary>
    /// 坐标系换算(公开公式): 百度 BD-09 → 国测局 GCJ-02 → WGS84
    /// </summary>
    public class PositionUtil
    {
        private const double pi = Math.PI;
        private const double x_pi = Math.PI * 3000.0 / 180.0;
        // 克拉索夫斯基椭球: 长半轴, 第一偏心率平方
        private const double a = 6378245.0;
        private const double ee = 0.00669342162296594323;

        /// <summary>
        /// BD-09 → GCJ-02
        /// </summary>
        public static Gps bd09_To_Gcj02(double bd_lat, double bd_lon)
        {
            double x = bd_lon - 0.0065, y = bd_lat - 0.006;
            double z = Math.Sqrt(x * x + y * y) - 0.00002 * Math.Sin(y * x_pi);
            double theta = Math.Atan2(y, x) - 0.000003 * Math.Cos(x * x_pi);
            // Gps is built as (latitude, longitude): z·sinθ becomes latitude, z·cosθ longitude.
            return new Gps(z * Math.Sin(theta), z * Math.Cos(theta));
        }

        /// <summary>
        /// GCJ-02 → WGS84(近似逆算: 以 GCJ-02 坐标处的偏移反减)
        /// </summary>
        public static Gps gcj_To_Gps84(double lat, double lon)
        {
            Gps gps = transform(lat, lon);
            // lat·2 − shifted equals lat − (shifted − lat), removing the offset computed at the
            // GCJ-02 point itself.
            return new Gps(lat * 2 - gps.getWgLat(), lon * 2 - gps.getWgLon());
        }

        private static bool outOfChina(double lat, double lon)
        {
            return lon < 72.004 || lon > 137.8347 || lat < 0.8293 || lat > 55.8271;
        }

        /// <summary>
        /// WGS84 → GCJ-02 的偏移
        /// </summary>
        private static Gps transform(double lat, double lon)
        {
            // Outside the box transform returns its input, so the offset is zero.
            if (outOfChina(lat, lon))
                return new Gps(lat, lon);
            // Both polynomials take longitude and latitude relative to 105 and 35.
            double dLat = transformLat(lon - 105.0, lat - 35.0);
            double dLon = transformLon(lon - 105.0, lat - 35.0);
            double radLat = lat / 180.0 * pi;
            double magic = Math.Sin(radLat);
            magic = 1 - ee * magic * magic;
            double sqrtMagic = Math.Sqrt(magic);
            // Turns the polynomial values into degrees using the meridian radius
            // a(1−e²)/(1−e²sin²φ)^1.5 for latitude and a/√(1−e²sin²φ)·cosφ for longitude.
            dLat = (dLat * 180.0) / ((a * (1 - ee)) / (magic * sqrtMagic) * pi);
            dLon = (dLon * 180.0) / (a / sqrtMagic * Math.Cos(radLat) * pi);
            return new Gps(lat + dLat, lon + dLon);
        }

        private static double transformLat(double x, double y)
        {
            double ret = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(y * pi) + 40.0 * Math.Sin(y / 3.0 * pi)) * 2.0 / 3.0;
            ret += (160.0 * Math.Sin(y / 12.0 * pi) + 320 * Math.Sin(y * pi / 30.0)) * 2.0 / 3.0;
            return ret;
        }

        private static double transformLon(double x, double y)
        {
            double ret = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * pi) + 20.0 * Math.Sin(2.0 * x * pi)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(x * pi) + 40.0 * Math.Sin(x / 3.0 * pi)) * 2.0 / 3.0;
            ret += (150.0 * Math.Sin(x / 12.0 * pi) + 300.0 * Math.Sin(x / 30.0 * pi)) * 2.0 / 3.0;
            return ret;
        }
    }
}
