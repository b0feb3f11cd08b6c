// Stand-in for a DockPanelSuite theme package (the VS2005/VS2015 theme packages are not served; DockPanelSuite
// 3.1.1 itself only holds an internal empty theme that DockContent.Show refuses). PlainTheme keeps the library's
// own default factories for panes, windows, splitters and drag indicators, and adds three small painters of its
// own: the tab strip of a pane, the caption of a tool window (title and close button) and the auto-hide strip.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WeifenLuo.WinFormsUI.Docking
{
    /// <summary>A plain theme drawn in system colours.</summary>
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            DockPanelExtender defaults;
            using (DockPanel probe = new DockPanel())
                defaults = probe.Theme.Extender;
            Extender.AutoHideWindowFactory = defaults.AutoHideWindowFactory;
            Extender.WindowSplitterControlFactory = defaults.WindowSplitterControlFactory;
            Extender.DockWindowFactory = defaults.DockWindowFactory;
            Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
            Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
            Extender.DockOutlineFactory = defaults.DockOutlineFactory;
            Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
            Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
            Extender.DockPaneFactory = defaults.DockPaneFactory;
            Extender.FloatWindowFactory = defaults.FloatWindowFactory;
            Extender.DockPaneStripFactory = new StripFactory();
            Extender.DockPaneCaptionFactory = new CaptionFactory();
            Extender.AutoHideStripFactory = new AutoHideFactory();
        }

        internal static int TextHeight
        {
            get { return SystemFonts.MenuFont.Height + 8; }
        }

        private class StripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new PlainPaneStrip(pane);
            }
        }

        private class CaptionFactory : DockPanelExtender.IDockPaneCaptionFactory
        {
            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new PlainPaneCaption(pane);
            }
        }

        private class AutoHideFactory : DockPanelExtender.IAutoHideStripFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new PlainAutoHideStrip(panel);
            }
        }
    }

    /// <summary>Tabs of a pane, one after the other, the active one highlighted.</summary>
    internal class PlainPaneStrip : DockPaneStripBase
    {
        private readonly Dictionary<IDockContent, Rectangle> bounds = new Dictionary<IDockContent, Rectangle>();

        public PlainPaneStrip(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        protected override int MeasureHeight()
        {
            return PlainTheme.TextHeight;
        }

        /// <summary>
        /// Only repaints the strip. The library's VS2005 and VS2015 pane strips scroll the tab row
        /// so that the given tab comes into view. This strip has no scrolling, so tabs laid out
        /// past the right edge stay clipped.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent content)
        {
            Invalidate();
        }

        protected override int HitTest(Point point)
        {
            Layout();
            for (int i = 0; i < Tabs.Count; i++)
                if (GetTabBounds(Tabs[i]).Contains(point))
                    return i;
            return -1;
        }

        /// <summary>
        /// Ignores the index and outlines only the pane's displaying rectangle, in screen
        /// coordinates. The library's theme strips build the drag outline from the pane together
        /// with the shape of the tab at that index.
        /// </summary>
        public override GraphicsPath GetOutline(int index)
        {
            GraphicsPath path = new GraphicsPath();
            Rectangle pane = DockPane.RectangleToScreen(DockPane.DisplayingRectangle);
            path.AddRectangle(pane);
            return path;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            Rectangle r;
            return bounds.TryGetValue(tab.Content, out r) ? r : Rectangle.Empty;
        }

        private new void Layout()
        {
            bounds.Clear();
            int x = 2;
            using (Graphics g = CreateGraphics())
                for (int i = 0; i < Tabs.Count; i++)
                {
                    IDockContent c = Tabs[i].Content;
                    int w = (int)g.MeasureString(c.DockHandler.TabText ?? "", Font).Width + 16;
                    bounds[c] = new Rectangle(x, 1, w, Height - 2);
                    x += w + 1;
                }
        }

        /// <summary>
        /// Paints flat tabs in system colours and adds no extra buttons. The library's theme strips
        /// also draw a button that lists the pane's contents, which remains usable when the tabs no
        /// longer fit.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Layout();
            e.Graphics.Clear(SystemColors.Control);
            for (int i = 0; i < Tabs.Count; i++)
            {
                IDockContent c = Tabs[i].Content;
                Rectangle r = GetTabBounds(Tabs[i]);
                bool active = DockPane.ActiveContent == c;
                using (Brush b = new SolidBrush(active ? SystemColors.Window : SystemColors.ControlLight))
                    e.Graphics.FillRectangle(b, r);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                TextRenderer.DrawText(e.Graphics, c.DockHandler.TabText, Font, r, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }

    /// <summary>Title bar of a tool window with its close button.</summary>
    internal class PlainPaneCaption : DockPaneCaptionBase
    {
        public PlainPaneCaption(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        private Rectangle CloseBounds
        {
            get { return new Rectangle(Width - Height, 2, Height - 4, Height - 4); }
        }

        protected override int MeasureHeight()
        {
            return PlainTheme.TextHeight;
        }

        /// <summary>
        /// Draws only a title and a close glyph. The library's VS2005 and VS2015 captions also
        /// carry an auto-hide (pin) button and an options button, so here no caption button
        /// switches a tool window between docked and auto-hidden.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool active = DockPane.IsActivated;
            e.Graphics.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
            Color fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
            Rectangle text = new Rectangle(4, 0, Width - Height - 4, Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
            {
                Rectangle x = CloseBounds;
                x.Inflate(-4, -4);
                using (Pen p = new Pen(fore, 1.5f))
                {
                    e.Graphics.DrawLine(p, x.Left, x.Top, x.Right, x.Bottom);
                    e.Graphics.DrawLine(p, x.Left, x.Bottom, x.Right, x.Top);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && CloseBounds.Contains(e.Location) && DockPane.ActiveContent != null)
                DockPane.CloseActiveContent();
            else
                base.OnMouseUp(e);
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }

    /// <summary>Strips at the panel edges listing the auto-hidden windows.</summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        private readonly Dictionary<IDockContent, Rectangle> bounds = new Dictionary<IDockContent, Rectangle>();

        public PlainAutoHideStrip(DockPanel panel) : base(panel)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Font = SystemFonts.MenuFont;
        }

        protected override int MeasureHeight()
        {
            return PlainTheme.TextHeight;
        }

        /// <summary>
        /// The strip spans the whole dock panel and relies on its region to let the docked
        /// windows show; where regions do not clip child windows (Mono) it is kept behind them,
        /// so only the margins the panel leaves for the strips show it.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Parent != null && Parent.Controls.GetChildIndex(this) != Parent.Controls.Count - 1)
                SendToBack();
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            Rectangle r;
            return bounds.TryGetValue(tab.Content, out r) ? r : Rectangle.Empty;
        }

        protected override IDockContent HitTest(Point point)
        {
            foreach (KeyValuePair<IDockContent, Rectangle> kv in bounds)
                if (kv.Value.Contains(point))
                    return kv.Key;
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            bounds.Clear();
            int h = MeasureHeight();
            Rectangle[] strips =
            {
                new Rectangle(0, h, h, Height - 2 * h),
                new Rectangle(Width - h, h, h, Height - 2 * h),
                new Rectangle(h, 0, Width - 2 * h, h),
                new Rectangle(h, Height - h, Width - 2 * h, h)
            };
            DockState[] states = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };
            for (int s = 0; s < states.Length; s++)
            {
                bool vertical = s < 2;
                int pos = vertical ? strips[s].Top : strips[s].Left;
                foreach (Pane pane in GetPanes(states[s]))
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        string text = tab.Content.DockHandler.TabText ?? "";
                        int len = (int)e.Graphics.MeasureString(text, Font).Width + 12;
                        Rectangle r = vertical ? new Rectangle(strips[s].Left, pos, h, len) : new Rectangle(pos, strips[s].Top, len, h);
                        bounds[tab.Content] = r;
                        pos += len + 2;
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                        if (vertical)
                        {
                            GraphicsState st = e.Graphics.Save();
                            e.Graphics.TranslateTransform(r.Right, r.Top);
                            e.Graphics.RotateTransform(90);
                            TextRenderer.DrawText(e.Graphics, text, Font, new Rectangle(0, 0, r.Height, r.Width), SystemColors.ControlText,
                                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                            e.Graphics.Restore(st);
                        }
                        else
                            TextRenderer.DrawText(e.Graphics, text, Font, r, SystemColors.ControlText,
                                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    }
            }
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }
    }
}
