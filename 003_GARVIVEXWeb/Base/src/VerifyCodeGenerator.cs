/*
 * Draws a login captcha. It picks Length random characters, renders them with noise lines and dots
 * onto a Bitmap, and hands the text back through an out parameter so the caller can keep it for
 * comparison.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 登录验证码图片
    /// </summary>
    public class VerifyCodeGenerator
    {
        private const string Chars = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";
        /// <summary>
        /// One Random is shared by all instances; every use is under lock (random) because Random
        /// is not thread-safe.
        /// </summary>
        private static readonly Random random = new Random();

        public int Length { get; set; } = 4;
        public int Width { get; set; } = 90;
        public int Height { get; set; } = 32;

        /// <summary>
        /// 生成验证码图片，code 返回验证码文本
        /// </summary>
        public Image CreateVerifyCode(out string code)
        {
            var chars = new char[Length];
            lock (random)
            {
                for (int i = 0; i < Length; i++)
                    chars[i] = Chars[random.Next(Chars.Length)];
            }
            code = new string(chars);

            // The caller owns the returned Bitmap and must dispose it.
            var bmp = new Bitmap(Width, Height);
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, Height * 0.5f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                lock (random)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        // Light colours (150 to 229 per channel) keep these lines behind the
                        // darker text drawn next.
                        using (var pen = new Pen(Color.FromArgb(random.Next(150, 230), random.Next(150, 230), random.Next(150, 230))))
                            g.DrawLine(pen, random.Next(Width), random.Next(Height), random.Next(Width), random.Next(Height));
                    }
                    // With the defaults, step = 90 / 5 = 18, so characters start at x = 9, 27, 45
                    // and 63, each lifted by a random 0 to 7 pixels.
                    var step = (float)Width / (Length + 1);
                    for (int i = 0; i < Length; i++)
                    {
                        using (var brush = new SolidBrush(Color.FromArgb(random.Next(0, 120), random.Next(0, 120), random.Next(0, 120))))
                            g.DrawString(chars[i].ToString(), font, brush, step * (i + 0.5f), random.Next(0, Height / 4));
                    }
                    // With the defaults this draws 90 * 32 / 40 = 72 random-coloured dots.
                    for (int i = 0; i < Width * Height / 40; i++)
                        bmp.SetPixel(random.Next(Width), random.Next(Height), Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                }
                g.DrawRectangle(Pens.Silver, 0, 0, Width - 1, Height - 1);
            }
            return bmp;
        }
    }
}
