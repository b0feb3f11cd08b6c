/*
 * Supplies static option lists for thematic label settings: localized text alignment choices and
 * the family names of fonts installed on the machine. AlignList rebuilds its list on every read,
 * looking up each display string through ResourceUtils and returning a read-only wrapper. Facename
 * enumerates fonts only on its first read and then returns that same cached list. Neither property
 * depends on the other, so they can be read in any order.
 */
using Garvivex.Gis;
using GARVIVEX.Common;
using System.Collections.Generic;
using System.Drawing.Text;

namespace GARVIVEX.NORVOVIO.Common.GIS
{
    /// <summary>
    /// LayerThematicHelper
    /// </summary>
    public class LayerThematicHelper
    {
        #region 变量

        /// <summary>
        /// Holds the list last built by AlignList; each read replaces it, so it never acts as a
        /// cache.
        /// </summary>
        private static List<ThematicTextAlignInfo> _alignList;

        /// <summary>
        /// Stays null until Facename is first read, then keeps the font names for the life of the
        /// process.
        /// </summary>
        private static List<string> _facename;

        #endregion 变量

        #region 属性

        /// <summary>
        /// 文字对其方式
        /// </summary>
        public static IList<ThematicTextAlignInfo> AlignList
        {
            get
            {
                _alignList = new List<ThematicTextAlignInfo>();
                // Entries go in column order (left, center, right), then the three baseline ones,
                // and consumers see them in this order.
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_TopLeft"), Value = TextAlign.topLeft });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_CenterLeft"), Value = TextAlign.centerLeft });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_BottomLeft"), Value = TextAlign.bottomLeft });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_TopCenter"), Value = TextAlign.topCenter });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_Center"), Value = TextAlign.center });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_BottomCenter"), Value = TextAlign.bottomCenter });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_TopRight"), Value = TextAlign.topRight });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_CenterRight"), Value = TextAlign.centerRight });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_BottomRight"), Value = TextAlign.bottomRight });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_BaselineLeft"), Value = TextAlign.baselineLeft });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_BaselineRight"), Value = TextAlign.baselineRight });
                _alignList.Add(new ThematicTextAlignInfo() { Text = ResourceUtils.GetResourceString("TextAlign_BaselineCenter"), Value = TextAlign.baselineCenter });
                // Callers cannot add or remove entries through the returned wrapper.
                return _alignList.AsReadOnly();
            }
        }

        /// <summary>
        /// 单值专题字体
        /// </summary>
        public static IList<string> Facename
        {
            get
            {
                // Fonts installed after the first read never show up, because the list is built
                // only once.
                if (_facename == null)
                {
                    InstalledFontCollection insFont = new InstalledFontCollection();
                    _facename = new List<string>();
                    foreach (var item in insFont.Families)
                    {
                        _facename.Add(item.Name);
                    }
                }
                // Returns the cached list itself, so any change a caller makes is seen by every
                // later reader.
                return _facename;
            }
        }

        #endregion 属性
    }
}
