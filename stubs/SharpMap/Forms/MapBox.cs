// Stand-in for SharpMap's MapBox (SharpMap is not served): a control that draws its Map, pans with the mouse
// (Tools.Pan) and zooms with the wheel about the point under the mouse. The query settings are kept, not used.
using System;
using System.Drawing;
using System.Windows.Forms;
using Coordinate = NetTopologySuite.Geometries.Coordinate;

namespace SharpMap.Forms
{
    public class MapBox : Control
    {
        public enum Tools
        {
            None,
            Pan
        }

        public enum MapQueryType
        {
            LayerByIndex
        }

        private Point dragStart;
        private bool dragging;

        public MapBox()
        {
            this.Map = new Map { Size = this.ClientSize };
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public Map Map { get; set; }

        public Tools ActiveTool { get; set; }

        /// <summary>Divides the wheel zoom step while Ctrl is held.</summary>
        public double FineZoomFactor { get; set; } = 10;

        /// <summary>Wheel notches that double (or, when negative, halve) the zoom; its sign sets the direction.</summary>
        public double WheelZoomMagnitude { get; set; } = -2;

        public MapQueryType MapQueryMode { get; set; }

        public float QueryGrowFactor { get; set; }

        public int QueryLayerIndex { get; set; }

        public Color SelectionBackColor { get; set; }

        public Color SelectionForeColor { get; set; }

        public bool ShowProgressUpdate { get; set; }

        protected override void OnSizeChanged(EventArgs e)
        {
            this.Map.Size = this.ClientSize;
            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            if (this.Map.Size.Width > 0 && this.Map.Size.Height > 0)
            {
                this.Map.RenderMap(e.Graphics);
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            if (e.Button == MouseButtons.Left && this.ActiveTool == Tools.Pan)
            {
                this.dragging = true;
                this.dragStart = e.Location;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.dragging)
            {
                double pixel = this.Map.PixelWidth;
                this.Map.Center = new Coordinate(
                    this.Map.Center.X - (e.X - this.dragStart.X) * pixel,
                    this.Map.Center.Y + (e.Y - this.dragStart.Y) * pixel);
                this.dragStart = e.Location;
                this.Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.Focus();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (this.WheelZoomMagnitude != 0)
            {
                double notches = e.Delta / 120.0;
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control && this.FineZoomFactor > 0)
                {
                    notches /= this.FineZoomFactor;
                }
                // Zoom about the point under the mouse: it stays where it is on the screen.
                Coordinate anchor = this.Map.ImageToWorld(e.Location);
                double scale = Math.Pow(2, notches / this.WheelZoomMagnitude);
                this.Map.Zoom *= scale;
                this.Map.Center = new Coordinate(
                    anchor.X + (this.Map.Center.X - anchor.X) * scale,
                    anchor.Y + (this.Map.Center.Y - anchor.Y) * scale);
                this.Invalidate();
            }
            base.OnMouseWheel(e);
        }
    }
}
