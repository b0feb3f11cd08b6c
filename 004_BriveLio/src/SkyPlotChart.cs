/*
 * Draws a polar sky plot of satellite tracks on a dockable form, colouring each azimuth/elevation
 * sample by its value on a five-stop gradient. SetAzels stores the tracks and recomputes the
 * minimum, maximum and midpoint of the values. OnSizeChanged recomputes the square frame, centre
 * point and radius that every drawing routine and CalSatPos read, so layout depends on a resize
 * having happened. OnPaint composes everything in an off-screen bitmap in a fixed order:
 * background, title, legend, colour bar, shaded disc, frame, axes and rings, then the tracks. The
 * title text is looked up from resources according to Skyplotfor, both when the property is set
 * and when the form loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BriveLio
{
    public partial class SkyPlotChart : DockForm
    {
        const double PI_HALF = Math.PI / 2.0;
        /// <summary>
        /// Bit mask tested with a bitwise AND against each satellite's system value in
        /// DrawSatAzels; a satellite is drawn only if its value shares at least one bit with this
        /// mask.
        /// </summary>
        int gnssSys = 45;
        
        // angle unit: radius
        // distance unit: pixel

        // padding 
        int paddingLeft = 20;
        /// <summary>
        /// These defaults only hold until the first resize; OnSizeChanged replaces every padding
        /// with 15% of the client height or width.
        /// </summary>
        int paddingTop = 20;
        int paddingRight = 20;
        int paddingBottom = 20;

        // radius
        // pixel
        int skyRadius = 100;

        /// <summary>
        /// Half the side of the coloured squares in the legend, so each square is 14 px; the PRN
        /// circles on the plot are sized from measured text instead.
        /// </summary>
        float prnLabelRadius = 7.0f;     // prn radius
        // pixel
        int wColorBar = 100;
        /// <summary>
        /// DrawColorBar uses hColorBar as the bar's width and wColorBar as its height, giving a bar
        /// 10 px wide and 100 px tall.
        /// </summary>
        int hColorBar = 10;
        
        /// <summary>
        /// Pixel gap between a drawn shape and its text label, also used as the spacing between
        /// legend rows and as the colour bar's inset from the frame.
        /// </summary>
        int offsetAxis = 5;      // the distance from frame
        // kernal data
        
        string titleSky = "";


        /// <summary>
        /// DrawAxis places these at the top, right, bottom and left ends of the cross axes, which
        /// is where CalSatPos puts azimuth 0, 90, 180 and 270 (clockwise from the top).
        /// </summary>
        string el0  = "0°";     // the label of degree of elevation 0
        string el90 = "90°";    //               "            "      90
        string el180 = "180°";  //               "            "      180
        string el270 = "270°";  //               "            "      270

        /// <summary>
        /// Drawn on the rings at 2/3 of the radius, at 1/3 of the radius and at the centre; with
        /// the linear mapping in CalSatPos these are exactly where elevations of 30, 60 and 90
        /// degrees land.
        /// </summary>
        string az30  = "30°";    // radius of azimuth 30
        string az60 = "60°";    // radius of 60
        string az90 = "90°";    // radius of 90

        // the position information of satellite is based on building a spatial coordination on polar coordination
        Rectangle frameRectangle = new Rectangle();  // the bound rectangle
        /// <summary>
        /// Set in OnSizeChanged and read by CalSatPos, the axes and the gradient brushes, so it
        /// stays at (0, 0) until the first resize.
        /// </summary>
        Point centerPt = new Point();       // the sky plot center point with (centrOffsetX, centerOffsetY)

        /// <summary>
        /// Shared stock pen and brushes; the code never disposes them, unlike the gradient and
        /// solid brushes it creates on each paint.
        /// </summary>
        Pen penSkyFrame = Pens.Black;          // sky circle frame

        // brush object
        Brush blackBrush = Brushes.Black;

        // sat prn brush object
        Brush prnGPSBrush = Brushes.Blue;
        /// <summary>
        /// Each system's colour is used both for the PRN circle on the plot and for the matching
        /// legend row.
        /// </summary>
        Brush prnGLOBrush = Brushes.DarkCyan;
        Brush prnBDSBrush = Brushes.DeepPink;
        Brush prnGALBrush = Brushes.Brown;

        // font object
        // bold italic Time New Roman 15
        Font boldItalicTimesFont = new Font("Times New Roman", 15, FontStyle.Bold | FontStyle.Italic);
        /// <summary>
        /// The 12 pt font is used for axis and ring labels, the 9 pt font for PRN numbers, and the
        /// 10 pt font for legend text and colour bar values.
        /// </summary>
        Font timesFont12 = new Font("Times New Roman", 12);
        Font timesFont9 = new Font("Times New Roman", 9);
        Font TimesFont10 = new Font("Times New Roman", 10);

        
        // label string
        string labelGPS = "GPS";
        /// <summary>
        /// Legend captions, drawn in the same top-to-bottom order as the system colours.
        /// </summary>
        string labelGLO = "GLONASS";
        string labelBDS = "BeiDou";
        string labelGAL = "Galileo";
        

        // color evolution
        Color[] colorbar = new Color[] {
            Color.Red,
            Color.Yellow,
            Color.GreenYellow,
            Color.Cyan,
            Color.Blue            
        };
        
        
        /// <summary>
        /// Stop positions paired index by index with colorbar, so both arrays must keep the same
        /// length. Position 0 (red) sits at the top of the colour bar and stands for the maximum
        /// value; position 1 (blue) sits at the bottom and stands for the minimum. CalInterpColor
        /// walks these same stops.
        /// </summary>
        float[] positions = new float[] {
             0.0f, 0.25f, 0.5f, 0.75f, 1.0f
             
        };

        // colorbar
        RectangleF rectcolorBar = new RectangleF();     

        

        // list<list<Azel>>

        List<SatAzel> listSatAzels = new List<SatAzel>();

        /// <summary>
        /// Placeholder range shown on the colour bar and used for colouring until SetAzels receives
        /// a non-empty list.
        /// </summary>
        float maxValue = 40;
        float minValue = 20;
        float midValue = 30;

        /// <summary>
        /// Looks up the localised title strings by key in UpdateSkyPlotFor.
        /// </summary>
        System.Resources.ResourceManager rm = new System.Resources.ResourceManager("BriveLio.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());

        public SkyPlotChart()
        {
            InitializeComponent();
        }

        SkyPlotFor skyplotfor;
        /// <summary>
        /// Setting the value refreshes titleSky, but it neither changes the form's Text nor
        /// requests a repaint; the new title appears on the next paint.
        /// </summary>
        public SkyPlotFor Skyplotfor
        {
            get { return skyplotfor; }
            set { skyplotfor=value;UpdateSkyPlotFor(); }
        }

        /// <summary>
        /// If the value matches neither case, titleSky keeps whatever it held before.
        /// </summary>
        void UpdateSkyPlotFor()
        {
            if (skyplotfor == SkyPlotFor.SKY_FOR_SNR)
            {
                titleSky = rm.GetString("strSNRTitle");
            }
            else if (skyplotfor == SkyPlotFor.SKY_FOR_MP)
            {
                titleSky = rm.GetString("strMPTitle");
            }
        }

        /// <summary>
        /// Clear all data
        /// </summary>
        public void ClearAzels()
        {
            listSatAzels.Clear();
        }

        /// <summary>
        /// Replaces the stored tracks and rescans every sample to set the colour range. Nothing
        /// here requests a repaint, so the new data appears on the next paint. For example, sample
        /// values 35, 42 and 28 give a minimum of 28, a maximum of 42 and a midpoint of 35.
        /// </summary>
        public void SetAzels(List<SatAzel> satAzels)
        {
            listSatAzels.Clear();
            // A null list leaves no tracks but keeps the previous minimum, maximum and midpoint.
            if (satAzels == null)
            {
                return;
            }

            // The scan starts from maximum 0 and minimum 80. If every value is above 80 the
            // minimum stays at 80, and if every value is negative the maximum stays at 0. If the
            // tracks hold no samples at all, the range ends up as minimum 80 and maximum 0.
            if (satAzels.Count > 0)
            {
                maxValue = 0;
                minValue = 80;
            }
            for (int i = 0; i < satAzels.Count; i++)
            {
                listSatAzels.Add(satAzels[i]);
                for (int j = 0; j < satAzels[i].azels.Count; j++)
                {
                    Azel azel = satAzels[i].azels[j];
                    if (minValue > azel.value)
                    {
                        minValue = azel.value;
                    }

                    if (maxValue < azel.value)
                    {
                        maxValue = azel.value;
                    }
                }
            }

            // The midpoint is only a colour bar label; CalInterpColor does not use it.
            midValue = (minValue + (maxValue - minValue) / 2.0f);
        }

        public void AddAzels()
        {

        }

        #region override
        /// <summary>
        /// The scene is redrawn only when the invalidated area starts left of the frame's width or
        /// above its height. Even then, the whole client area is composed in a bitmap and copied at
        /// (0, 0), not just the clip region.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = e.ClipRectangle;
            if ((rect.Left < frameRectangle.Width) ||
                (e.ClipRectangle.Top < frameRectangle.Height))
            {
                // The bitmap matches the client size and takes its resolution from the screen
                // graphics; it is disposed at the end of this call together with the path and
                // brushes.
                Bitmap bitmap = new Bitmap(
                        this.ClientSize.Width,
                        this.ClientSize.Height,
                        e.Graphics
                );

                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);

                // draw backgroud
                System.Drawing.Drawing2D.GraphicsPath path = new GraphicsPath();
                path.AddEllipse(frameRectangle);

                // The first brush fills the disc in opaque black. The second brush is laid over
                // it, opaque white at the centre and fading to alpha 50 at the rim, so the disc
                // goes from white in the middle to dark grey at the edge.
                PathGradientBrush gbrush1 = new PathGradientBrush(path);
                // 设置路径中心
                gbrush1.CenterPoint = centerPt;
                // 设置路径中心颜色（红色，绿色，和蓝色 values：0 ~ 255)
                gbrush1.CenterColor = Color.FromArgb(255, Color.Black);

                // 路径的颜色集
                gbrush1.SurroundColors = new Color[] { Color.FromArgb(255, Color.Black) };

                PathGradientBrush gbrush2 = new PathGradientBrush(path);
                //设置路径中心
                gbrush2.CenterPoint = centerPt;
                //设置路径中心的颜色
                gbrush2.CenterColor = Color.FromArgb(255, Color.White);
                //路径中颜色集
                gbrush2.SurroundColors = new Color[] { Color.FromArgb(50, Color.White) };

                // This fill runs first because it covers the whole bitmap; the title, legend and
                // colour bar are then drawn before the disc, which can paint over any of them that
                // overlap the circle.
                graphics.FillRectangle(System.Drawing.SystemBrushes.Control, this.ClientRectangle);
                
                DrawTitle(graphics);
                DrawPrnLabel(graphics);
                DrawColorBar(graphics);
                // draw zero,30,60,90 circle
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // The order matters: the black base has to go down before the translucent white
                // layer.
                graphics.FillPath(gbrush1, path);
                graphics.FillPath(gbrush2, path);

                // draw frame circle
                graphics.DrawEllipse(penSkyFrame, frameRectangle);
                // draw axis
                DrawAxis(graphics);

                // draw sat position of azimuth and elevation
                DrawSatAzels(graphics);


                // Copies the finished bitmap to e.Graphics.
                e.Graphics.DrawImage(bitmap, 0, 0);

                gbrush2.Dispose();
                gbrush1.Dispose();
                path.Dispose();
                graphics.Dispose();
                bitmap.Dispose();
            }
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Layout is recomputed here rather than at paint time. For example, a 400×300 client gives
        /// top and bottom padding of 45 and side padding of 60, so the frame is 280 wide and 210
        /// tall. It is squared to 210 at (60, 45), which puts the centre at (165, 150) and makes
        /// the radius 105. The square stays anchored to the top-left padding corner rather than
        /// being centred horizontally.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            paddingTop = (int)(this.ClientSize.Height * 0.15);
            paddingBottom = (int)(this.ClientSize.Height * 0.15);

            paddingLeft = (int)(this.ClientSize.Width * 0.15);
            paddingRight = (int)(this.ClientSize.Width * 0.15);
            
        
            Rectangle rect = this.ClientRectangle;
            frameRectangle.X = rect.Left + paddingLeft;
            frameRectangle.Y = rect.Top + paddingTop;
            frameRectangle.Width = rect.Width - paddingLeft - paddingRight;
            frameRectangle.Height = rect.Height - paddingTop - paddingBottom;
            // keep equal width and height
            frameRectangle.Width = Math.Min(frameRectangle.Width, frameRectangle.Height);
            frameRectangle.Height = frameRectangle.Width;

            centerPt.X = frameRectangle.X + frameRectangle.Width / 2;
            centerPt.Y = frameRectangle.Y + frameRectangle.Height / 2;
            skyRadius = frameRectangle.Width/2;
                        
            

        }
        #endregion

        #region drawing
        /// <summary>
        /// Draws the cross axes, the direction labels at their ends, and two inner rings at 2/3 and
        /// 1/3 of the radius. The outer circle is drawn separately in OnPaint.
        /// </summary>
        void DrawAxis(Graphics dc)
        {
            if (dc == null)
            {
                return;
            }

            double w = 0.0; // the width of string
            double h = 0.0; // the height of string
            double radius = 0.0; // 同心圆半径
            int offest = 0;
            Rectangle rect = new Rectangle();
            Point point = new Point();

            // left point
            Point leftPoint = new Point();
            leftPoint.X = centerPt.X - skyRadius;
            leftPoint.Y = centerPt.Y;

            // right point
            Point rightPoint = new Point();
            rightPoint.X = centerPt.X + skyRadius;
            rightPoint.Y = centerPt.Y;

            // top point
            Point topPoint = new Point();
            topPoint.X = centerPt.X;
            topPoint.Y = centerPt.Y - skyRadius;
            // bottom point
            Point btPoint = new Point();
            btPoint.X = centerPt.X;
            btPoint.Y = centerPt.Y + skyRadius;

            // draw horizon
            dc.DrawLine(penSkyFrame, leftPoint, rightPoint);
            // draw vertical
            dc.DrawLine(penSkyFrame, topPoint, btPoint);

            // draw DEG 0 axis
            w = dc.MeasureString(el0, timesFont12).Width;
            h = dc.MeasureString(el0, timesFont12).Height;
            
            
            // Centres the label horizontally and places it just above the top end of the vertical
            // axis.
            point.X = (int)(topPoint.X - w / 2.0);
            point.Y = (int)(topPoint.Y - h - offsetAxis);

            dc.DrawString(el0, timesFont12, blackBrush, point);

            // draw DEG 90 axis
            w = dc.MeasureString(el90, timesFont12).Width;
            h = dc.MeasureString(el90, timesFont12).Height;

            // Places the label just right of the horizontal axis's right end, centred vertically
            // on it.
            point.X = (int)(rightPoint.X  + offsetAxis);
            point.Y = (int)(rightPoint.Y - h / 2.0);

            dc.DrawString(el90, timesFont12, blackBrush, point);


            // draw DEG 180 axis
            w = dc.MeasureString(el180, timesFont12).Width;
            h = dc.MeasureString(el180, timesFont12).Height;
            
            // Centres the label horizontally just below the bottom end of the vertical axis.
            point.X = (int)(btPoint.X - w / 2.0);
            point.Y = (int)(btPoint.Y + offsetAxis);

            dc.DrawString(el180, timesFont12, blackBrush, point);
            // draw DEG 270 axis
            w = dc.MeasureString(el270, timesFont12).Width;
            h = dc.MeasureString(el270, timesFont12).Height;

            // Right-aligns the label just left of the horizontal axis's left end.
            point.X = (int)(leftPoint.X - w - offsetAxis);
            point.Y = (int)(leftPoint.Y - h / 2.0);

            dc.DrawString(el270, timesFont12, blackBrush, point);

            // draw 30 circle
            radius = (skyRadius*2.0) / 3.0;
            // Because the frame is square, one inset applies to both X and Y. With a radius of
            // 105, this ring's radius is 70 and its inset is 35, so the ring box is 140 px square
            // starting 35 px inside the frame.
            offest = (int)(skyRadius-radius);

            rect.X = frameRectangle.X + offest;
            rect.Y = frameRectangle.Y + offest;
            rect.Width = (int) (radius + radius);
            rect.Height = rect.Width;

            dc.DrawEllipse(penSkyFrame, rect);
            // draw az 30 label

            w = dc.MeasureString(az30, timesFont12).Width;
            h = dc.MeasureString(az30, timesFont12).Height;

            point.X = topPoint.X + offsetAxis;
            // The label's bottom edge sits on the ring's top crossing with the vertical axis,
            // shifted right of the axis.
            point.Y = topPoint.Y + offest - (int)h;

            dc.DrawString(az30, timesFont12, blackBrush, point);
            
            // draw 60 circle
            radius = (skyRadius) / 3.0;
            // With a radius of 105, this ring's radius is 35 and its inset is 70, giving a 70 px
            // box.
            offest = (int)(skyRadius - radius);

            rect.X = frameRectangle.X + offest;
            rect.Y = frameRectangle.Y + offest;
            rect.Width = (int)(radius + radius);
            rect.Height = rect.Width;

            dc.DrawEllipse(penSkyFrame, rect);
            // draw az 60 label
            w = dc.MeasureString(az60, timesFont12).Width;
            h = dc.MeasureString(az60, timesFont12).Height;

            point.X = topPoint.X + offsetAxis;
            point.Y = topPoint.Y + offest - (int)h;

            dc.DrawString(az60, timesFont12, blackBrush, point);

            // draw az 90 label
            w = dc.MeasureString(az90, timesFont12).Width;
            h = dc.MeasureString(az90, timesFont12).Height;

            point.X = centerPt.X + offsetAxis;
            point.Y = centerPt.Y - (int)h;

            dc.DrawString(az90, timesFont12, blackBrush, point);

            
        }

        /// <summary>
        /// For each satellite that passes the system mask, plots every sample as a 1.5 px dot
        /// coloured by its value. It then draws a filled circle with the PRN number near the start
        /// of the track. A satellite whose system matches none of the four branches keeps the green
        /// default brush.
        /// </summary>
        void DrawSatAzels(Graphics dc)
        {
            if (dc == null)
            {
                return;
            }
            string prnText = "";
            // SizeF.ToSize truncates, so the circle radius is half the larger whole-pixel
            // dimension of a two-digit number, plus a 2 px margin.
            SizeF prnTextSize = dc.MeasureString("00", timesFont9).ToSize();
            float prnTextRadius = (Math.Max(prnTextSize.Width, prnTextSize.Height) / 2.0f)+2.0f;
            List<PointF> lastPointFs = new List<PointF>();
            for (int i = 0; i < listSatAzels.Count; i ++)
            {
                SatAzel satAzel = listSatAzels[i];
                Brush clrBrush = Brushes.Green; // the default color
                if ((satAzel.satSys & gnssSys)!=0)
                {
                    if (satAzel.satSys == (int)GNSSNavigator.GNSSSystem.GPS_SYS)
                    {
                        prnText = string.Format("{0:00}", satAzel.prn);
                        clrBrush = prnGPSBrush;
                    }
                    else if (satAzel.satSys == (int)GNSSNavigator.GNSSSystem.GLO_SYS)
                    {
                        prnText = string.Format("{0:00}", satAzel.prn);
                        clrBrush = prnGLOBrush;
                    }
                    else if (satAzel.satSys == (int)GNSSNavigator.GNSSSystem.BD_SYS)
                    {
                        prnText = string.Format("{0:00}", satAzel.prn);
                        clrBrush = prnBDSBrush;
                    }
                    else if (satAzel.satSys == (int)GNSSNavigator.GNSSSystem.GALILEO_SYS)
                    {
                        prnText = string.Format("{0:00}", satAzel.prn);
                        clrBrush = prnGALBrush;
                    }
                    
                    PointF prnLastPoint =new PointF();

                    

                    for (int j = 0; j < satAzel.azels.Count; j++)
                    {
                        Azel azel = satAzel.azels[j];

                        PointF satPos = CalSatPos(azel.azimuth, azel.elevation);

                        Brush clr = CalInterpColor(azel.value);

                        // CalInterpColor returns a new SolidBrush for most values, so it is
                        // disposed right after the dot is drawn. The shared White brush is
                        // recognised by reference and left alone.
                        dc.FillEllipse(clr, new RectangleF(satPos, new SizeF(1.5f, 1.5f)));
                        if (clr != Brushes.White)
                        {
                            clr.Dispose();
                        }
                        if (j == 0)
                        {
                            prnLastPoint = satPos;
                        }
                        // The label anchor is the first sample, pushed outward along the direction
                        // from the second sample to the first by the circle radius, so the circle
                        // sits past the start of the track. For example, a first sample at (100,
                        // 100) and a second at (100, 103) give a unit vector of (0, -1), which
                        // moves the anchor to (100, 100 - r). If the two samples coincide, the
                        // anchor stays on the first one.
                        if (j == 1)
                        {
                            
                            double a = prnLastPoint.X - satPos.X;
                            double b = prnLastPoint.Y - satPos.Y;
                            double lt = Math.Sqrt(a * a + b * b);
                            if (lt > 0.0)
                            {
                                double u = a / lt;
                                double v = b / lt;
                                prnLastPoint.X += (float)(u * prnTextRadius);
                                prnLastPoint.Y += (float)(v * prnTextRadius);
                            }
                        }
                    }

                    // A track with no samples gets no PRN circle; a track with one sample gets its
                    // circle centred on that sample.
                    if (satAzel.azels.Count > 0)
                    {
                        SizeF prnSize = dc.MeasureString(prnText, timesFont9);
                        float prnOffsetWidth = prnSize.Width / 2;
                        float prnOffsetHeight = prnSize.Height / 2;

                        dc.FillEllipse(clrBrush, new RectangleF(prnLastPoint.X - prnTextRadius, prnLastPoint.Y - prnTextRadius, prnTextRadius + prnTextRadius, prnTextRadius + prnTextRadius));

                        // DrawString takes a top-left corner, so the anchor is moved from the
                        // circle's centre by half the text size.
                        prnLastPoint.X -= prnOffsetWidth;
                        prnLastPoint.Y -= prnOffsetHeight;
                        dc.DrawString(prnText, timesFont9, Brushes.White, prnLastPoint);
                    }
                }
            }
        }

        /// <summary>
        /// The title is centred horizontally on the sky centre. Its Y is overwritten with the
        /// title's own height, so its top sits one text height below the client top whatever the
        /// frame position.
        /// </summary>
        void DrawTitle(Graphics dc)
        {
            if (dc == null)
            {
                return;
            }            
            SizeF titleSize = dc.MeasureString(titleSky, boldItalicTimesFont).ToSize();
            PointF pt = new PointF();
            pt.X = ((float)centerPt.X);
            pt.Y = ((float)frameRectangle.Y);

            pt.X -= titleSize.Width / 2.0f;
            pt.Y = titleSize.Height;

            dc.DrawString(titleSky, boldItalicTimesFont, blackBrush, pt);

        }

        /// <summary>
        /// The legend column starts at the frame's top-left corner, outside the circle. Each of the
        /// four rows sits 19 px below the previous one (a 14 px square plus the 5 px gap), with the
        /// text starting at the square's right edge.
        /// </summary>
        void DrawPrnLabel(Graphics dc)
        {
            if (dc == null)
            {
                return;
            }
            RectangleF rec = new RectangleF();
            PointF pt = new PointF();
            PointF pt2 = new PointF();

           
            pt.X = (float)frameRectangle.X;
            pt.Y = (float)frameRectangle.Y;
            rec.Location = pt;
            rec.Width = prnLabelRadius+prnLabelRadius;
            rec.Height = rec.Width;
            pt2.X = pt.X + rec.Width;
            pt2.Y = pt.Y;

            dc.FillRectangle(prnGPSBrush, rec);
            dc.DrawString(labelGPS, TimesFont10, prnGPSBrush, pt2);

            pt.Y += rec.Height + offsetAxis;
            pt2.Y = pt.Y;
            rec.Location = pt;
            dc.FillRectangle(prnGLOBrush, rec);
            dc.DrawString(labelGLO, TimesFont10, prnGLOBrush, pt2);

            pt.Y += rec.Height + offsetAxis;
            pt2.Y = pt.Y;
            rec.Location = pt;
            dc.FillRectangle(prnBDSBrush, rec);
            dc.DrawString(labelBDS, TimesFont10, prnBDSBrush, pt2);

            pt.Y += rec.Height + offsetAxis;
            pt2.Y = pt.Y;
            rec.Location = pt;
            dc.FillRectangle(prnGALBrush, rec);
            dc.DrawString(labelGAL, TimesFont10, prnGALBrush, pt2);
        }

        /// <summary>
        /// The bar sits inside the frame's top-right corner, inset by the gap. Its vertical
        /// gradient runs red at the top to blue at the bottom, matching CalInterpColor. The maximum
        /// label is aligned to the bar's top, the midpoint label is centred on it, and the minimum
        /// label is aligned to its bottom, each shown with one decimal.
        /// </summary>
        void DrawColorBar(Graphics dc)
        {
            string maxValString = string.Format("{0:F1}", maxValue);
            string minValString = string.Format("{0:F1}", minValue);
            string midValString = string.Format("{0:F1}", midValue);

            SizeF minValStringSize = dc.MeasureString(minValString, TimesFont10).ToSize();
            PointF pt = new PointF();
            
            rectcolorBar.X = frameRectangle.Right - hColorBar - offsetAxis;
            rectcolorBar.Y = frameRectangle.Y;
            rectcolorBar.Width = hColorBar;
            rectcolorBar.Height = wColorBar;

            // The two transparent endpoint colours are placeholders; setting InterpolationColors
            // below replaces them with the five-stop blend.
            LinearGradientBrush brush = new LinearGradientBrush(rectcolorBar,
               Color.Transparent,      //起始渐变色
               Color.Transparent,      //结束渐变色
               LinearGradientMode.Vertical);   //渐变方向

            ColorBlend cBlend = new ColorBlend();
            cBlend.Positions = positions;
            cBlend.Colors = colorbar;

            brush.InterpolationColors = cBlend;
            dc.FillRectangle(brush, rectcolorBar);
            brush.Dispose();

            pt.X = rectcolorBar.X + rectcolorBar.Width + offsetAxis;
            pt.Y = rectcolorBar.Y;

            dc.DrawString(maxValString, TimesFont10, blackBrush, pt);

            pt.Y = rectcolorBar.Top + (int)(rectcolorBar.Height / 2.0) - (int)(minValStringSize.Height / 2.0);
            dc.DrawString(midValString, TimesFont10, blackBrush, pt);


            pt.Y = rectcolorBar.Bottom - (int)minValStringSize.Height;
            dc.DrawString(minValString, TimesFont10, blackBrush, pt);

        }


        #endregion

        #region skyplot cal


        /// <summary>
        /// Angles are in radians. Elevation 0 maps to the rim and π/2 to the centre linearly;
        /// azimuth 0 points up and increases clockwise, since screen Y grows downward. For example,
        /// with radius 105 and centre (165, 150), azimuth π/2 and elevation π/6 give a ratio of 2/3
        /// and x = 70, which lands at about (235, 150).
        /// </summary>
        PointF CalSatPos(double az, double el)
        {
            double x = 0;
            double y = 0;

            double ratio = 1-(el / PI_HALF);
            x = skyRadius * ratio * Math.Sin(az);
            y = skyRadius * ratio * Math.Cos(az);

            x = centerPt.X + x;
            y = centerPt.Y - y;

            return new PointF((float)x, (float)y);
        }

        /// <summary>
        /// Converts a value to a proportion that is 0 at the maximum and 1 at the minimum, finds
        /// the bracketing stops, and interpolates RGB linearly between them. Values at or beyond
        /// the range ends get a new brush of the end colour; the shared White brush is returned
        /// only on the fallback paths.
        /// </summary>
        Brush CalInterpColor(float value)
        {
            Brush brush = Brushes.White;
            if (value <= minValue)
            {
                brush = new SolidBrush(colorbar.Last());
                return brush;
            }
            else if (value >= maxValue)
            {
                brush = new SolidBrush(colorbar[0]);
                return brush;
            }
            else if (minValue >= maxValue) //error check
            {
                return brush;
            }

            //calculate the proportion of red and green
            float proportion = (maxValue - value) / (maxValue - minValue);
            
            int id1 = 0;
            int id2 = 0;
            int R = 0;
            int G = 0;
            int B = 0;

            // id1 becomes the last stop at or below the proportion and id2 the first stop at or
            // above it. For min 20, max 40 and value 35, the proportion 0.25 lands exactly on stop
            // 1, so both indices are 1 and the result is pure Yellow.
            for (int i = 0; i < positions.Length; i++)
            {
                if (proportion >= positions[i])
                    id1 = i;
                if (proportion <= positions[i])
                {
                    id2 = i;
                    break;
                }
            }

            if (id1 == id2)
            {
                return new SolidBrush(colorbar[id1]);
            }

            //区间差值运算
            if (id1 < id2)
            {
                // For value 33 in the range 20 to 40, the proportion is 0.35 and the stops are 1
                // and 2, so deltaProp is 0.4. Going from Yellow (255,255,0) to GreenYellow
                // (173,255,47), the cast truncates toward zero and gives R = 255 - 32 = 223, G =
                // 255 and B = 18.
                float deltaProp = (proportion - positions[id1]) / (positions[id2] - positions[id1]);
                int deltaR = colorbar[id2].R - colorbar[id1].R;     //区间R差值
                int deltaG = colorbar[id2].G - colorbar[id1].G;     //区间G差值
                int deltaB = colorbar[id2].B - colorbar[id1].B;     //区间B差值

                // the interpolated values
                R = colorbar[id1].R + (int)(deltaProp * deltaR);
                G = colorbar[id1].G + (int)(deltaProp * deltaG);
                B = colorbar[id1].B + (int)(deltaProp * deltaB);

                //ID的ARGB赋值
                return new SolidBrush(Color.FromArgb(R, G, B));

            }
            

            return brush;
        }

        #endregion

        /// <summary>
        /// Fills in the title from the current Skyplotfor value and uses it as the form caption.
        /// </summary>
        private void SkyPlotChart_Load(object sender, EventArgs e)
        {
            UpdateSkyPlotFor();
            this.Text = titleSky;
        }
    }
}
