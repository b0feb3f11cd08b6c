/*
 * Holds an ECEF coordinate in metres, with Euclidean distance, copying, conversion to geodetic
 * coordinates through PositionTransform.Spatial2Geo, and custom serialization storing x, y and z
 * under those names.
 */
using System;
using System.Runtime.Serialization;

namespace GNSSBase.Position
{
    /// <summary>
    /// 空间直角坐标 (ECEF)
    /// </summary>
    [Serializable()]
    public class SpatialPosition : ISerializable
    {
        //单位 m
        public double x;
        public double y;
        public double z;

        public SpatialPosition(double X, double Y, double Z)
        {
            x = X;
            y = Y;
            z = Z;
        }

        public SpatialPosition()
        {
            x = 0;
            y = 0;
            z = 0;
        }

        /// <summary>
        /// Returns a separate object, so later edits to either copy do not affect the other.
        /// </summary>
        public SpatialPosition Clone()
        {
            return new SpatialPosition(x, y, z);
        }

        /// <summary>
        /// Example: (0,0,0) to (3,4,0) gives 5.
        /// </summary>
        public static double Distance(SpatialPosition pos1, SpatialPosition pos2)
        {
            return Math.Sqrt((pos1.x - pos2.x) * (pos1.x - pos2.x) + (pos1.y - pos2.y) * (pos1.y - pos2.y) + (pos1.z - pos2.z) * (pos1.z - pos2.z));
        }

        /// <summary>
        /// 转换为大地坐标
        /// </summary>
        public GeoPosition ConvertToGeoPosition()
        {
            return (PositionTransform.Spatial2Geo(this));
        }

        #region 序列化
        /// <summary>
        /// Deserialization constructor; its key names must match those written in GetObjectData.
        /// </summary>
        public SpatialPosition(SerializationInfo info, StreamingContext context)
        {
            this.x = info.GetDouble("x");
            this.y = info.GetDouble("y");
            this.z = info.GetDouble("z");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("x", this.x);
            info.AddValue("y", this.y);
            info.AddValue("z", this.z);
        }
        #endregion
    }
}
