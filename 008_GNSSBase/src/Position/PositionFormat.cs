/*
 * Holds geodetic positions (latitude b and longitude l in radians, height h in metres) and local
 * north/east/up offsets in metres. It converts these to and from Earth-centred Cartesian
 * SpatialPosition values using WGS 84 ellipsoid constants. Each local-frame transform takes its
 * origin as a Cartesian point, turns it into latitude and longitude with the iterative
 * Spatial2Geo, and rotates Cartesian differences by those angles. The matrix helpers return the
 * same rotation, scaled where needed by the meridian and prime-vertical radii, to map small
 * changes between Cartesian, geodetic and local forms. Both position classes serialize their three
 * fields under the field names.
 */
using System;
using System.Runtime.Serialization;
using GNSSBase.MathAlgorithm;

namespace GNSSBase.Position
{
    /// <summary>
    /// 大地坐标
    /// </summary>
    [Serializable()]
    public class GeoPosition:ISerializable
    {
        //单位 rad rad m
        public double b;//纬度lat
        public double l;//经度
        public double h;//高度

       public GeoPosition(double B, double L, double H)
        {
            b = B;
            l = L;
            h = H;

        }
       public GeoPosition()
       {
            b = 0;
            l = 0;
            h = 0;
       }
       public GeoPosition(GeoPosition pos)
       {
           b = pos.b;
           l = pos.l;
           h = pos.h;
       }

       public GeoPosition Clone()
       {
           return new GeoPosition(b, l, h);
       }
        /// <summary>
        /// 转换为空间直角坐标
        /// </summary>
        /// <returns></returns>
       public SpatialPosition ConvertToSpatialPosition()
       {
           return (PositionTransform.Geo2Spatial(this));
       }
       /// <summary>
       /// 转换为站心地平
       /// </summary>
       /// <param name="carPosition0"></param>
       /// <returns></returns>
       public PlanePosition ConvertToZxdp(SpatialPosition carPosition0)
       {
           return (PositionTransform.Geo2Zxdp(this, carPosition0));
       }

        #region 序列化

       /// <summary>
       /// /反序列化存储
       /// </summary>
       /// <param name="info"></param>
       /// <param name="context"></param>
       public GeoPosition (SerializationInfo info, StreamingContext context)
        {
            this.b = info.GetDouble("b");
            this.l = info.GetDouble("l");
            this.h = info.GetDouble("h");
        }

       /// <summary>
       /// 序列化存储
       /// </summary>
       /// <param name="info"></param>
       /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            info.AddValue("b", this.b);
            info.AddValue("l", this.l);
            info.AddValue("h", this.h);
        }
        #endregion
      }

    /// <summary>
    /// 站心地平坐标
    /// </summary>
    [Serializable()]
    public class PlanePosition : ISerializable
    {
        //单位m
        public double n;//北方向
        public double e;//东方向
        public double u;//天顶方向

        public PlanePosition(double N, double E, double U)
        {
            n = N;
            e = E;
            u = U;
        }

        public PlanePosition()
        {
            n = 0;
            e = 0;
            u = 0;
        }

        public PlanePosition(PlanePosition pos)
        {
            n = pos.n;
            e = pos.e;
            u = pos.u;
        }

        public PlanePosition Clone()
        {
            return new PlanePosition(this);
        }
        /// <summary>
        /// Horizontal distance only, since u is ignored: (3, 4, 10) and (0, 0, 0) are 5 apart.
        /// </summary>
        public static double Distance(PlanePosition pos1, PlanePosition pos2)
        {
            return Math.Sqrt((pos1.n - pos2.n) *(pos1.n - pos2.n)+(pos1.e - pos2.e)*(pos1.e - pos2.e));
        }
        #region 序列化

        /// <summary>
        /// /反序列化存储
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public PlanePosition(SerializationInfo info, StreamingContext context)
        {
            this.n = info.GetDouble("n");
            this.e = info.GetDouble("e");
            this.u = info.GetDouble("u");
        }

        /// <summary>
        /// 序列化存储
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

            info.AddValue("n", this.n);
            info.AddValue("e", this.e);
            info.AddValue("u", this.u);
        }
        #endregion
    }

    public  class PositionTransform
    {
        const double a1 = 6378137;                //地球半径长半轴  单位
        const double f1 = (1 / 298.257223563);    //椭球扁率
        /// <summary>
        /// e1 is the squared eccentricity 2f − f² ≈ 0.00669438, the same value hard-coded in the
        /// matrix helpers.
        /// </summary>
        const double e1 = (2 * f1 - f1 * f1);     //第一偏心率平方

        /// <summary>
        /// 大地坐标转换为空间直角坐标
        /// </summary>
        /// <param name="wgsPosition"></param>
        /// <returns></returns>
        public static SpatialPosition Geo2Spatial(GeoPosition wgsPosition)
        {
            double L, F, N, B, H;

            L = wgsPosition.l;
            F = wgsPosition.b;
            H = wgsPosition.h;

            // N is the prime-vertical radius at latitude F, and the polar axis uses N(1−e²)+H. For
            // example, B = 0, L = 0, H = 0 gives N = a1 and the point (6378137, 0, 0).
            N = a1 / Math.Sqrt(1 - e1 * Math.Pow(Math.Sin(F), 2));
            double xwgs = (N + H) * Math.Cos(F) * Math.Cos(L);
            double ywgs = (N + H) * Math.Cos(F) * Math.Sin(L);
            double zwgs = (N * (1 - e1) + H) * Math.Sin(F);

            return new SpatialPosition(xwgs, ywgs, zwgs);
        }

       /// <summary>
       /// 空间直角坐标转换为大地坐标
       /// </summary>
       /// <param name="carPosition"></param>
       /// <returns></returns>
        public static GeoPosition Spatial2Geo(SpatialPosition carPosition)
        {
            double L;
            double B;
            double B0;
            double prevB;
            double H;

            double N;
            double t;

            // Atan2 gives longitude over the full ±π range from the signs of x and y.
            L = Math.Atan2(carPosition.y, carPosition.x);
            double r = Math.Sqrt(carPosition.x * carPosition.x + carPosition.y * carPosition.y + carPosition.z * carPosition.z);

            // Starts from the geocentric latitude B0 and iterates B = atan(tan B0 · (1 + e²·a·sin
            // B / (z·t))) until successive values differ by at most 1e-11 rad. H uses r·cos B0,
            // which is the horizontal distance √(x²+y²).
            B0 = Math.Atan(carPosition.z / Math.Sqrt(carPosition.x * carPosition.x + carPosition.y * carPosition.y));
            B = B0;
            do
            {
                prevB = B;
                t = Math.Sqrt(1 - e1 * Math.Sin(B) * Math.Sin(B));
                N = a1 / t;
                // On the equatorial plane the update would divide by z ≈ 0, so B is set to 0
                // directly; (6378137, 0, 0) gives B = 0, L = 0, H = 0 after one pass.
                if (Math.Abs(carPosition.z) < 1e-12)
                {
                    B = 0;
                }
                else
                {
                    B = Math.Atan(Math.Tan(B0) * (1 + e1 * a1 * Math.Sin(B) / carPosition.z / t));
                }
                H = r * Math.Cos(B0) / Math.Cos(B) - N;
            } while (Math.Abs(B - prevB) > 1e-11);


            return (new GeoPosition(B, L, H));
        }

        /// <summary>
        /// 计算XYZ到BLH的微分变换矩阵
        /// </summary>
        /// <param name="gpos"></param>
        /// <returns></returns>
        public static Matrix GetXYZToBLHDiffMatrix(GeoPosition gpos)
        {
            // m1 rotates a Cartesian difference into north, east and up rows. m2 turns north
            // metres into latitude radians with 1/(Rm+h) and east metres into longitude radians
            // with 1/((Rn+h)·cos B), leaving up as height, so m2·m1 maps (dX, dY, dZ) to (dB, dL,
            // dH).
            Matrix m1 = new Matrix(3, 3);
            Matrix m2 = new Matrix(3, 3);
            Matrix m3 = new Matrix(3, 3);

            double sinB = Math.Sin(gpos.b);
            double cosB = Math.Cos(gpos.b);
            double sinL = Math.Sin(gpos.l);
            double cosL = Math.Cos(gpos.l);

            double e1 = 0.0066943799901413165;
            double a = 6378137;

            // Rm is the meridian radius of curvature and Rn the prime-vertical radius, both at
            // latitude B.
            double Rm = a / Math.Pow((1 - e1 * sinB * sinB), 1.5);
            double Rn = a / Math.Pow((1 - e1 * sinB * sinB), 0.5);

            m1[0, 0] = (-1) * sinB * cosL;
            m1[0, 1] = (-1) * sinB * sinL;
            m1[0, 2] = cosB * (1);
            m1[1, 0] = (-1) * sinL;
            m1[1, 1] = cosL * (1);
            m1[1, 2] = 0;
            m1[2, 0] = cosB * cosL;
            m1[2, 1] = cosB * sinL;
            m1[2, 2] = sinB;

            m2[0, 0] = 1 / (Rm + gpos.h);
            m2[1, 1] = 1 / (Rn + gpos.h) / cosB;
            m2[2, 2] = 1;

            m3 = m2 * m1;
            return m3;
        }

        /// <summary>
        /// 计算BLH到XYZ的微分变换矩阵
        /// </summary>
        /// <param name="gpos"></param>
        /// <returns></returns>
        public static Matrix GetBLHToXYZDiffMatrix(GeoPosition gpos)
        {
            // Inverse of GetXYZToBLHDiffMatrix. m2 scales dB and dL to metres north and east, and
            // m1 is the transposed rotation back to Cartesian, so the product is taken as m1·m2 to
            // map (dB, dL, dH) to (dX, dY, dZ).
            Matrix m1 = new Matrix(3, 3);
            Matrix m2 = new Matrix(3, 3);
            Matrix m3 = new Matrix(3, 3);

            double sinB = Math.Sin(gpos.b);
            double cosB = Math.Cos(gpos.b);
            double sinL = Math.Sin(gpos.l);
            double cosL = Math.Cos(gpos.l);

            //椭球的第一扁心率 e1的平方
           double  e1 = 0.0066943799901413165;
           double a = 6378137;

            //Rm 子午圈方向半径 Rn 卯酉圈半径
           double Rm = a / Math.Pow((1 - e1 * sinB * sinB), 1.5);
           double Rn = a / Math.Pow((1 - e1 * sinB * sinB), 0.5);

            m1[0, 0] = (-1) * sinB * cosL;
            m1[0, 1] = (-1) * sinL;
            m1[0, 2] =  cosB * cosL;
            m1[1, 0] = (-1) * sinB * sinL;
            m1[1, 1] =  cosL;
            m1[1, 2] =  cosB * sinL;
            m1[2, 0] =  cosB;
            m1[2, 1] =  0;
            m1[2, 2] =  sinB;

            m2[0, 0] = Rm + gpos.h;
            m2[1, 1] = (Rn + gpos.h) * cosB;
            m2[2, 2] = 1;
            m3 =  m1 * m2;

            return m3;
        }

        /// <summary> 
        /// 计算XYZ到站心东北天的微分变换矩阵
        /// 可变为各方向的转换系数
        /// </summary>
        /// <param name="gpos"></param>
        /// <returns></returns>
        public static Matrix GetXYZToxyHDiffMatrix(GeoPosition gpos)
        {
            // Rows are north, east and up in that order, matching PlanePosition n, e, u and the
            // rotation written out in Geo2Zxdp.
            Matrix m1 = new Matrix(3, 3);
          
            double sinB = Math.Sin(gpos.b);
            double cosB = Math.Cos(gpos.b);
            double sinL = Math.Sin(gpos.l);
            double cosL = Math.Cos(gpos.l);

            m1[0, 0] = (-1) * sinB * cosL;
            m1[0, 1] = (-1) * sinB * sinL;
            m1[0, 2] = cosB * (1);
            m1[1, 0] = (-1) * sinL;
            m1[1, 1] = cosL * (1);
            m1[1, 2] = 0;
            m1[2, 0] = cosB * cosL;
            m1[2, 1] = cosB * sinL;
            m1[2, 2] = sinB;

            return m1;
        }

        /// <summary>
        /// 计算站心东北天到XYZ的微分变换矩阵
        /// </summary>
        /// <param name="gpos"></param>
        /// <returns></returns>
        public static Matrix GetxyHToXYZDiffMatrix(GeoPosition gpos)
        {
            // Transpose of GetXYZToxyHDiffMatrix; the rotation is orthonormal, so this is its
            // inverse and maps (dn, de, du) to (dX, dY, dZ).
            Matrix m1 = new Matrix(3, 3);

            double sinB = Math.Sin(gpos.b);
            double cosB = Math.Cos(gpos.b);
            double sinL = Math.Sin(gpos.l);
            double cosL = Math.Cos(gpos.l);

            m1[0, 0] = (-1) * sinB * cosL;
            m1[0, 1] = (-1) * sinL;
            m1[0, 2] = cosB * cosL;
            m1[1, 0] = (-1) * sinB * sinL;
            m1[1, 1] = cosL;
            m1[1, 2] = cosB * sinL;
            m1[2, 0] = cosB;
            m1[2, 1] = 0;
            m1[2, 2] = sinB;
            return m1;
        }

        /// <summary>
        /// 大地坐标转换为站心坐标
        /// </summary>
        /// <param name="wgsPosition"></param>
        /// <param name="carPosition0"></param>
        /// <returns></returns>
        public static PlanePosition Geo2Zxdp(GeoPosition wgsPosition, SpatialPosition carPosition0)
        {
            // The frame's orientation comes from the latitude and longitude of carPosition0,
            // recomputed by Spatial2Geo on every call. The target is converted to Cartesian, and
            // its difference from the origin is rotated into north, east and up.
            PlanePosition pos_Zxdp = new PlanePosition();
            SpatialPosition pos_gj = new SpatialPosition();
            SpatialPosition pos_Carsji = Geo2Spatial(wgsPosition);
            GeoPosition gp = Spatial2Geo(carPosition0);

            pos_gj.x = pos_Carsji.x - carPosition0.x;
            pos_gj.y = pos_Carsji.y - carPosition0.y;
            pos_gj.z = pos_Carsji.z - carPosition0.z;
            pos_Zxdp.n = (-Math.Sin(gp.b) * Math.Cos(gp.l)) * pos_gj.x + (-Math.Sin(gp.b) * Math.Sin(gp.l)) * pos_gj.y + Math.Cos(gp.b) * pos_gj.z;
            pos_Zxdp.e = (-Math.Sin(gp.l)) * pos_gj.x + (Math.Cos(gp.l)) * pos_gj.y;
            pos_Zxdp.u = (Math.Cos(gp.b) * Math.Cos(gp.l)) * pos_gj.x + (Math.Cos(gp.b) * Math.Sin(gp.l)) * pos_gj.y + Math.Sin(gp.b) * pos_gj.z;
            return pos_Zxdp;
        }

        public static PlanePosition Spatial2Zxdp(SpatialPosition carPosition, SpatialPosition carPosition0)
        {
            // Same as Geo2Zxdp, but the target is already Cartesian, so no Geo2Spatial step is
            // needed.
            PlanePosition pos_Zxdp = new PlanePosition ();
            SpatialPosition pos_gj = new SpatialPosition();
            GeoPosition gp = Spatial2Geo(carPosition0);

            pos_gj.x = carPosition.x - carPosition0.x;
            pos_gj.y = carPosition.y - carPosition0.y;
            pos_gj.z = carPosition.z - carPosition0.z;
            pos_Zxdp.n = (-Math.Sin(gp.b) * Math.Cos(gp.l)) * pos_gj.x + (-Math.Sin(gp.b) * Math.Sin(gp.l)) * pos_gj.y + Math.Cos(gp.b) * pos_gj.z;
            pos_Zxdp.e = (-Math.Sin(gp.l)) * pos_gj.x + (Math.Cos(gp.l)) * pos_gj.y;
            pos_Zxdp.u = (Math.Cos(gp.b) * Math.Cos(gp.l)) * pos_gj.x + (Math.Cos(gp.b) * Math.Sin(gp.l)) * pos_gj.y + Math.Sin(gp.b) * pos_gj.z;
            return pos_Zxdp;
        }


        public static SpatialPosition  Zxdp2Spatial(PlanePosition locPosition, SpatialPosition spa0)
        {
            // Applies the transposed rotation to (n, e, u) and adds the origin, undoing
            // Spatial2Zxdp for the same spa0.
            GeoPosition gp = Spatial2Geo(spa0);

            double dx = (-Math.Sin(gp.b) * Math.Cos(gp.l)) * locPosition.n + (-Math.Sin(gp.l)) * locPosition.e + Math.Cos(gp.b) * Math.Cos(gp.l) * locPosition.u;
            double dy = (-Math.Sin(gp.b) * Math.Sin(gp.l)) * locPosition.n + (Math.Cos(gp.l)) * locPosition.e + Math.Cos(gp.b) * Math.Sin(gp.l) * locPosition.u;
            double dz = Math.Cos(gp.b) * locPosition.n + Math.Sin(gp.b) * locPosition.u;
            SpatialPosition spaPos = new SpatialPosition();
            spaPos.x = dx + spa0.x;
            spaPos.y = dy + spa0.y;
            spaPos.z = dz + spa0.z;
            return spaPos;
        }  
    }
}
