/*
 * Holds one cross-section point and converts it to and from text the same way ElectricPoint does.
 * The string constructor reads the nine space-separated tokens GetHciLine writes and strips the
 * trailing comma from text fields. GetCSVLine gives the row for the section-point CSV, and
 * GetClone copies every property.
 */
using System;
using static System.AppBase;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model
{
    public class SectionPoint
    {
        //点名
        public string Name { get; set; } 
        //X
        public double X { get; set; } 
        //Y
        public double Y { get; set; } 
        //高
        public double H { get; set; }
        public string Code { get; set; }
        public double DisBias { get; set; }
        public double DisHeight { get; set; }
        public string PileName { get; set; }
        public string SectionIndex { get; set; }

        public SectionPoint() { }

        /// <summary>
        /// Expects at least nine tokens. Tokens 0, 4, 7 and 8 are text and lose their last
        /// character, the comma GetHciLine writes after them, so "Z3," becomes "Z3". A failure is
        /// logged and rethrown, which makes LoadPowerFile return null.
        /// </summary>
        public SectionPoint(string data)
        {
            try
            {
                string[] strValue = data.Split(' ');
                this.Name = strValue[0].Substring(0, strValue[0].Length - 1);
                this.X = Convert.ToDouble(strValue[1]);
                this.Y = Convert.ToDouble(strValue[2]);
                this.H = Convert.ToDouble(strValue[3]);
                this.Code = strValue[4].Substring(0, strValue[4].Length - 1);
                this.DisBias = Convert.ToDouble(strValue[5]);
                this.DisHeight = Convert.ToDouble(strValue[6]);
                this.PileName = strValue[7].Substring(0, strValue[7].Length - 1);
                this.SectionIndex = strValue[8].Substring(0, strValue[8].Length - 1);
            }
            catch (Exception ex)
            {
                Log.Error("SectionPoint"+ ex.Message);
                throw;
            }
        }
 
        /// <summary>
        /// Ends with ", ", so a split on spaces leaves an empty tenth token that the constructor
        /// ignores. A text value containing a space would shift every later token when read back.
        /// </summary>
        public string GetHciLine()
        {
            
            return this.Name + ", " +
           this.X.ToString() + " " +
           this.Y.ToString() + " " +
           this.H.ToString() + " " +
           this.Code + ", " +
           this.DisBias.ToString() + " " +
           this.DisHeight.ToString() + " " +
           this.PileName  + ", " +
           this.SectionIndex  + ", ";
        }

        /// <summary>
        /// Gives nine columns in the order of the section-point header ExportCSV writes, ending
        /// with a comma as that header does.
        /// </summary>
        public string GetCSVLine()
        {
            return this.Name + "," +
                this.X.ToString() + "," +
                this.Y.ToString() + "," +
                this.H.ToString() + "," +
                this.Code + "," +
                this.DisBias.ToString() + "," +
                this.DisHeight.ToString() + "," +
                this.PileName  + "," +
                this.SectionIndex  + ",";
        }
        /// <summary>
        /// A new property must also be added here, to the string constructor and to GetHciLine, or
        /// cloning and saving will drop it.
        /// </summary>
        public SectionPoint GetClone()
        {
            SectionPoint clone = new SectionPoint();
            clone.Name = this.Name;
            clone.X = this.X;
            clone.Y = this.Y;
            clone.H = this.H;
            clone.Code = this.Code;
            clone.DisBias = this.DisBias;
            clone.DisHeight = this.DisHeight;
            clone.PileName = this.PileName;
            clone.SectionIndex = this.SectionIndex;
            return clone;
        }
    }
}
