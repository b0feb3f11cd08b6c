/*
 * Holds one surveyed point of a power line project and converts it to and from text. The string
 * constructor parses one line of the project file in the layout GetHciLine writes, so both must
 * keep the same 30 fields in the same order. Text fields are written with a trailing comma, which
 * the parser strips. GetCSVLine emits a shorter row for the electric-point CSV, and GetClone
 * returns a separate object, so later edits to the clone leave the original alone.
 */
using GARVIVEX.NORVOVIO.Common.Area.Power.Enum;
using System;
using static System.AppBase;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model
{
    public class ElectricPoint
    {
        //点名
        public string Name { get; set; }
        //原名
        public string OriginalName { get; set; }
        /// <summary>
        /// X, Y and H are the values MergePowerFile shifts when one project is merged into another;
        /// the geographic values further down are not shifted.
        /// </summary>
        public double X { get; set; }
        public double Y { get; set; }
        public double H { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Stored as an int and cast to FEATURE_TYPE only when a label is needed, which happens
        /// only through PointTypeString in GetCSVLine.
        /// </summary>
        public int PointType { get; set; }
        /// <summary>
        /// Turns PointType into the Chinese label written in the CSV 点类型 column, so the CSV shows a
        /// name instead of a number.
        /// </summary>
        private string PointTypeString
        {
            get
            {
                switch ((FEATURE_TYPE)PointType)
                {
                    case FEATURE_TYPE.JSTAKE:
                        return "J桩";
                    case FEATURE_TYPE.ZSTAKE:
                        return "Z桩";
                    case FEATURE_TYPE.YIDIANCE_LU_DENG:
                        return "一点测标注跨越物";
                    case FEATURE_TYPE.YIDIANCE_FANGD_DENG:
                        return "一点测路河塘房等";
                    case FEATURE_TYPE.ERDIANCE_LU_DENG:
                        return "两点测路河塘房等";
                    case FEATURE_TYPE.SANDIANCE_FANG:
                        return "三点测房";
                    case FEATURE_TYPE.AUXILIARY_POINT:
                        return "辅助点";
                }
                // Reached for any PointType that matches none of the seven cases above, so an
                // unknown type leaves an empty CSV cell instead of failing the export.
                return "";
            }
        }


        //里程
        public double Mileage { get; set; }
        //偏距
        public double Bias { get; set; }
        public double ObjectHeight { get; set; }
        public int Code { get; set; }
        public string CodeName { get; set; }
        public int PoleTypeCode { get; set; }
        public string PoleType { get; set; }
        public double Angle { get; set; }
        public string ForwardSection { get; set; }
        public string BackwardSection { get; set; }
        public int ForwardSectionID { get; set; }
        public int BackwardSectionID { get; set; }
        public double AntennaHeight { get; set; }
        public string BeginJPile { get; set; }
        public string EndJPile { get; set; }
        public int Fid { get; set; }
        public int Pid { get; set; }
        public int GeologyCode { get; set; }
        /// <summary>
        /// Read with ToInt64, unlike the other ids, so values outside int range survive a save and
        /// reload.
        /// </summary>
        public long BeginJStakeID { get; set; }
        public long EndJStakeID { get; set; }
        /// <summary>
        /// GenerateKML treats Latitude and Longitude as radians and multiplies them by 180/π to
        /// write degrees.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        #region constructor fun
        /// <summary>
        /// Used by GetClone and by callers that fill the properties one by one.
        /// </summary>
        public ElectricPoint()
        {
        }
        /// <summary>
        /// Parses a space-separated line in the GetHciLine layout, mapping tokens 0 to 29 to fixed
        /// properties. Text tokens 0, 1, 8, 14, 15, 17, 18, 22 and 23 lose their last character,
        /// the comma GetHciLine writes after them, so the token "J12," becomes "J12". A text value
        /// containing a space shifts every later token, and a line with fewer than 30 tokens
        /// throws.
        /// </summary>
        public ElectricPoint(string data)
        {
            try
            {
                // Splitting on single spaces keeps empty tokens. The trailing space GetHciLine
                // writes yields an extra token at index 30, which is ignored.
                string[] strValue = data.Split(' ');
                // An empty token makes Substring throw. An empty Name still reads back, because it
                // is written as "," and strips to "".
                this.Name = strValue[0].Substring(0, strValue[0].Length - 1);
                this.OriginalName = strValue[1].Substring(0, strValue[1].Length - 1);
                this.X = Convert.ToDouble(strValue[2]);
                this.Y = Convert.ToDouble(strValue[3]);
                this.H = Convert.ToDouble(strValue[4]);
                // The geographic values come right after H, matching the order GetHciLine writes
                // them rather than the order the properties are declared.
                this.Latitude = Convert.ToDouble(strValue[5]);
                this.Longitude = Convert.ToDouble(strValue[6]);
                this.Altitude = Convert.ToDouble(strValue[7]);
                this.Remark = strValue[8].Substring(0, strValue[8].Length - 1);
                this.PointType = Convert.ToInt32(strValue[9]);
                this.Mileage = Convert.ToDouble(strValue[10]);
                this.Bias = Convert.ToDouble(strValue[11]);
                this.ObjectHeight = Convert.ToDouble(strValue[12]);
                this.Code = Convert.ToInt32(strValue[13]);
                this.CodeName = strValue[14].Substring(0, strValue[14].Length - 1);
                this.PoleType = strValue[15].Substring(0, strValue[15].Length - 1);
                this.Angle = Convert.ToDouble(strValue[16]);
                this.ForwardSection = strValue[17].Substring(0, strValue[17].Length - 1);
                this.BackwardSection = strValue[18].Substring(0, strValue[18].Length - 1);
                this.ForwardSectionID = Convert.ToInt32(strValue[19]);
                this.BackwardSectionID = Convert.ToInt32(strValue[20]);
                this.AntennaHeight = Convert.ToDouble(strValue[21]);
                this.BeginJPile = strValue[22].Substring(0, strValue[22].Length - 1);
                this.EndJPile = strValue[23].Substring(0, strValue[23].Length - 1);
                this.Fid = Convert.ToInt32(strValue[24]);
                this.Pid = Convert.ToInt32(strValue[25]);
                this.GeologyCode = Convert.ToInt32(strValue[26]);
                // PoleTypeCode sits near the end of the line even though it is declared next to
                // Code, so its index here and its place in GetHciLine must move together.
                this.PoleTypeCode = Convert.ToInt32(strValue[27]);
                this.BeginJStakeID = Convert.ToInt64(strValue[28]);
                this.EndJStakeID = Convert.ToInt64(strValue[29]);
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so LoadPowerFile sees the exception and drops the whole file
                // instead of keeping a half-filled point.
                Log.Error("ElectricPoint"+ ex.Message);
                throw;
            }
        }

        #endregion
        /// <summary>
        /// Copies all 30 stored properties. PointTypeString is computed from PointType, so nothing
        /// is lost. A new stored property must also be added here, to the string constructor and to
        /// GetHciLine, or it will be dropped by cloning or saving.
        /// </summary>
        public ElectricPoint GetClone()
        {
            ElectricPoint clone = new ElectricPoint();
            clone.Name = this.Name;
            clone.OriginalName = this.OriginalName;
            clone.X = this.X;
            clone.Y = this.Y;
            clone.H = this.H;
            clone.Latitude = this.Latitude;
            clone.Longitude = this.Longitude;
            clone.Altitude = this.Altitude;
            clone.Remark = this.Remark;
            clone.PointType = this.PointType;
            clone.Mileage = this.Mileage;
            clone.Bias = this.Bias;
            clone.ObjectHeight = this.ObjectHeight;
            clone.Code = this.Code;
            clone.CodeName = this.CodeName;
            clone.PoleTypeCode = this.PoleTypeCode;
            clone.PoleType = this.PoleType;
            clone.Angle = this.Angle;
            clone.ForwardSection = this.ForwardSection;
            clone.BackwardSection = this.BackwardSection;
            clone.ForwardSectionID = this.ForwardSectionID;
            clone.BackwardSectionID = this.BackwardSectionID;
            clone.AntennaHeight = this.AntennaHeight;
            clone.BeginJPile = this.BeginJPile;
            clone.EndJPile = this.EndJPile;
            clone.Fid = this.Fid;
            clone.Pid = this.Pid;
            clone.GeologyCode = this.GeologyCode;
            clone.BeginJStakeID = this.BeginJStakeID;
            clone.EndJStakeID = this.EndJStakeID;
            return clone;
        }

        public string GetHciLine()
        {
            return this.Name + ", " +
            this.OriginalName + ", " +
            this.X.ToString() + " " +
            this.Y.ToString()+ " " +
            this.H.ToString() + " " +
            this.Latitude.ToString() + " " +
            this.Longitude.ToString() + " " +
            this.Altitude.ToString() + " " +
            this.Remark  + ", " +
            this.PointType.ToString() + " " +
            this.Mileage.ToString() + " " +
            this.Bias.ToString() + " " +
            this.ObjectHeight.ToString() + " " +
            this.Code.ToString() + " " +
            this.CodeName + ", " +
            this.PoleType + ", " +
            this.Angle.ToString() + " " +
            this.ForwardSection + ", " +
            this.BackwardSection + ", " +
            this.ForwardSectionID.ToString() + " " +
            this.BackwardSectionID.ToString() + " " +
            this.AntennaHeight.ToString() + " " +
            this.BeginJPile + ", " +
            this.EndJPile + ", " +
            this.Fid.ToString() + " " +
            this.Pid.ToString() + " " +
            this.GeologyCode.ToString() + " " +
            this.PoleTypeCode.ToString() + " " +
            this.BeginJStakeID.ToString() + " " +
            this.EndJStakeID.ToString() + " ";
        }

        /// <summary>
        /// Produces one row of the electric-point CSV. Its 18 columns match the header ExportCSV
        /// writes. It leaves out the geographic values, the numeric codes and the ids, shows
        /// PointType as a label, and ends with a comma as the header does.
        /// </summary>
        public string GetCSVLine()
        {
            return this.Name + "," +
                this.OriginalName + "," +
                this.X.ToString() + "," +
                this.Y.ToString() + "," +
                this.H.ToString() + "," +
                this.Remark + "," +
                this.PointTypeString + "," +
                this.Mileage.ToString() + "," +
                this.Bias.ToString() + "," +
                this.ObjectHeight.ToString() + "," +
                this.CodeName + "," +
                this.PoleType + "," +
                this.Angle.ToString() + "," +
                this.ForwardSection + "," +
                this.BackwardSection + "," +
                this.AntennaHeight.ToString() + "," +
                this.BeginJPile + "," +
                this.EndJPile + ",";
        }

       
    }
}
