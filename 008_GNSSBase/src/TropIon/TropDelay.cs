/*
 * Estimates the tropospheric path delay in metres for a station and a satellite elevation with
 * either of two models, sharing surface pressure, temperature and humidity kept in static fields.
 * SetAtmosphereParameter validates and stores those surface values. GetTropDelay converts the
 * station to geodetic coordinates and dispatches to the chosen model; both models scale the
 * surface values to station height the same way.
 */
using System;

namespace GNSSBase.TropIon
{
    /// <summary>
    /// 根据对流层模型进行对流层延迟修正
    /// </summary>
    public class TropDelay
    {
        /// <summary>
        /// Surface pressure in hPa, temperature in °C and relative humidity in percent, used until
        /// SetAtmosphereParameter replaces them.
        /// </summary>
        private static double m_dPS = 1013.25;
        private static double m_dTS = 25.0;
        private static double m_dHS = 50.0;

        #region 公共方法 
        /// <summary>
        /// 湿压强
        /// </summary>
        /// <param name="t">温度</param>
        /// <param name="p">压强</param>
        /// <param name="h">荷湿度</param>
        public static void SetAtmosphereParameter(double t, double p, double h)
        {
            double defaultTemperature = 25.0;
            double defaultPressure = 1013.25;
            double defaultHumidity = 50.0;
            // Each value is accepted only inside an open range and is otherwise reset to its
            // default, e.g. a temperature of 120 becomes 25.
            if (t > -50.0 && t < 100.0)
            {
                m_dTS = t;
            }
            else
            {
                m_dTS = defaultTemperature;
            }
            if (p > 500.0 && p < 2000.0)
            {
                m_dPS = p;
            }
            else
            {
                m_dPS = defaultPressure;
            }
            if (h > 0 && h < 100.0)
            {
                m_dHS = h;
            }
            else
            {
                m_dHS = defaultHumidity;
            }
        }
        /// <summary>
        /// 获取Trop延迟修正
        /// </summary>
        /// <param name="troptype">对流层类型</param>
        /// <param name="StationPos">接收机位置</param>
        /// <param name="Ele">卫星高度角</param>
        /// <returns>对流层延迟修正值</returns>
        public static double GetTropDelay(TropType troptype, Position.SpatialPosition StationPos, double Ele)
        {
            Position.GeoPosition GoPos = StationPos.ConvertToGeoPosition();
            double StationHeight = GoPos.h;
            // Stations more than 10 km from the ellipsoid get no correction.
            if (Math.Abs(StationHeight) > 10000.0) return 0.0;
            double StationLati = GoPos.b;
            double TropDelay = 0.0;
            // Any TropType other than the two handled returns 0.
            switch (troptype)
            {
                case TropType.Hopfield:
                    TropDelay = GetHopfieldTropDelay(StationHeight, Ele);
                    break;
                case TropType.Saatamoinen:
                    TropDelay = GetSaatamoinenTropDelay(StationLati, StationHeight, Ele);
                    break;
            }
            return TropDelay;
        }
        #endregion

        #region model
        /// <summary>
        /// hopfield 模型 Ref: Hatanaka
        /// </summary>
        /// <param name="Height">接收机高度</param>
        /// <param name="Ele">卫星高度角</param>
        /// <returns>Hopfield修正值</returns>
        private static double GetHopfieldTropDelay(double Height, double Ele)
        {
            double TropDelay = 0.0;
            //hopfeild model
            if (Ele < 0.0) return 0.0;
            double h = Height;
            // Pressure, temperature (lapse of 6.5 K per km) and humidity are carried from the
            // surface to height h in metres; e is the water vapour pressure.
            double P = m_dPS * Math.Pow(1.0 - 0.0000226 * h, 5.225);
            double Td = m_dTS - h * 0.0065;
            double H = m_dHS * Math.Exp(-0.0006396 * h);
            double T = Td + 273.15;
            double e = (H / 100.0) * Math.Exp(-37.2465 + 0.213166 * T - (0.000256908 * T * T));
            double E;
            double r;
            double[] delta = new double[9];
            double[] hd = new double[2];
            double[] Kd = new double[2];
            // Dry and wet refractivity scale factors with layer heights in km: the dry height
            // depends on temperature, the wet one is fixed at 11 km.
            Kd[0] = 7.76E-5 * P / T;
            Kd[1] = 3.73E-1 * e / T / T;
            hd[0] = 40.136 + 0.14872 * (T - 273.16);
            hd[1] = 11.0;
            // Earth radius in km plus station height, so R and the series below are in km.
            double r0 = 6378.0 + h / 1000.0;
            TropDelay = 0;
            double SinEle = Math.Sin(Ele);
            double CosEle = Math.Cos(Ele);
            double R, j, B, C;
            // For each layer, R is the slant distance to the layer top at elevation Ele in
            // radians, and the nine-term series integrates refractivity along it; the factor 1000
            // converts km to metres.
            for (int tpd = 0; tpd < 2; tpd++)
            {
                R = Math.Sqrt((r0 + hd[tpd]) * (r0 + hd[tpd]) - r0 * CosEle * (r0 * CosEle)) - r0 * SinEle;
                r = -SinEle / hd[tpd];
                j = -CosEle * CosEle / (2.0 * hd[tpd] * r0);
                delta[0] = 1.0;
                delta[1] = 4.0 * r;
                delta[2] = 6.0 * r * r + 4.0 * j;
                delta[3] = 4.0 * r * (r * r + 3.0 * j);
                delta[4] = r * r * r * r + 12.0 * r * r * j + 6 * j * j;
                delta[5] = 4.0 * r * j * (r * r + 3.0 * j);
                delta[6] = j * j * (6.0 * r * r + 4.0 * j);
                delta[7] = 4.0 * r * j * j * j;
                delta[8] = j * j * j * j;
                B = 0;
                C = 1;
                for (int tpd1 = 0; tpd1 < 9; tpd1++)
                {
                    // C holds R raised to the power tpd1+1, so each term is
                    // delta[k]*R^(k+1)/(k+1).
                    C *= R;
                    B += delta[tpd1] / (tpd1 + 1) * C;
                }
                TropDelay += 1000.0 * B * Kd[tpd];
            }
            return TropDelay;
        }
        /// <summary>
        /// Saatamoinen 模型
        /// </summary>
        /// <param name="B">接收机纬度</param>
        /// <param name="Height">接收机高度</param>
        /// <param name="Ele">卫星高度角</param>
        /// <returns>Saatamoinen修正值</returns>
        private static double GetSaatamoinenTropDelay(double B, double Height, double Ele)
        {
            if (Ele < 0.0) return 0.0;
            double h = Height;
            // Uses the same height scaling as the Hopfield model.
            double P = m_dPS * Math.Pow(1.0 - 0.0000226 * h, 5.225);
            double Td = m_dTS - h * 0.0065;
            double H = m_dHS * Math.Exp(-0.0006396 * h);
            double T = Td + 273.15;
            double e = (H / 100.0) * Math.Exp(-37.2465 + 0.213166 * T - 0.000256908 * T * T);
            double HH = Height / 1000.0;
            // Water vapour pressure from humidity and a saturation formula in Td, used for the wet
            // zenith delay.
            double e2 = (H / 100.0) * 6.11 * Math.Pow(10, (7.5 * Td / (Td + 237.3)));
            // Gravity correction with latitude B in radians and height in km.
            double gravityFactor = 1 - 0.00266 * Math.Cos(2 * B) - 0.00028 * HH;
            double sd = 0.002277 * P / gravityFactor;
            double sw = 0.002277 * (1255.0 / T + 0.05) * e2 / gravityFactor;
            // Separate dry and wet mapping functions stretch the zenith delays to elevation Ele in
            // radians.
            double mapd = 1.0 / (Math.Sin(Ele) + 0.00143 / (Math.Tan(Ele) + 0.0455));
            double mapw = 1.0 / (Math.Sin(Ele) + 0.00035 / (Math.Tan(Ele) + 0.017));
            return (sd * mapd + sw * mapw);
        }
        #endregion
    }
}
