/*
 * Docked chart of the number of satellites observed in each epoch of one observation file:
 * one stacked column per epoch, GPS, GLONASS, BeiDou and Galileo in their own colours, with the
 * count axis on the left and the first and last epoch under the time axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveLio.Properties;

namespace BriveLio
{
    /// <summary>
    /// SetSatNums copies the records and asks for a repaint; OnPaint rebuilds the whole picture
    /// from that copy each time, so the chart has no other drawing state.
    /// </summary>
    public class SatNumChart : DockForm
    {
        private readonly List<SatelliteVisibility> listSatNums = new List<SatelliteVisibility>();
        /// <summary>
        /// brushes, systems and the array from Counts are matched by index, so colour, legend name
        /// and count stay paired only while all three keep the same length and order.
        /// </summary>
        private readonly Brush[] brushes = { Brushes.Blue, Brushes.Green, Brushes.Red, Brushes.Orange };
        private readonly string[] systems = { "GPS", "GLONASS", "BDS", "Galileo" };
        private readonly Font titleFont = new Font(FontFamily.GenericSansSerif, 12F, FontStyle.Bold);
        /// <summary>
        /// The left margin leaves room for the count labels drawn 25 px left of the frame; the top
        /// margin holds the title at y 8 and the legend at y 36.
        /// </summary>
        private const int paddingLeft = 50;
        private const int paddingTop = 60;
        private const int paddingRight = 20;
        private const int paddingBottom = 40;

        public SatNumChart()
        {
            Text = Resources.strSvNum;
            TabText = Text;
            BackColor = Color.White;
            DoubleBuffered = true;
            // The layout depends on ClientSize, so every resize must repaint.
            ResizeRedraw = true;
        }

        /// <summary>
        /// The counts to draw, one record per epoch; null clears the chart.
        /// </summary>
        public void SetSatNums(List<SatelliteVisibility> satNums)
        {
            // The records are copied, so later changes to the caller's list do not reach the chart
            // until SetSatNums is called again.
            listSatNums.Clear();
            if (satNums != null)
                listSatNums.AddRange(satNums);
            Invalidate();
        }

        private static int[] Counts(SatelliteVisibility v)
        {
            return new int[] { v.nGPS, v.nGLO, v.nBDS, v.nGAL };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            g.DrawString(Text, titleFont, Brushes.Black, paddingLeft, 8);

            // legend
            float x = paddingLeft;
            for (int s = 0; s < systems.Length; s++)
            {
                g.FillRectangle(brushes[s], x, 36, 12, 12);
                g.DrawString(systems[s], Font, Brushes.Black, x + 14, 34);
                // The next legend entry starts 20 px after this one's text: 12 px swatch, 2 px
                // gap, 6 px spacing.
                x += 20 + g.MeasureString(systems[s], Font).Width;
            }

            Rectangle frame = new Rectangle(paddingLeft, paddingTop, ClientSize.Width - paddingLeft - paddingRight,
                ClientSize.Height - paddingTop - paddingBottom);
            // With a client area smaller than the margins, e.g. 60 px wide gives 60 − 50 − 20 =
            // −10, only the title and legend are drawn.
            if (frame.Width <= 0 || frame.Height <= 0)
                return;
            g.DrawRectangle(Pens.Black, frame);
            if (listSatNums.Count == 0)
                return;

            // Starting at 1 keeps top at least 5, so perSat is never a division by zero, even when
            // every epoch counts zero satellites.
            int max = 1;
            foreach (SatelliteVisibility v in listSatNums)
            {
                int sum = 0;
                foreach (int n in Counts(v))
                    sum += n;
                max = Math.Max(max, sum);
            }
            // count axis in steps of 5
            int top = (max + 4) / 5 * 5;
            // E.g. a frame 250 px high with top 25 gives 10 px per satellite.
            float perSat = frame.Height / (float)top;
            for (int n = 0; n <= top; n += 5)
            {
                float y = frame.Bottom - n * perSat;
                g.DrawLine(Pens.LightGray, frame.Left, y, frame.Right, y);
                g.DrawString(n.ToString(), Font, Brushes.Black, frame.Left - 25, y - Font.Height / 2);
            }

            // With more epochs than frame pixels, perEpoch falls below 1 px; columns then overlap,
            // drawn at least 1 px wide below.
            float perEpoch = frame.Width / (float)listSatNums.Count;
            for (int i = 0; i < listSatNums.Count; i++)
            {
                float left = frame.Left + i * perEpoch;
                float bottom = frame.Bottom;
                int[] counts = Counts(listSatNums[i]);
                for (int s = 0; s < counts.Length; s++)
                {
                    // Segments stack from the bottom up in GPS, GLONASS, BDS, Galileo order:
                    // counts 8, 5, 3, 0 at 10 px each fill 80, 50 and 30 px, and the zero-height
                    // Galileo segment is skipped.
                    float h = counts[s] * perSat;
                    if (h > 0)
                        g.FillRectangle(brushes[s], left, bottom - h, Math.Max(perEpoch, 1f), h);
                    bottom -= h;
                }
            }

            // time axis: first and last epoch
            SatelliteVisibility first = listSatNums[0];
            SatelliteVisibility last = listSatNums[listSatNums.Count - 1];
            // The time labels appear only when both the first and last records carry an epoch.
            if (first.epoch != null && last.epoch != null)
            {
                string end = last.epoch.datetime.ToString("yyyy-MM-dd HH:mm:ss");
                g.DrawString(first.epoch.datetime.ToString("yyyy-MM-dd HH:mm:ss"), Font, Brushes.Black, frame.Left, frame.Bottom + 4);
                // The last epoch is right-aligned to the frame edge by subtracting its measured
                // width.
                g.DrawString(end, Font, Brushes.Black, frame.Right - g.MeasureString(end, Font).Width, frame.Bottom + 4);
            }
        }
    }
}
