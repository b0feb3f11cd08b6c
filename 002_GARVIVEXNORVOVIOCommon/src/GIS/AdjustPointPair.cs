/*
 * Holds one adjustment point pair. The main point is a latitude, longitude and height in the 84
 * coordinate system, and the secondary point gives north, east and height values. The pair also
 * carries flags for whether it takes part in plane and height adjustment, two delta values and a
 * calculation type. Latitude and longitude are kept both as radians and as direction-tagged
 * degree-minute-second text, and setting the text recomputes the radians.
 */
using System;
using static System.AppBase;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// 平差点对
    /// </summary>
    [Serializable]
    public class AdjustPointPair
    {
        private string name;
        private double dB84;   //主点对B(84坐标系下的纬度）
        /// <summary>
        /// Kept in step with dB84 only by the DB84String setter, so assigning DB84 directly leaves
        /// this text unchanged.
        /// </summary>
        private string dB84String;
        private double dL84;   //主点对L（84坐标系下的经度）
        private string dL84String;
        private double dH84;
        private double dX;     //副点对的北坐标
        private double dY;     //副点对的东坐标
        private double dH;     //Z轴高度
        private bool bAdjH;    //是否参与调平
        private bool bAdjV;    //是否参与调垂
        private double disH;
        private double disV;
        private int selectedCalculateType = 0;

        public string Name { get { return name; } set { name = value; } }
        public double DB84 { get { return dB84; } set { dB84 = value; } }
        public string DB84String
        {
            get
            {
                return dB84String;
            }
            set
            {
                // Text whose length differs from the current text is silently ignored, and a null
                // value throws. The default is 20 characters, so 031°15'30.00000000"N is stored
                // and parsed, while 31°15'30"N changes nothing.
                if (value.Length.Equals(dB84String.Length))
                {
                    dB84String = value;
                    Latitude lat = new Latitude();
                    lat.DMSStringWithDirection = value;
                    dB84 = lat.Rad;
                }
            }
        }
        public double DL84 { get { return dL84; } set { dL84 = value; } }
        public string DL84String
        {
            get
            {
                return dL84String;
            }
            set
            {
                // Applies the same fixed-length rule as DB84String: 116°23'45.00000000"E matches
                // the 20-character default and is accepted.
                if (value.Length.Equals(dL84String.Length))
                {
                    dL84String = value;
                    Longitude lon = new Longitude();                    
                    lon.DMSStringWithDirection = value;
                    dL84 = lon.Rad;                    
                }
            }
        }
        public double DH84 { get { return dH84; } set { dH84 = value; } }
        public double DNorth { get { return dX; } set { dX = value; } }
        public double DEast { get { return dY; } set { dY = value; } }
        public double DHeight { get { return dH; } set { dH = value; } }
        public bool IsAdjustH { get { return bAdjH; } set { bAdjH = value; } }
        public bool IsAdjustV { get { return bAdjV; } set { bAdjV = value; } }
        public double DeltaH { get { return disH; } set { disH = value; } }
        public double DeltaV { get { return disV; } set { disV = value; } }
        public int SelectedCalculateType { get { return selectedCalculateType; } set { selectedCalculateType = value; } }

        public AdjustPointPair()
        {
            name = "";
            dB84 = 0.0;
            dL84 = 0.0;
            dH84 = 0.0;
            dX = 0.0;
            dY = 0.0;
            dH = 0.0;
            // New pairs take part in both adjustments by default. The zero DMS strings fix the
            // text width that the two string setters accept.
            bAdjH = true;
            bAdjV = true;
            disH = 0.0;
            disV = 0.0;
            dB84String = "000°00'00.00000000\"N";
            dL84String = "000°00'00.00000000\"E";
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // 所有字段均为值类型或字符串, 浅拷贝即得到独立副本
            return this.MemberwiseClone() as AdjustPointPair;
        }

    }
}
