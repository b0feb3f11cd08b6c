/*
 * Holds two lookup tables from pole-type numbers 1 to 41 to display strings of the form
 * "N--[code]", and picks one by a dataType argument: 0 selects the first table, 1 the second, and
 * any other value selects neither. The constructor fills both tables with identical entries. Each
 * query method branches on dataType the same way, so an unknown dataType gives the same empty
 * list, empty string or -1 as a missing key or name.
 */
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.Area.Power.Model.Config
{
    public class PoleTypeMap
    {
        /// <summary>
        /// Table used when dataType is 0.
        /// </summary>
        private Dictionary<int, string> _poletypesSyneVia = new Dictionary<int, string>();
        /// <summary>
        /// Table used when dataType is 1; it is filled with the same 41 entries as the table above.
        /// </summary>
        private Dictionary<int, string> _poletypeValsato = new Dictionary<int, string>();

        /// <summary>
        /// Both tables are complete once construction returns, so the query methods need no further
        /// setup call.
        /// </summary>
        public PoleTypeMap()
        {
            
            InitPoleType();
        }

        //1--[i] 2--[ij] 3--[ijj] 4--[lij] 5--[lijj]  6--[llijj] 7--[t] 8--[t2] 9--[t3] 10--[t4] 11--[t6] 
        //12--[t8] 13--[t111] 14--[t000] 15--[f] 16--[f22] 17--[f32] 18--[f42] 19--[f44] 20--[f84] 21--[f88] 
        //22--[f1113] 23--[f1114] 24--[f0003] 25--[f0004] 26--[e] 27--[e442] 28--[e882] 29--[e888] 30--[y] 
        //31--[s] 32--[h] 33--[hh] 34--[zl] 35--[b] 36--[shl] 37--[yt4] 38--[yt2] 39--[sh] 40--[hl] 41--[mt]

        private void InitPoleType()
        {
            // Each table is cleared before it is filled, so Add does not throw on duplicate keys
            // if this runs again.
            _poletypesSyneVia.Clear();
            // Every display string starts with its own key, so the number is visible in a list;
            // for example, key 7 maps to "7--[t]".
            _poletypesSyneVia.Add(1, "1--[i]");
            _poletypesSyneVia.Add(2, "2--[ij]");
            _poletypesSyneVia.Add(3, "3--[ijj]");
            _poletypesSyneVia.Add(4, "4--[lij]");
            _poletypesSyneVia.Add(5, "5--[lijj]");
            _poletypesSyneVia.Add(6, "6--[llijj]");
            _poletypesSyneVia.Add(7, "7--[t]");
            _poletypesSyneVia.Add(8, "8--[t2]");
            _poletypesSyneVia.Add(9, "9--[t3]");
            _poletypesSyneVia.Add(10, "10--[t4]");
            _poletypesSyneVia.Add(11, "11--[t6]");
            _poletypesSyneVia.Add(12, "12--[t8]");
            _poletypesSyneVia.Add(13, "13--[t111]");
            _poletypesSyneVia.Add(14, "14--[t000]");
            _poletypesSyneVia.Add(15, "15--[f]");
            _poletypesSyneVia.Add(16, "16--[f22]");
            _poletypesSyneVia.Add(17, "17--[f32]");
            _poletypesSyneVia.Add(18, "18--[f42]");
            _poletypesSyneVia.Add(19, "19--[f44]");
            _poletypesSyneVia.Add(20, "20--[f84]");
            _poletypesSyneVia.Add(21, "21--[f88]");
            _poletypesSyneVia.Add(22, "22--[f1113]");
            _poletypesSyneVia.Add(23, "23--[f1114]");
            _poletypesSyneVia.Add(24, "24--[f0003]");
            _poletypesSyneVia.Add(25, "25--[f0004]");
            _poletypesSyneVia.Add(26, "26--[e]");
            _poletypesSyneVia.Add(27, "27--[e442]");
            _poletypesSyneVia.Add(28, "28--[e882]");
            _poletypesSyneVia.Add(29, "29--[e888]");
            _poletypesSyneVia.Add(30, "30--[y]");
            _poletypesSyneVia.Add(31, "31--[s]");
            _poletypesSyneVia.Add(32, "32--[h]");
            _poletypesSyneVia.Add(33, "33--[hh]");
            _poletypesSyneVia.Add(34, "34--[zl]");
            _poletypesSyneVia.Add(35, "35--[b]");
            _poletypesSyneVia.Add(36, "36--[shl]");
            _poletypesSyneVia.Add(37, "37--[yt4]");
            _poletypesSyneVia.Add(38, "38--[yt2]");
            _poletypesSyneVia.Add(39, "39--[sh]");
            _poletypesSyneVia.Add(40, "40--[hl]");
            _poletypesSyneVia.Add(41, "41--[mt]");

            _poletypeValsato.Clear();
             _poletypeValsato.Clear();
            _poletypeValsato.Add(1, "1--[i]");
            _poletypeValsato.Add(2, "2--[ij]");
            _poletypeValsato.Add(3, "3--[ijj]");
            _poletypeValsato.Add(4, "4--[lij]");
            _poletypeValsato.Add(5, "5--[lijj]");
            _poletypeValsato.Add(6, "6--[llijj]");
            _poletypeValsato.Add(7, "7--[t]");
            _poletypeValsato.Add(8, "8--[t2]");
            _poletypeValsato.Add(9, "9--[t3]");
            _poletypeValsato.Add(10, "10--[t4]");
            _poletypeValsato.Add(11, "11--[t6]");
            _poletypeValsato.Add(12, "12--[t8]");
            _poletypeValsato.Add(13, "13--[t111]");
            _poletypeValsato.Add(14, "14--[t000]");
            _poletypeValsato.Add(15, "15--[f]");
            _poletypeValsato.Add(16, "16--[f22]");
            _poletypeValsato.Add(17, "17--[f32]");
            _poletypeValsato.Add(18, "18--[f42]");
            _poletypeValsato.Add(19, "19--[f44]");
            _poletypeValsato.Add(20, "20--[f84]");
            _poletypeValsato.Add(21, "21--[f88]");
            _poletypeValsato.Add(22, "22--[f1113]");
            _poletypeValsato.Add(23, "23--[f1114]");
            _poletypeValsato.Add(24, "24--[f0003]");
            _poletypeValsato.Add(25, "25--[f0004]");
            _poletypeValsato.Add(26, "26--[e]");
            _poletypeValsato.Add(27, "27--[e442]");
            _poletypeValsato.Add(28, "28--[e882]");
            _poletypeValsato.Add(29, "29--[e888]");
            _poletypeValsato.Add(30, "30--[y]");
            _poletypeValsato.Add(31, "31--[s]");
            _poletypeValsato.Add(32, "32--[h]");
            _poletypeValsato.Add(33, "33--[hh]");
            _poletypeValsato.Add(34, "34--[zl]");
            _poletypeValsato.Add(35, "35--[b]");
            _poletypeValsato.Add(36, "36--[shl]");
            _poletypeValsato.Add(37, "37--[yt4]");
            _poletypeValsato.Add(38, "38--[yt2]");
            _poletypeValsato.Add(39, "39--[sh]");
            _poletypeValsato.Add(40, "40--[hl]");
            _poletypeValsato.Add(41, "41--[mt]");
        }
     

       
       /// <summary>
       /// Returns a new list on each call, so callers may change it without touching the tables;
       /// names come in the dictionary's enumeration order.
       /// </summary>
       public List<string> GetStringList(int dataType)
       {
           List<string> strings = new List<string>();
           // dataType 0 or 1 picks a table; any other value leaves the list empty.
           if(dataType==0)
           {
               foreach (var data in _poletypesSyneVia)
               {
                   strings.Add(data.Value);
               }
           }
           else if(dataType == 1)
           {
               foreach (var data in _poletypeValsato)
               {
                   strings.Add(data.Value);
               }
           }

           return strings;
       }

       /// <summary>
       /// Gets the display string for a key in the chosen table; for example, (1, 7) gives
       /// "7--[t]", while a missing key or an unknown dataType gives "".
       /// </summary>
       public string GetPoleTypeName(int dataType, int key)
       {
           string v = "";
           if (dataType == 0)
           {
               // On a miss, TryGetValue sets v to null, so the code returns "" explicitly rather
               // than returning v.
               if (_poletypesSyneVia.TryGetValue(key, out v))
               {
                   return v;
               }
           }
           else if (dataType == 1)
           {
               if (_poletypeValsato.TryGetValue(key, out v))
               {
                   return v;
               }
           }
           return "";
       }
       /// <summary>
       /// Reverse lookup by a linear scan with an exact, case-sensitive comparison of the whole
       /// string: (0, "7--[t]") gives 7, but (0, "t") or (0, "7") gives -1, as does an unknown
       /// dataType.
       /// </summary>
       public int GetPoleTypeKey(int dataType, string name)
       {
           int v = -1;
           if (dataType == 0)
           {
               foreach(var data in _poletypesSyneVia)
               {
                   if(data.Value == name)
                   {
                       // The first entry whose value matches wins; because the values are unique,
                       // it is the only match.
                       return data.Key;
                   }
               }
           }
           else if (dataType == 1)
           {
               // Same scan over the second table; since both tables hold the same strings, a name
               // gives the same key for dataType 0 and 1.
               foreach (var data in _poletypeValsato)
               {
                 
                       if (data.Value == name)
                       {
                           return data.Key;
                       }
               }
           }
           return v;
       }

    }
}
