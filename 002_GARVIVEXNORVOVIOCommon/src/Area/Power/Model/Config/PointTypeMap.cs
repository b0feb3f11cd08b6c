/*
 * Maps integer point-type codes to fixed display names in both directions, using a seven-entry
 * table that the constructor loads. A lookup by code returns an empty string on a miss, and a
 * lookup by name returns -1. GetStringList copies the names in the dictionary's enumeration order.
 */
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Config
{
    /// <summary>
    /// 用于处理点类型
    /// </summary>
    public class PointTypeMap
    { 
        private Dictionary<int, string> _pointTypes = new Dictionary<int,string>();
       
       public PointTypeMap()
        { 
            InitPointType();
        }

       private void InitPointType()
       {
           // Clearing first keeps Add from throwing on a duplicate key if the table is ever loaded
           // again.
           _pointTypes.Clear();
           _pointTypes.Add(1000,"Z桩");
           _pointTypes.Add(1001,"J桩");
           _pointTypes.Add(11001,"一点测标注跨越物");
           _pointTypes.Add(11002,"一点测路河塘房等");
           _pointTypes.Add(11004,"两点测路河塘房等");
           _pointTypes.Add(11006,"三点测房");
           _pointTypes.Add(11007,"辅助点");
       }

       public string GetPointTypeName(int key)
       {
           string v = "";
           if(_pointTypes.TryGetValue(key,out v))
           {
               return v;
           }
           return "";
       }

       /// <summary>
       /// Linear scan with exact, case-sensitive string equality; the code of the first matching
       /// entry is returned.
       /// </summary>
       public int GetPointTypeKey(string name)
       {
           int v = -1;
           foreach(var data in _pointTypes)
           {
               if(data.Value == name)
               {
                   return data.Key;
               }
           }
           return v;
       }

       public List<string> GetStringList()
       {
           List<string> strings = new List<string>();
           foreach (var data in _pointTypes)
           {
               strings.Add(data.Value);
           }
           return strings;
       }
    }
}
