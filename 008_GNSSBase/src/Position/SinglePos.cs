/*
 * Solves a receiver position from one epoch of pseudoranges by iterated least squares.
 * CollectPseudoranges gathers satellite numbers, system indexes and ranges. Each iteration asks
 * GNSSSatellite for the satellite position and clock at the current estimate, builds a residual
 * and design row per satellite, inverts the normal matrix with Inverse, and updates position and
 * per-system receiver clocks. Troposphere, ionosphere and elevation mask apply only once the
 * estimate lies more than 6,000 km from the earth centre. After convergence the position becomes
 * geodetic, and standard deviations and PDOP come from the cofactor matrix, partly rotated to
 * north/east/up.
 */
using System;
using System.Collections.Generic;
using GNSSBase.BaseCls;
using GNSSBase.Sate;
using GNSSBase.TropIon;

namespace GNSSBase.Position
{
    /// <summary>
    /// 伪距单点定位：用一个历元的伪距和已放入卫星类的广播星历，最小二乘求接收机位置
    /// </summary>
    public class SinglePos
    {
        private const double CLIGHT = 299792458.0;
        /// <summary>
        /// If the position step has not dropped below 0.1 mm within this many iterations,
        /// GetSinglePos returns false.
        /// </summary>
        private const int MAX_ITER = 10;
        /// <summary>
        /// 截止高度角（弧度），位置收敛到地面附近后使用
        /// </summary>
        private const double ELEV_MASK = 10.0 * Math.PI / 180.0;
        /// <summary>
        /// 各系统第一频点频率（Hz）：GPS L1，GLONASS G1，北斗 B1I，Galileo E1
        /// </summary>
        private static readonly double[] FREQ1 = new double[] { 1575.42e6, 1602.0e6, 1561.098e6, 1575.42e6 };

        /// <summary>
        /// 单点定位
        /// </summary>
        /// <param name="epoch">一个历元的观测值</param>
        /// <param name="usedSys">参与定位的系统，下标0 GPS，1 GLONASS，2 北斗，3 Galileo，值为1时使用</param>
        /// <param name="flag">北斗星历TGD选择，传给GNSSSatellite.GetGnssSatePosition</param>
        /// <param name="result">定位结果：纬度、经度（弧度），大地高（米）及精度信息</param>
        /// <returns>定位成功返回true</returns>
        public static bool GetSinglePos(EpochObserv epoch, int[] usedSys, int flag, out SinglePosResult result)
        {
            result = new SinglePosResult();
            if (epoch == null || epoch.EpochTime == null || usedSys == null)
            {
                return false;
            }
            List<int> svs = new List<int>();
            List<int> syss = new List<int>();
            List<double> prs = new List<double>();
            CollectPseudoranges(epoch, usedSys, svs, syss, prs);

            // 未知数：X、Y、Z和有观测的每个系统各一个接收机钟差（米）
            double[] x = new double[3];
            // Receiver clock per system index 0–3, in metres; only systems in sysInUse are
            // estimated, the rest stay zero.
            double[] clk = new double[4];
            List<int> sysInUse = new List<int>();
            double[,] Q = null;
            double sigma0 = 0;
            int used = 0;
            bool converged = false;

            for (int iter = 0; iter < MAX_ITER && !converged; iter++)
            {
                SpatialPosition rov = new SpatialPosition(x[0], x[1], x[2]);
                // The estimate starts at the earth centre, so the first pass uses raw ranges until
                // the position is above 6.0e6 m radius.
                bool nearGround = Math.Sqrt(x[0] * x[0] + x[1] * x[1] + x[2] * x[2]) > 6.0e6;
                List<double[]> geom = new List<double[]>();
                List<int> obsSys = new List<int>();
                List<double> v = new List<double>();
                for (int i = 0; i < svs.Count; i++)
                {
                    SpatialPosition sat;
                    double satClk, rovClk, tgd;
                    short channel;
                    int iode;
                    // A satellite whose position cannot be computed is skipped for this iteration
                    // only.
                    if (!GNSSSatellite.GetGnssSatePosition(svs[i], epoch.EpochTime, rov, prs[i], flag,
                        out sat, out satClk, out rovClk, out channel, out iode, out tgd))
                    {
                        continue;
                    }
                    double dx = sat.x - rov.x, dy = sat.y - rov.y, dz = sat.z - rov.z;
                    double rho = Math.Sqrt(dx * dx + dy * dy + dz * dz);
                    // Avoids dividing by a near-zero range when forming the unit vector.
                    if (rho < 1.0) continue;

                    double corr = 0;
                    if (nearGround)
                    {
                        double ele, azi;
                        GetElevAzi(rov, sat, out ele, out azi);
                        if (ele < ELEV_MASK) continue;
                        double ionMap = 0;
                        // Ionospheric delay scales with 1/f², so the model value at GPS L1 is
                        // multiplied by (f_L1/f)²; for GLONASS (1575.42/1602)² ≈ 0.967.
                        double fr = FREQ1[0] / FREQ1[syss[i]];
                        corr = TropDelay.GetTropDelay(TropType.Saatamoinen, rov, ele)
                            + IonDelay.GetIon(rov, epoch.EpochTime.Second, ele, azi, ref ionMap) * fr * fr;
                    }
                    // The derivative of the range with respect to receiver X, Y, Z is the negative
                    // unit vector toward the satellite.
                    geom.Add(new double[] { -dx / rho, -dy / rho, -dz / rho });
                    obsSys.Add(syss[i]);
                    // Observed minus computed: geometric range plus this system's receiver clock,
                    // minus the satellite clock less tgd in metres, plus atmospheric delay.
                    v.Add(prs[i] - (rho + clk[syss[i]] - CLIGHT * (satClk - tgd) + corr));
                }

                // Each system seen in this pass gets one clock column, ordered by first
                // appearance.
                sysInUse.Clear();
                foreach (int sys in obsSys)
                {
                    if (!sysInUse.Contains(sys)) sysInUse.Add(sys);
                }
                // Example: GPS and BeiDou in use gives nx = 5, so at least five usable satellites
                // are required.
                int nx = 3 + sysInUse.Count;
                used = v.Count;
                if (used < nx) return false;

                double[,] N = new double[nx, nx];
                double[] u = new double[nx];
                double[][] rows = new double[used][];
                for (int r = 0; r < used; r++)
                {
                    double[] row = new double[nx];
                    Array.Copy(geom[r], row, 3);
                    // Row's clock column for its own system is 1, all other clock columns 0.
                    row[3 + sysInUse.IndexOf(obsSys[r])] = 1.0;
                    rows[r] = row;
                    for (int a = 0; a < nx; a++)
                    {
                        u[a] += row[a] * v[r];
                        for (int b = 0; b < nx; b++) N[a, b] += row[a] * row[b];
                    }
                }
                // N = AᵀA and u = Aᵀv; the correction d = N⁻¹u.
                Q = Inverse(N);
                if (Q == null) return false;
                double[] d = new double[nx];
                for (int a = 0; a < nx; a++)
                {
                    for (int b = 0; b < nx; b++) d[a] += Q[a, b] * u[b];
                }
                for (int a = 0; a < 3; a++) x[a] += d[a];
                // Clocks of systems absent from this pass keep their previous value.
                for (int s = 0; s < sysInUse.Count; s++) clk[sysInUse[s]] += d[3 + s];
                double vtv = 0;
                for (int r = 0; r < used; r++)
                {
                    double vr = v[r];
                    for (int a = 0; a < nx; a++) vr -= rows[r][a] * d[a];
                    vtv += vr * vr;
                }
                // Unit-weight standard deviation from post-fit residuals v − A·d; zero when there
                // is no redundancy.
                sigma0 = used > nx ? Math.Sqrt(vtv / (used - nx)) : 0;
                // Convergence counts only once nearGround holds, so at least two passes run.
                converged = nearGround && Math.Sqrt(d[0] * d[0] + d[1] * d[1] + d[2] * d[2]) < 1e-4;
            }
            if (!converged) return false;

            SpatialPosition pos = new SpatialPosition(x[0], x[1], x[2]);
            GeoPosition geo = PositionTransform.Spatial2Geo(pos);
            result.usedNum = (ushort)used;
            result.b = geo.b;
            result.l = geo.l;
            result.h = (float)geo.h;
            // Clock of the first system in sysInUse, converted from metres to seconds.
            result.clk = (float)(clk[sysInUse[0]] / CLIGHT);
            // Each standard deviation is sigma0 times the root of the matching cofactor diagonal.
            result.StdX = (float)(sigma0 * Math.Sqrt(Q[0, 0]));
            result.StdY = (float)(sigma0 * Math.Sqrt(Q[1, 1]));
            result.StdZ = (float)(sigma0 * Math.Sqrt(Q[2, 2]));
            result.StdClk = (float)(sigma0 * Math.Sqrt(Q[3, 3]));
            // PDOP uses the position cofactors alone and is not scaled by sigma0.
            result.PDOP = (float)Math.Sqrt(Q[0, 0] + Q[1, 1] + Q[2, 2]);
            // 协因数阵转到站心坐标系（北、东、天）
            double sb = Math.Sin(geo.b), cb = Math.Cos(geo.b), sl = Math.Sin(geo.l), cl = Math.Cos(geo.l);
            double[][] R = new double[][]
            {
                new double[] { -sb * cl, -sb * sl, cb },
                new double[] { -sl, cl, 0 },
                new double[] { cb * cl, cb * sl, sb }
            };
            // qneu holds the diagonal of R·Q·Rᵀ for the 3×3 position block.
            double[] qneu = new double[3];
            for (int i = 0; i < 3; i++)
            {
                for (int a = 0; a < 3; a++)
                {
                    for (int b = 0; b < 3; b++) qneu[i] += R[i][a] * Q[a, b] * R[i][b];
                }
            }
            // Max with zero keeps rounding from passing a tiny negative value to the square root.
            result.Stdx = (float)(sigma0 * Math.Sqrt(Math.Max(qneu[0], 0)));
            result.Stdy = (float)(sigma0 * Math.Sqrt(Math.Max(qneu[1], 0)));
            result.Stdh = (float)(sigma0 * Math.Sqrt(Math.Max(qneu[2], 0)));
            return true;
        }

        /// <summary>
        /// 取各系统第一频点伪距（C1，没有时用P1；Galileo用P[0]）
        /// </summary>
        private static void CollectPseudoranges(EpochObserv epoch, int[] usedSys, List<int> svs, List<int> syss, List<double> prs)
        {
            // Falls back to P1 when C1 is zero.
            if (IsUsed(usedSys, 0) && epoch.Gps != null && epoch.Gps.GpsObsevN != null)
            {
                foreach (GpsObsev o in epoch.Gps.GpsObsevN)
                {
                    if (o != null) Add(0, o.Prn, o.C1 != 0 ? o.C1 : o.P1, svs, syss, prs);
                }
            }
            if (IsUsed(usedSys, 1) && epoch.Glo != null && epoch.Glo.GlonassObsevN != null)
            {
                foreach (GlonassObsev o in epoch.Glo.GlonassObsevN)
                {
                    if (o != null) Add(1, o.Prn, o.C1 != 0 ? o.C1 : o.P1, svs, syss, prs);
                }
            }
            if (IsUsed(usedSys, 2) && epoch.Cmp != null && epoch.Cmp.CmpObsevN != null)
            {
                foreach (CmpObsev o in epoch.Cmp.CmpObsevN)
                {
                    if (o != null) Add(2, o.Prn, o.C1 != 0 ? o.C1 : o.P1, svs, syss, prs);
                }
            }
            if (IsUsed(usedSys, 3) && epoch.Gal != null && epoch.Gal.GalileoObsevN != null)
            {
                foreach (GalileoObsev o in epoch.Gal.GalileoObsevN)
                {
                    if (o != null && o.P != null) Add(3, o.prn, o.P[0], svs, syss, prs);
                }
            }
        }

        private static bool IsUsed(int[] usedSys, int sys)
        {
            // System indexes beyond the array length count as unused.
            return sys < usedSys.Length && usedSys[sys] == 1;
        }

        private static void Add(int sys, int prn, double pr, List<int> svs, List<int> syss, List<double> prs)
        {
            int sv = Constant.Sat2No(sys, prn);
            // Keeps only valid satellite numbers and ranges between 10,000 km and 60,000 km.
            if (sv <= 0 || pr < 1.0e7 || pr > 6.0e7) return;
            svs.Add(sv);
            syss.Add(sys);
            prs.Add(pr);
        }

        /// <summary>
        /// 卫星高度角、方位角（弧度）
        /// </summary>
        private static void GetElevAzi(SpatialPosition rov, SpatialPosition sat, out double ele, out double azi)
        {
            // Satellite offset from rov in n, e, u components; elevation is the angle above the
            // horizontal plane, azimuth runs clockwise from north.
            PlanePosition neu = PositionTransform.Spatial2Zxdp(sat, rov);
            double hor = Math.Sqrt(neu.n * neu.n + neu.e * neu.e);
            ele = Math.Atan2(neu.u, hor);
            azi = Math.Atan2(neu.e, neu.n);
            if (azi < 0) azi += 2 * Math.PI;
        }

        /// <summary>
        /// 高斯-约当法求逆，奇异时返回null
        /// </summary>
        private static double[,] Inverse(double[,] a)
        {
            int n = a.GetLength(0);
            // Works on a copy so the caller's normal matrix stays unchanged.
            double[,] m = (double[,])a.Clone();
            double[,] inv = new double[n, n];
            for (int i = 0; i < n; i++) inv[i, i] = 1.0;
            for (int c = 0; c < n; c++)
            {
                // Partial pivoting: picks the row with the largest absolute value in this column.
                int p = c;
                for (int r = c + 1; r < n; r++)
                {
                    if (Math.Abs(m[r, c]) > Math.Abs(m[p, c])) p = r;
                }
                // A pivot below 1e-12 counts as singular; GetSinglePos then returns false.
                if (Math.Abs(m[p, c]) < 1e-12) return null;
                if (p != c)
                {
                    for (int k = 0; k < n; k++)
                    {
                        double t = m[c, k]; m[c, k] = m[p, k]; m[p, k] = t;
                        t = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = t;
                    }
                }
                double piv = m[c, c];
                // Scales the pivot row to 1, applying the same operation to inv so it turns from
                // identity into the inverse.
                for (int k = 0; k < n; k++) { m[c, k] /= piv; inv[c, k] /= piv; }
                for (int r = 0; r < n; r++)
                {
                    if (r == c) continue;
                    double f = m[r, c];
                    if (f == 0) continue;
                    // Clears this column in every other row.
                    for (int k = 0; k < n; k++) { m[r, k] -= f * m[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            return inv;
        }
    }
}
