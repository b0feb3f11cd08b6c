/*
 * Computes an ionospheric range delay in metres for one receiver and satellite direction, choosing
 * between two models through shared static state. SetIonParameter stores broadcast Alpha and Beta
 * coefficients and switches GetIon to its Klobuchar-style branch. ReSetIonParameter zeroes them
 * and falls back to a fixed electron-content model evaluated at the L1 frequency. GetIon also
 * returns a second value through ionMap, whose meaning depends on the branch.
 */
using System;
using GNSSBase.BaseCls;

namespace GNSSBase.TropIon
{
    /// <summary>
    /// 根据电离层模型进行电离层延迟修正
    /// </summary>
    public class IonDelay
    {
        public static bool m_bCorrectData = false;    //是否输入了校正系数
        public static double[] m_dIonoAlpha = new double[4];    //电离层模型参数Alpha
        public static double[] m_dIonoBeta = new double[4];     //电离层模型参数Beta

        #region 公共方法 
        /// <summary>
        /// 设置iono参数
        /// </summary>
        /// <param name="Alpha">Alpha参数</param>
        /// <param name="Beta">Beta参数</param>
        public static void SetIonParameter(double[] Alpha, double[] Beta)
        {
            // Copies the first four entries of each array, so both must hold at least four values;
            // setting the flag switches GetIon to the coefficient model.
            for (int i = 0; i < 4; i++)
            {
                m_dIonoAlpha[i] = Alpha[i];
                m_dIonoBeta[i] = Beta[i];
            }
            m_bCorrectData = true;
        }
        /// <summary>
        /// 重置iono参数
        /// </summary>
        public static void ReSetIonParameter()
        {
            for (int i = 0; i < 4; i++)
            {
                m_dIonoAlpha[i] = 0.0;
                m_dIonoBeta[i] = 0.0;
            }
            m_bCorrectData = false;
        }
        /// <summary>
        /// Klobochar模型
        /// </summary>
        /// <param name="StationPos">接收机位置</param>
        /// <param name="t">时间</param>
        /// <param name="Ele">卫星高度角</param>
        /// <param name="Azi">卫星方位角</param>
        /// <param name="ionMap">IonDelay值</param>
        /// <returns>Iono修正值</returns>
        public static double GetIon(Position.SpatialPosition StationPos, double t, double Ele, double Azi, ref double ionMap)
        {
            double IonDelay = 0.0;
            Position.GeoPosition GoPos = StationPos.ConvertToGeoPosition();
            // Receivers above 100 km get zero delay and zero mapping.
            if (GoPos.h > (100.0 * 1000.0))
            {
                ionMap = 0.0;
                return 0.0;
            }
            if (m_bCorrectData == false)
            {
                double r_e = 6.3773972e+006;
                double H = 3.50000e+005;
                double A1 = 1.0e+17;
                double A2 = 3.0e+17;
                double L1 = 1.57542e+009;

                double ZE = Math.PI / 2.0 - Ele;
                // Obliquity comes from the zenith angle projected onto a 350 km shell; Ele is in
                // radians.
                double Lambda = (r_e + (GoPos.h)) / (r_e + H) * Math.Sin(ZE);
                double Alpha = Math.Sqrt(1.0 - Lambda * Lambda);
                double IMF = Math.Atan(Lambda / Alpha);

                // Local hour is seconds of day plus longitude in radians converted to hours, e.g.
                // t 36000 s at 120 degrees east gives 10 + 8 = 18 h, so T = 1e17 + 3e17*cos(pi/3)
                // = 2.5e17.
                double TL = (t % 86400.0) / 3600.0 + GoPos.l * 12.0 / Math.PI;
                if (TL < 0.0)
                {
                    TL += 24.0;
                }
                if (TL > 24.0)
                {
                    TL -= 24.0;
                }
                double T = A1;
                if (TL > 8.0 && TL < 20.0)
                {
                    T = T + A2 * Math.Cos(((TL - 14.0) / 12.0) * Math.PI);
                }

                // Here ionMap is the slant electron content; 40.3/f^2 turns it into metres of
                // delay.
                ionMap = (1.0 / Math.Cos(IMF)) * T;
                IonDelay = (40.3 / (L1 * L1)) * ionMap;
            }
            else
            {
                double PI = Math.PI;
                double ElePrn = Ele;
                double AziPrn = Azi;
                double E = ElePrn / PI;
                double A = AziPrn / PI;
                // Angles are converted to semicircles by dividing by pi; B below is the
                // pierce-point latitude, clamped to ±0.416 semicircles.
                double fit = GoPos.b / PI;
                double nml = GoPos.l / PI;

                double PSI = 0.0137 / (E + 0.11) - 0.022;
                double B = fit + PSI * Math.Cos(A * PI);
                if (B > 0.416) B = 0.416;
                if (B < -0.416) B = -0.416;

                double L = nml + PSI * Math.Sin(A * PI) / Math.Cos(B * PI);
                double geoB = B + 0.064 * Math.Cos((L - 1.617) * PI);

                double Alpha = 0.0, Beta = 0.0;
                for (int i = 0; i < 4; i++)
                {
                    Alpha += m_dIonoAlpha[i] * Math.Pow(geoB, i);
                    Beta += m_dIonoBeta[i] * Math.Pow(geoB, i);
                }
                if (Alpha < 0.0)
                {
                    Alpha = 0.0;
                }
                if (Beta < 72000.0)
                {
                    Beta = 72000.0;
                }

                // Local time at the pierce point is built from longitude in semicircles and
                // wrapped into 0 to 86400 s; the phase peaks at 50400 s.
                double day = 43200.0 * L + t;
                day -= Math.Floor(day / 86400.0) * 86400.0;
                double arg = 2.0 * PI * (day - 50400.0) / Beta;

                double Fpp = 1.0 + 16.0 * Math.Pow((0.53 - E), 3);
                double T_iono = 0.0;
                // Within ±1.57 rad the cosine is replaced by its fourth-order series; outside it
                // only the 5 ns night value remains. The delay in seconds times the speed of light
                // gives metres, and ionMap in this branch is the obliquity factor Fpp.
                if (Math.Abs(arg) < 1.57)
                {
                    T_iono = Fpp * (5E-9 + Alpha * (1 - Math.Pow(arg, 2) / 2.0 + Math.Pow(arg, 4) / 24.0));
                }
                else
                {
                    T_iono = Fpp * 5E-9;
                }
                IonDelay = T_iono * Constant.C;

                ionMap = Fpp;
            }
            return IonDelay;
        }
        #endregion
    }
}
