/*
 * Draws a scrollable chart of carrier-phase observation spans across a session, with one row per
 * satellite and up to six colored frequency bands in each row. Callers pass the satellites to
 * SetSatObsPhases, which sizes the scrollable document, and the session ends to SetSession, which
 * set the time scale. OnResize places the chart frame from the client width. OnPaint renders the
 * title with its legend, the start and end time labels and the satellite rows into an off-screen
 * bitmap, then copies that bitmap to the window. All drawing steps share the layout fields
 * hPerSat, frameRectangle and docRectangle, so AdjustHPerSat must set hPerSat before satellites
 * are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using GNSSBase;
using GNSSBase.BaseCls;
using System.Resources;
using BriveLio.Properties;
namespace BriveLio
{
    /// <summary>
    /// Description of ObsPhaseChart.
    /// </summary>
    public class ObsPhaseChart : DockForm
    {
        /// <summary>
        /// Sets how many bands each satellite row holds and draws; band k is drawn only when nFreq
        /// is greater than k. AdjustHPerSat derives the row height from it.
        /// </summary>
        private int nFreq = 6; // number of frequencies, 0 to 6
        /// <summary>
        /// Starts at 10 and is overwritten in the constructor by AdjustHPerSat; with the default
        /// six bands it becomes 34.
        /// </summary>
        private float hPerSat = 10.0f; // height per satellite
        private float hPerL   =  4.0f; // height per Lx
        private int offsetL125 = 2;  // offset between Lxs
        private int offsetSats = 10;  // offset between satellites
        private int paddingLeft = 20;
        /// <summary>
        /// Vertical space kept above the frame for the title, the legend and the time labels, which
        /// DrawTitle and DrawTimeLine place from the document top and the frame top.
        /// </summary>
        private int paddingTop = 100;
        private int paddingRight = 20;
        private int paddingBottom = 20;
        /// <summary>
        /// Width of each colored legend swatch, and also the gap used to place the legend text
        /// after a swatch.
        /// </summary>
        private int sampleWidth = 40;
        private string sampleTextL1 = "L1(G,R)/B1(C)/E1(E)";
        private string sampleTextL2 = "L2(G,R)/B2(C)";
        private string sampleTextL5 = "L5(G)/B3(C)/E5a(E)";
        private string sampleTextL7 = "E5b(E)";
        private string sampleTextL8 = "E5a+E5b(E)";
        private string sampleTextL6 = "E6(E)";
        /// <summary>
        /// Only its height matters for scrolling: SetSatObsPhases sets it from the frame height
        /// plus top and bottom padding, and OnPaint resets its width to the client width before it
        /// sizes the bitmap.
        /// </summary>
        private RectangleF docRectangle = new RectangleF(); // the rectangle of the document
        /// <summary>
        /// X and width come from OnResize, while the height is written both by OnResize from the
        /// client size and by SetSatObsPhases from the satellite count; the call that runs last
        /// decides it.
        /// </summary>
        private RectangleF frameRectangle = new RectangleF(); // the rectangle of the chart frame
        private Brush blackBrush = Brushes.Black;
        private Brush brushL1 = Brushes.Blue;
        private Brush brushL2 = Brushes.Green;
        private Brush brushL5 = Brushes.Purple;
        private Brush brushL7 = Brushes.YellowGreen;
        private Brush brushL8 = Brushes.Cyan;
        private Brush brushL6 = Brushes.Orange;
        private Pen devisionPen = new Pen(Color.White);
        Font boldItalicTimesFont = new System.Drawing.Font("Times New Roman", 15F, ((FontStyle)(FontStyle.Bold | FontStyle.Italic)));
        Font timesFont12 = new System.Drawing.Font("Times New Roman", 12F);
        Font sampleItalicFont = new System.Drawing.Font("Times New Roman", 8F, ((FontStyle)(FontStyle.Regular)));
        /// <summary>
        /// Rows are drawn in list order. SetSatObsPhases replaces the contents, and entries whose
        /// satSys is not handled by DrawSatObsPhase are skipped.
        /// </summary>
        public List<SatObsPhase> listSatObsPhase= new List<SatObsPhase>();
        /// <summary>
        /// Default-constructed until SetSession receives a valid pair; the time axis scale is
        /// derived from the span between this and endEpoch.
        /// </summary>
        GPStime startEpoch = new GPStime();
        GPStime endEpoch = new GPStime();

        string titleObs = "";
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Looks up localized strings in the project's Resources; InitializeTitle reads the chart
        /// title from it.
        /// </summary>
        ResourceManager rm = new ResourceManager("BriveLio.Properties.Resources", typeof(Resources).Assembly);

        public ObsPhaseChart()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            // The title and the row height must be ready before any data arrives, because
            // SetSatObsPhases multiplies by hPerSat.
            InitializeTitle();
            AdjustHPerSat();
            // A custom pattern of 5 on and 5 off, in multiples of the 1-pixel pen width, gives
            // 5-pixel dashes with 5-pixel gaps.
            devisionPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
            devisionPen.DashPattern = new float[] { 5, 5 };

        }

        void InitializeTitle()
        {
            this.titleObs = rm.GetString("strObsPhaseTitle");
        }

        /// <summary>
        /// A row holds nFreq bands of height hPerL with offsetL125 between them, so with defaults 6
        /// × 4 + 5 × 2 = 34; for 3 bands it would be 3 × 4 + 2 × 2 = 16. When nFreq is 0, hPerSat
        /// keeps its previous value.
        /// </summary>
        public void AdjustHPerSat()
        {
            if (nFreq > 0)
            {
                hPerSat = nFreq * hPerL + (nFreq -1) * offsetL125;
            }
        }

        /// <summary>
        /// Replaces the satellite list, then derives the frame and document heights so that
        /// AutoScrollMinSize lets the form scroll vertically over every row.
        /// </summary>
        public void SetSatObsPhases(List<SatObsPhase> satObsPhase)
        {
            listSatObsPhase.Clear();
            if (satObsPhase != null)
            {
                for (int i = 0; i < satObsPhase.Count;++i)
                {
                    SatObsPhase item = satObsPhase[i];
                    listSatObsPhase.Add(item);
                }

                // With defaults, 3 satellites give 3 × 34 + 2 × 10 = 122 pixels. A null or empty
                // list leaves the frame height as it was.
                if (satObsPhase.Count>0)
                {
                    frameRectangle.Height = satObsPhase.Count * hPerSat;
                }
                if (satObsPhase.Count>1)
                {
                    frameRectangle.Height += (satObsPhase.Count-1)*offsetSats;
                }

            }

            docRectangle.Location = ClientRectangle.Location;
            // A width of 1 keeps AutoScrollMinSize from asking for horizontal scrolling; OnPaint
            // later widens the rectangle to the client width.
            docRectangle.Width = 1;
            // For the 3-satellite example this is 122 + 100 + 20 = 242, which becomes the minimum
            // scroll height.
            docRectangle.Height = frameRectangle.Height + paddingTop + paddingBottom;
            AutoScrollMinSize = new Size((int)docRectangle.Size.Width,(int)docRectangle.Size.Height );
        }

        /// <summary>
        /// Either value being null resets both ends to default GPStime values. A pair where the
        /// start is not earlier than the end is ignored, and the previous session stays in place.
        /// </summary>
        public void SetSession(GPStime stTime, GPStime edTime)
        {
            if (object.ReferenceEquals(stTime, null) || object.ReferenceEquals(edTime, null))
            {
                startEpoch = new GPStime();
                endEpoch = new GPStime();
                return;
            }
            if (stTime.CompareTo(edTime) < 0)
            {
                startEpoch = stTime;
                endEpoch = edTime;
            }
        }
        /// <summary>
        /// Draws into a bitmap as large as the document and shifts it by AutoScrollPosition, which
        /// is negative once scrolled, so that the visible part lines up with the window origin.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            docRectangle.Width = ClientSize.Width;
            // The bitmap height comes from docRectangle, so SetSatObsPhases must have given that
            // rectangle a height before the first paint.
            Bitmap bmp = new Bitmap((int)docRectangle.Width, (int)docRectangle.Height, e.Graphics);
            Graphics dc = Graphics.FromImage(bmp);
            Size ptOrigin = new Size(AutoScrollPosition);
            dc.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            // The content is redrawn only when the clip area, shifted by the scroll offset, starts
            // inside the frame's width or height. Otherwise the bitmap is copied without being
            // drawn on.
            if (e.ClipRectangle.Left + ptOrigin.Width < frameRectangle.Width || e.ClipRectangle.Top + ptOrigin.Height < frameRectangle.Height)
            {
                dc.FillRectangle(SystemBrushes.Control, docRectangle);
                DrawTitle(dc);
                DrawTimeLine(dc);
                DrawSatObsPhase(dc);
            }

            // The image goes out through a separate Graphics created for the window at 0,0 rather
            // than through e.Graphics. The temporary bitmap and its Graphics are disposed
            // afterwards.
            using (Graphics wndGraphics = CreateGraphics())
            {
                wndGraphics.DrawImage(bmp, 0, 0);
            }
            dc.Dispose();
            bmp.Dispose();

        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

        }

        /// <summary>
        /// Each side margin is 10% of the client width; at 800 pixels wide the frame starts at x =
        /// 80 and is 640 pixels wide.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            paddingLeft     = (int)(ClientSize.Width * 0.1);
            paddingRight    = (int)(ClientSize.Width * 0.1);
            frameRectangle.X      = ClientRectangle.Left + paddingLeft;
            frameRectangle.Y      = ClientRectangle.Top + paddingTop;
            frameRectangle.Width  = ClientSize.Width - paddingLeft - paddingRight;
            // With the default paddings, the height is the client height minus 120, which replaces
            // any height that SetSatObsPhases computed.
            frameRectangle.Height = ClientSize.Height - paddingTop - paddingBottom;
        }


        /// <summary>
        /// Centers the localized title across the document, then lays out a two-column legend of
        /// color swatches with band labels, three rows per column.
        /// </summary>
        void DrawTitle(Graphics dc)
        {
            if (dc == null)
            {
                return;
            }

            PointF startPoint;
            startPoint = new PointF();
            SizeF szTitle = dc.MeasureString(titleObs, this.boldItalicTimesFont);
            // The title's top edge sits one title height below the document top, centered on the
            // document's horizontal midpoint.
            startPoint.X = docRectangle.X + docRectangle.Width / 2 - szTitle.Width / 2;
            startPoint.Y = docRectangle.Y + szTitle.Height ;
            dc.DrawString(titleObs, this.boldItalicTimesFont, this.blackBrush, startPoint);
            dc.FillRectangle(brushL1, frameRectangle.X, startPoint.Y, sampleWidth, hPerL);
            // Legend rows are two band pitches apart: 2 × (4 + 2) = 12 pixels with defaults.
            // Labels are raised by half the font height so they sit around the swatch.
            dc.FillRectangle(brushL2, frameRectangle.X, startPoint.Y + 2* (hPerL+offsetL125), sampleWidth, hPerL);
            dc.FillRectangle(brushL5, frameRectangle.X, startPoint.Y + 4 * (hPerL + offsetL125), sampleWidth, hPerL);
            dc.DrawString(sampleTextL1,this.sampleItalicFont,this.blackBrush,frameRectangle.X+sampleWidth,startPoint.Y - sampleItalicFont.Height/2);
            dc.DrawString(sampleTextL2, this.sampleItalicFont, this.blackBrush, frameRectangle.X + sampleWidth, startPoint.Y - sampleItalicFont.Height / 2 + 2 * (hPerL + offsetL125));
            dc.DrawString(sampleTextL5, this.sampleItalicFont, this.blackBrush, frameRectangle.X + sampleWidth, startPoint.Y - sampleItalicFont.Height / 2 + 4 * (hPerL + offsetL125));
            float fMaxWidth;
            SizeF size1 = dc.MeasureString(sampleTextL1, this.sampleItalicFont);
            SizeF size2 = dc.MeasureString(sampleTextL2, this.sampleItalicFont);
            SizeF size5 = dc.MeasureString(sampleTextL5, this.sampleItalicFont);
            // The second column starts after the widest first-column label, so its swatches do not
            // overlap any text on the left.
            fMaxWidth = Math.Max(Math.Max(size1.Width, size2.Width), size5.Width);

            dc.FillRectangle(brushL7, frameRectangle.X + fMaxWidth + sampleWidth, startPoint.Y, sampleWidth, hPerL);
            dc.FillRectangle(brushL8, frameRectangle.X + fMaxWidth + sampleWidth, startPoint.Y + 2 * (hPerL + offsetL125), sampleWidth, hPerL);
            dc.FillRectangle(brushL6, frameRectangle.X + fMaxWidth + sampleWidth, startPoint.Y + 4 * (hPerL + offsetL125), sampleWidth, hPerL);
            dc.DrawString(sampleTextL7, this.sampleItalicFont, this.blackBrush, frameRectangle.X + fMaxWidth + sampleWidth+ sampleWidth, startPoint.Y - sampleItalicFont.Height / 2);
            dc.DrawString(sampleTextL8, this.sampleItalicFont, this.blackBrush, frameRectangle.X + fMaxWidth + sampleWidth +sampleWidth, startPoint.Y - sampleItalicFont.Height / 2 + 2 * (hPerL + offsetL125));
            dc.DrawString(sampleTextL6, this.sampleItalicFont, this.blackBrush, frameRectangle.X + fMaxWidth + sampleWidth + sampleWidth, startPoint.Y - sampleItalicFont.Height / 2 + 4 * (hPerL + offsetL125));

        }

        /// <summary>
        /// Writes the session start time centered on the frame's left edge and the end time
        /// centered on its right edge, both two text heights above the frame top.
        /// </summary>
        void DrawTimeLine(Graphics dc)
        {
            if ( dc == null)
            {
                return;
            }

            string sStartEpoch =startEpoch.datetime.ToString();
            string sStopEpoch = endEpoch.datetime.ToString();
            SizeF stSize = dc.MeasureString(sStartEpoch, this.timesFont12);
            SizeF edSize = dc.MeasureString(sStopEpoch, this.timesFont12);
            PointF stPoint = new PointF();
            PointF edPoint = new PointF();
            stPoint.X = frameRectangle.X - stSize.Width/2;
            stPoint.Y = frameRectangle.Y - stSize.Height-stSize.Height;
            edPoint.X = frameRectangle.Right - edSize.Width/2;
            edPoint.Y = stPoint.Y;

            dc.DrawString(sStartEpoch, this.timesFont12, this.blackBrush, stPoint);
            dc.DrawString(sStopEpoch, this.timesFont12, this.blackBrush, edPoint);
        }

        /// <summary>
        /// Draws each satellite row: a PRN label left of the frame, a light gray background, then
        /// one horizontal bar per observation span in each band, placed on the time axis.
        /// </summary>
        void DrawSatObsPhase(Graphics dc)
        {
            if (dc == null)
            {
                return;
            }
            string prn;
            float halfHeightSat = hPerSat / 2;
            // Pixels per unit of time difference between the session ends. If endEpoch does not
            // follow startEpoch, which is the state after a null reset, the scale is zero.
            float epochlength = (endEpoch - startEpoch) > 0 ? (float)(frameRectangle.Width / (endEpoch - startEpoch)) : 0.0f;
            Pen blackPenSolid = new Pen(brushL1, hPerL);
            Pen greenPenSolid = new Pen(brushL2, hPerL);
            Pen purplePenSolid = new Pen(brushL5, hPerL);

            PointF ptStart; ptStart = new PointF();
            PointF ptPen; ptPen = new PointF();
            PointF ptEnd; ptEnd = new PointF();
            SizeF szPen; szPen = new SizeF();

            // The width of "G00" sets aside room for a letter plus two-digit label left of the
            // frame.
            SizeF szPRN = dc.MeasureString("G00", this.timesFont12);
            float halfHeightPRN = szPRN.Height / 2;
            float posShift = 0.005f;
            ptStart.X = frameRectangle.X - szPRN.Width;
            // ptStart.Y tracks the vertical center of the current row; it begins half a row height
            // below the frame top.
            ptStart.Y = frameRectangle.Y + halfHeightSat;
            szPen.Height = hPerL;
            for(int i=0;i<listSatObsPhase.Count;++i)
            {
                SatObsPhase item = listSatObsPhase[i];
                // Maps satSys codes to the label letters: 1 → G, 4 → R, 32 → C, 8 → E. Each number
                // is zero-padded to two digits, so PRN 5 prints "G05".
                if (item.satSys== 1)
                {
                    prn = string.Format("G{0:00}", item.prn);
                }
                else if (item.satSys == 4)
                {
                    prn = string.Format("R{0:00}", item.prn );
                }
                else if (item.satSys == 32)
                {
                    prn = string.Format("C{0:00}", item.prn);
                }
                else if (item.satSys == 8)
                {
                    prn = string.Format("E{0:00}", item.prn);
                }
                else
                {
                    // A skipped satellite does not advance ptStart.Y, so the next handled
                    // satellite takes its row.
                    continue;
                }
                // Moves the label up half its height so that it is centered on the row's midline,
                // then moves ptStart back.
                ptStart.Y -= halfHeightPRN;
                dc.DrawString(prn, this.timesFont12, this.blackBrush, ptStart);
                ptStart.Y += halfHeightPRN;

                SolidBrush dashBrush = new SolidBrush(Color.LightGray);

                // The background always spans six band pitches plus one gap, (4 + 2) × 6 + 2 = 38
                // pixels, starting 1 pixel below the row top, whatever nFreq is.
                dc.FillRectangle(dashBrush, frameRectangle.X, ptStart.Y - halfHeightSat + offsetL125/2,
                    frameRectangle.Width, (hPerL + offsetL125)*6 + offsetL125);
                dashBrush.Dispose();
                if (nFreq > 0)
                {
                    ptPen.X = frameRectangle.X;
                    // Band k of a row has its top at rowTop + k × (hPerL + offsetL125); L1 is band
                    // 0 and sits on the row top.
                    ptPen.Y = ptStart.Y - halfHeightSat;
                    for (int iL1 = 0; iL1 < item.L1s.Count;++iL1)
                    {
                        ObsPhase obL1 = item.L1s[iL1];
                        // A time maps to x = frame.X + epochlength × (t − startEpoch). For
                        // example, a 640-pixel frame over a 3600-unit session gives about 0.178
                        // pixels per unit, so t − start = 900 lands 160 pixels into the frame.
                        ptPen.X = frameRectangle.X + (float)(epochlength * (obL1.epoch0 - startEpoch));
                        if (iL1>0)
                        {
                            ptPen.X += posShift;
                        }
                        // Segments after the first are nudged by posShift before rounding up, so a
                        // start exactly on a whole pixel such as 240 becomes 241, leaving a
                        // 1-pixel break after the previous segment.
                        ptPen.X = (float)Math.Ceiling(ptPen.X);


                        ptEnd.X = frameRectangle.X + (float)(epochlength * (obL1.epoch1 - startEpoch));
                        ptEnd.Y = ptPen.Y;
                        // Ends past the frame are cut back to its right edge, so a bar never runs
                        // beyond the time axis.
                        if (ptEnd.X >= frameRectangle.Right)
                        {
                            ptEnd.X = frameRectangle.Right;
                        }
                        szPen.Width = ptEnd.X - ptPen.X;
                        // A negative width, from an end earlier than the start, is replaced by
                        // epochlength, so the bar is drawn one time unit wide.
                        if (szPen.Width < 0.0f)
                        {
                            szPen.Width = epochlength;
                        }
                        dc.FillRectangle(brushL1, ptPen.X, ptPen.Y, szPen.Width, szPen.Height);
                    }
                }
                if (nFreq > 1)
                {
                    ptPen.X = frameRectangle.X;
                    // L2 is band 1, one band pitch (6 pixels with defaults) below the row top; it
                    // rounds up the same way L1 does.
                    ptPen.Y = ptStart.Y - halfHeightSat + hPerL+offsetL125;
                    for (int iL2 = 0; iL2 < item.L2s.Count;++iL2)
                    {
                        ObsPhase obL2 = item.L2s[iL2];
                        ptPen.X = frameRectangle.X + (float)(epochlength * (obL2.epoch0 - startEpoch));
                        if (iL2 > 0)
                        {
                            ptPen.X += posShift;
                        }
                        ptPen.X = (float)Math.Ceiling(ptPen.X);
                        ptEnd.X = frameRectangle.X + (float)(epochlength * (obL2.epoch1 - startEpoch));
                        ptEnd.Y = ptPen.Y;
                        if (ptEnd.X >= frameRectangle.Right)
                        {
                            ptEnd.X = frameRectangle.Right;
                        }
                        szPen.Width = ptEnd.X - ptPen.X;
                        if (szPen.Width < 0.0f)
                        {
                            szPen.Width = epochlength;
                        }
                        dc.FillRectangle(brushL2, ptPen.X, ptPen.Y, szPen.Width, szPen.Height);
                    }
                }
                if (nFreq > 2)
                {
                    ptPen.X = frameRectangle.X;
                    ptPen.Y = ptStart.Y - halfHeightSat + hPerL + offsetL125 +hPerL + offsetL125;
                    for (int iL5 = 0; iL5 < item.L5s.Count;++iL5 )
                    {
                        ObsPhase obL5 = item.L5s[iL5];
                        ptPen.X = frameRectangle.X + (float)(epochlength * (obL5.epoch0 - startEpoch));
                        if (iL5 > 0)
                        {
                            ptPen.X += posShift;
                        }
                        // L5 and the later bands round down instead, so posShift changes the start
                        // only when it falls within 0.005 below a whole pixel.
                        ptPen.X = (float)Math.Floor(ptPen.X);
                        ptEnd.X = frameRectangle.X + (float)(epochlength * (obL5.epoch1 - startEpoch));
                        ptEnd.Y = ptPen.Y;
                        if (ptEnd.X >= frameRectangle.Right)
                        {
                            ptEnd.X = frameRectangle.Right;
                        }
                        szPen.Width = ptEnd.X - ptPen.X;
                        if (szPen.Width < 0.0f)
                        {
                            szPen.Width = epochlength;
                        }
                        dc.FillRectangle(brushL5, ptPen.X, ptPen.Y, szPen.Width, szPen.Height);
                    }
                }

                if (nFreq > 3)
                {
                    ptPen.X = frameRectangle.X;
                    // L7 is band 3, three band pitches below the row top; the L8 and L6 blocks
                    // that follow continue at four and five pitches.
                    ptPen.Y = ptStart.Y - halfHeightSat + hPerL + offsetL125 + hPerL + offsetL125 + hPerL + offsetL125;
                    for (int iL7 = 0; iL7 < item.L7s.Count; ++iL7)
                    {
                        ObsPhase obL7 = item.L7s[iL7];
                        ptPen.X = frameRectangle.X + (float)(epochlength * (obL7.epoch0 - startEpoch));
                        if (iL7 > 0)
                        {
                            ptPen.X += posShift;
                        }
                        ptPen.X = (float)Math.Floor(ptPen.X);
                        ptEnd.X = frameRectangle.X + (float)(epochlength * (obL7.epoch1 - startEpoch));
                        ptEnd.Y = ptPen.Y;
                        if (ptEnd.X >= frameRectangle.Right)
                        {
                            ptEnd.X = frameRectangle.Right;
                        }
                        szPen.Width = ptEnd.X - ptPen.X;
                        if (szPen.Width < 0.0f)
                        {
                            szPen.Width = epochlength;
                        }
                        dc.FillRectangle(brushL7, ptPen.X, ptPen.Y, szPen.Width, szPen.Height);
                    }
                }

                if (nFreq > 4)
                {
                    ptPen.X = frameRectangle.X;
                    ptPen.Y = ptStart.Y - halfHeightSat + hPerL + offsetL125 + hPerL + offsetL125 + hPerL + offsetL125 + hPerL + offsetL125;
                    for (int iL8 = 0; iL8 < item.L8s.Count; ++iL8)
                    {
                        ObsPhase obL8 = item.L8s[iL8];
                        ptPen.X = frameRectangle.X + (float)(epochlength * (obL8.epoch0 - startEpoch));
                        if (iL8 > 0)
                        {
                            ptPen.X += posShift;
                        }
                        ptPen.X = (float)Math.Floor(ptPen.X);
                        ptEnd.X = frameRectangle.X + (float)(epochlength * (obL8.epoch1 - startEpoch));
                        ptEnd.Y = ptPen.Y;
                        if (ptEnd.X >= frameRectangle.Right)
                        {
                            ptEnd.X = frameRectangle.Right;
                        }
                        szPen.Width = ptEnd.X - ptPen.X;
                        if (szPen.Width < 0.0f)
                        {
                            szPen.Width = epochlength;
                        }
                        dc.FillRectangle(brushL8, ptPen.X, ptPen.Y, szPen.Width, szPen.Height);
                    }
                }
                if (nFreq > 5)
                {
                    ptPen.X = frameRectangle.X;
                    ptPen.Y = ptStart.Y - halfHeightSat + hPerL + offsetL125 + hPerL + offsetL125 + hPerL + offsetL125 + hPerL + offsetL125 + hPerL + offsetL125;
                    for (int iL6 = 0; iL6 < item.L6s.Count; ++iL6)
                    {
                        ObsPhase obL6 = item.L6s[iL6];
                        ptPen.X = frameRectangle.X + (float)(epochlength * (obL6.epoch0 - startEpoch));
                        if (iL6 > 0)
                        {
                            ptPen.X += posShift;
                        }
                        ptPen.X = (float)Math.Floor(ptPen.X);
                        ptEnd.X = frameRectangle.X + (float)(epochlength * (obL6.epoch1 - startEpoch));
                        ptEnd.Y = ptPen.Y;
                        if (ptEnd.X >= frameRectangle.Right)
                        {
                            ptEnd.X = frameRectangle.Right;
                        }
                        szPen.Width = ptEnd.X - ptPen.X;
                        if (szPen.Width < 0.0f)
                        {
                            szPen.Width = epochlength;
                        }
                        dc.FillRectangle(brushL6, ptPen.X, ptPen.Y, szPen.Width, szPen.Height);
                    }
                }

                // Advances to the next row center by the row height plus the gap between
                // satellites, 34 + 10 = 44 pixels with defaults.
                ptStart.Y += hPerSat + offsetSats;
            }
            blackPenSolid.Dispose();
            greenPenSolid.Dispose();
            purplePenSolid.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The fonts and the dashed pen were created by this form and are released here. The
            // brushes come from the shared Brushes class, so they are not disposed.
            if (disposing)
            {
                boldItalicTimesFont.Dispose();
                timesFont12.Dispose();
                sampleItalicFont.Dispose();
                devisionPen.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObsPhaseChart));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ObsPhaseChart";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
