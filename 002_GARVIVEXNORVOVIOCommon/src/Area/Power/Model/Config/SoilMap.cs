/*
 * Maps soil-type numbers 1 to 7 to display names that end with their own number in parentheses,
 * such as key 4 to "岩石(4)". The constructor loads the table once. A lookup by number returns "" on
 * a miss, and a lookup by name returns -1.
 */
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Config
{
    public class SoilMap
    {
        private Dictionary<int, string> _soiltypes = new Dictionary<int, string>();

        public SoilMap()
        {
            InitSoil();
        }

        private void InitSoil()
        {
            _soiltypes.Clear();
            _soiltypes.Add(1,"普通土(1)");
            _soiltypes.Add(2, "坚土(2)");
            _soiltypes.Add(3, "松沙土(3)");
            _soiltypes.Add(4, "岩石(4)");
            _soiltypes.Add(5, "泥水(5)");
            _soiltypes.Add(6, "流砂(6)");
            _soiltypes.Add(7, "水坑(7)");
        }


        public List<string> GetStringList(int dataType)
        {
            List<string> strings = new List<string>();
            // Only dataType 1 fills the list; any other value, including 0, returns an empty list.
            if (dataType == 1)
            {
                foreach (var data in _soiltypes)
                {
                    strings.Add(data.Value);
                }
            }
           
            return strings;
        }
        /// <summary>
        /// Needs the full display string, parentheses included; the bare name without "(4)" finds
        /// nothing and returns -1.
        /// </summary>
        public int GetSoilKey(string name)
        {
            int v = -1;
            foreach(var data in _soiltypes)
            {
                if(data.Value == name)
                {
                    return data.Key;
                }
            }
            return v;
        }
       public string GetSoilName(int key)
       {
           string v = "";
           if (_soiltypes.TryGetValue(key, out v))
           {
               return v;
           }
           return "";
       }
    }
}
