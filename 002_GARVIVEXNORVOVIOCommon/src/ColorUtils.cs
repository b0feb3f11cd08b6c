/*
 * Converts colours between WPF's System.Windows.Media.Color and GDI+ System.Drawing.Color channel
 * by channel, and packs a Media colour into one 32-bit integer and back.
 */
using System;
using System.Text;
using System.Drawing;

namespace GARVIVEX.NORVOVIO.Common
{
    /// <summary>
    /// 颜色工具类
    /// </summary>
    public class ColorUtils
    {
        /// <summary>
        /// MediaColor转DrawingColor
        /// </summary>
        public static Color MediaColorTransToDrawingColor(System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A,color.R,color.G,color.B);
        }

        /// <summary>
        /// DrawingColor转MediaColor
        /// </summary>
        public static System.Windows.Media.Color DrawingColorTransToMediaColor(Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// 获取Media颜色对应的MC颜色
        /// </summary>
        public static int GetMCColor(System.Windows.Media.Color color)
        {
            // Bytes go in B, G, R, A order and BitConverter reads them in machine byte order; on a
            // little-endian PC that yields 0xAARRGGBB, so opaque red (A 255, R 255) gives
            // 0xFFFF0000, which is -65536.
            byte[] bs = { color.B, color.G, color.R,color.A };
            return BitConverter.ToInt32(bs, 0);
        }
        /// <summary>
        /// 获取MC颜色对应的Media颜色
        /// </summary>
        public static System.Windows.Media.Color GetColorFromMC(int value)
        {
            var bytes = BitConverter.GetBytes(value);
            // Reads the bytes back in the same order, so GetColorFromMC(GetMCColor(c)) returns c.
            return System.Windows.Media.Color.FromArgb(bytes[3], bytes[2],bytes[1], bytes[0]);
        }
    }
}
