/*
 * Keeps two fixed integer lookup tables, one for projection IDs and one for ellipsoid or
 * geographic coordinate system IDs, both filled by the constructor. The FromGARVIVEX methods are
 * direct dictionary lookups on the key. The FromEGIS methods scan the values and return the first
 * matching key. Every lookup returns -1 when nothing matches, and nothing outside the constructor
 * changes the tables.
 */
using System.Collections.Generic;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    ///     投影系和坐标系对应表，实现CHC投影系、坐标系和EGIS投影系、坐标系的相互匹配.
    /// </summary>
    public class CoordianteMap
    {
        /// <summary>
        /// Projection table keyed by the GARVIVEX-side ID. Its values are not unique: 6 and 104
        /// both map to 43012, 17, 18 and 24 all map to 43004, and 31 and 113 both map to 43031.
        /// </summary>
        private Dictionary<int, int> _projectionTypeFromGARVIVEX = new Dictionary<int, int>();
        /// <summary>
        /// Ellipsoid table for keys 0 to 4. Its values are all distinct, so each value maps back to
        /// exactly one key.
        /// </summary>
        private Dictionary<int, int> _ellipsoidTypeFromGARVIVEX = new Dictionary<int, int>();

        public CoordianteMap()
        {
            // Both tables must be filled here, before any Get method runs, because nothing else
            // populates them.
            InitProjectionTypeFromGARVIVEX();
            InitGeoCoordTypeFromGARVIVEX();
        }

        private void InitProjectionTypeFromGARVIVEX()
        {
            // Clearing first lets the table be rebuilt without Add throwing on a key that is
            // already present.
            _projectionTypeFromGARVIVEX.Clear();
            _projectionTypeFromGARVIVEX.Add(0, 43007);
            _projectionTypeFromGARVIVEX.Add(1, 43032);
            _projectionTypeFromGARVIVEX.Add(100, 43017);
            _projectionTypeFromGARVIVEX.Add(2, 43024);
            _projectionTypeFromGARVIVEX.Add(4, 43028);
            _projectionTypeFromGARVIVEX.Add(31, 43031);
            _projectionTypeFromGARVIVEX.Add(101, 43015);
            _projectionTypeFromGARVIVEX.Add(102, 43014);
            _projectionTypeFromGARVIVEX.Add(103, 43013);
            _projectionTypeFromGARVIVEX.Add(6, 43012);
            _projectionTypeFromGARVIVEX.Add(104, 43012);
            _projectionTypeFromGARVIVEX.Add(7, 43010);
            _projectionTypeFromGARVIVEX.Add(105, 43027);
            _projectionTypeFromGARVIVEX.Add(8, 43002);
            _projectionTypeFromGARVIVEX.Add(106, 43016);
            _projectionTypeFromGARVIVEX.Add(40, 43005);
            _projectionTypeFromGARVIVEX.Add(13, 43036);
            _projectionTypeFromGARVIVEX.Add(41, 43044);
            _projectionTypeFromGARVIVEX.Add(15, 43033);
            _projectionTypeFromGARVIVEX.Add(14, 43020);
            _projectionTypeFromGARVIVEX.Add(107, 43023);
            _projectionTypeFromGARVIVEX.Add(17, 43004);
            _projectionTypeFromGARVIVEX.Add(18, 43004);
            _projectionTypeFromGARVIVEX.Add(24, 43004);
            _projectionTypeFromGARVIVEX.Add(20, 43003);
            _projectionTypeFromGARVIVEX.Add(21, 43009);
            _projectionTypeFromGARVIVEX.Add(108, 43035);
            _projectionTypeFromGARVIVEX.Add(109, 43001);
            _projectionTypeFromGARVIVEX.Add(28, 43021);
            _projectionTypeFromGARVIVEX.Add(110, 43022);
            _projectionTypeFromGARVIVEX.Add(111, 43030);
            _projectionTypeFromGARVIVEX.Add(112, 43040);
            _projectionTypeFromGARVIVEX.Add(29, 43008);
            _projectionTypeFromGARVIVEX.Add(32, 43006);
            _projectionTypeFromGARVIVEX.Add(113, 43031);
            _projectionTypeFromGARVIVEX.Add(36, 43029);
            _projectionTypeFromGARVIVEX.Add(114, 43018);
            _projectionTypeFromGARVIVEX.Add(115, 43019);
            // -1 is a real key here, so a reverse lookup of 43000 returns -1, the same value
            // returned when nothing matches.
            _projectionTypeFromGARVIVEX.Add(-1, 43000);
        }

        private void InitGeoCoordTypeFromGARVIVEX()
        {
            _ellipsoidTypeFromGARVIVEX.Clear();
            _ellipsoidTypeFromGARVIVEX.Add(0, 4326);
            _ellipsoidTypeFromGARVIVEX.Add(1, 4214);
            _ellipsoidTypeFromGARVIVEX.Add(2, 37312);
            _ellipsoidTypeFromGARVIVEX.Add(3, 37313);
            _ellipsoidTypeFromGARVIVEX.Add(4, 4322);
        }

        /// <summary>
        ///     从CHC坐标系ID找到相应的系统的投影系；
        /// </summary>
        /// <param name="i">CHC投影系ID</param>
        public int GetProjectionTypeFromGARVIVEX(int i)
        {
            // TryGetValue leaves result at 0 on a miss, so the explicit -1 is what callers see.
            // For example, key 100 gives 43017 and key 3 gives -1.
            var result = 0;
            var value = _projectionTypeFromGARVIVEX.TryGetValue(i, out result);
            if (!value)
            {
                return -1;
            }
            return result;
        }

        /// <summary>
        ///     从系统的投影系返回CHC坐标系ID；
        /// </summary>
        /// <param name="i">系统投影系ID</param>
        public int GetProjectionTypeFromEGIS(int i)
        {
            // This is a linear scan over the values. Where several keys share a value, the key
            // returned is whichever one the dictionary's enumeration reaches first; 43004, for
            // instance, comes back as one of 17, 18 or 24.
            foreach (var srsItem in _projectionTypeFromGARVIVEX)
            {
                if (srsItem.Value.Equals(i))
                {
                    return srsItem.Key;
                }
            }
            return -1;
        }

        /// <summary>
        ///     从CHC坐标系ID找到相应的EGIS系统的椭球参数；
        /// </summary>
        /// <param name="i">CHC坐标系ID</param>
        public int GetEllipsoidTypeFromGARVIVEX(int i)
        {
            // Key 2 gives 37312, while a key not in the table, such as 5, gives -1.
            var result = 0;
            var value = _ellipsoidTypeFromGARVIVEX.TryGetValue(i, out result);
            if (!value)
            {
                return -1;
            }
            return result;
        }

        /// <summary>
        ///     从EGIS系统的椭球参数返回CHC坐标系ID；
        /// </summary>
        /// <param name="i">EGIS系统坐标系ID</param>
        public int GetEllipsoidTypeFromEGIS(int i)
        {
            // Because the values are distinct, at most one key can match. For example, 4214
            // returns 1.
            foreach (var geogcsItem in _ellipsoidTypeFromGARVIVEX)
            {
                if (geogcsItem.Value.Equals(i))
                {
                    return geogcsItem.Key;
                }
            }
            return -1;
        }
    }
}
