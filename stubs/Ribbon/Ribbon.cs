// Stand-in for the Office-style Ribbon control library (System.Windows.Forms.Ribbon, RibbonTab, RibbonPanel,
// RibbonButton, RibbonItemGroup). Only the members BriveLio calls. The ribbon is drawn with plain WinForms
// controls: a TabControl whose pages hold one GroupBox per panel and one Button per ribbon button; a split or
// drop-down button gets an arrow button opening a ContextMenuStrip with its drop-down items. Clicking a control
// raises the Click event of the ribbon item it shows.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonArrowDirection { Up, Down, Right, Left }

    public enum RibbonButtonStyle { Normal, DropDown, SplitDropDown }

    public enum RibbonElementSizeMode { None, DropDown, Overflow, Compact, Medium, Large }

    /// <summary>A list that tells its owner of each item added or removed.</summary>
    public class RibbonCollection<T> : Collection<T>
    {
        private readonly Action<T> added;
        private readonly Action<T> removed;

        internal RibbonCollection(Action<T> added, Action<T> removed)
        {
            this.added = added;
            this.removed = removed;
        }

        public void AddRange(params T[] items)
        {
            foreach (T item in items)
                Add(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added(item);
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            removed(item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }

    /// <summary>The ribbon: a strip of tabs docked at the top of its form.</summary>
    public class Ribbon : Control
    {
        private readonly TabControl tabControl = new TabControl();
        private bool minimized;

        public Ribbon()
        {
            Dock = DockStyle.Top;
            Height = 122;
            tabControl.Dock = DockStyle.Fill;
            Controls.Add(tabControl);
            Tabs = new RibbonCollection<RibbonTab>(
                t => tabControl.TabPages.Add(t.Page),
                t => tabControl.TabPages.Remove(t.Page));
            OrbDropDown = new RibbonOrbDropDown();
            QuickAcessToolbar = new RibbonQuickAccessToolbar();
        }

        public RibbonCollection<RibbonTab> Tabs { get; private set; }

        /// <summary>Shows only the tab headers while set.</summary>
        public bool Minimized
        {
            get { return minimized; }
            set
            {
                minimized = value;
                Height = value ? tabControl.ItemSize.Height + 6 : 122;
            }
        }

        /// <summary>
        /// This stub only stores TabSpacing; the TabControl keeps its own spacing, whereas the
        /// ribbon library spaces its tabs by this value.
        /// </summary>
        public int TabSpacing { get; set; }

        /// <summary>
        /// This stub only stores OrbImage and draws no orb, whereas the ribbon library paints this
        /// image on its orb button.
        /// </summary>
        public Image OrbImage { get; set; }

        public RibbonOrbDropDown OrbDropDown { get; private set; }

        public RibbonQuickAccessToolbar QuickAcessToolbar { get; private set; }
    }

    /// <summary>The drop-down of the orb button; the stand-in shows no orb, so it is never opened.</summary>
    public class RibbonOrbDropDown : Control
    {
        public int BorderRoundness { get; set; }
    }

    /// <summary>Base of everything placed into a ribbon panel.</summary>
    public abstract class RibbonItem : Component
    {
        private string text;
        private bool enabled = true;
        private string toolTip;

        public event EventHandler Click;

        public string AltKey { get; set; }

        public virtual Image Image { get; set; }

        public virtual Image SmallImage { get; set; }

        public object Tag { get; set; }

        public string ToolTipTitle { get; set; }

        public Image ToolTipImage { get; set; }

        public RibbonElementSizeMode MaxSizeMode { get; set; } = RibbonElementSizeMode.Large;

        public string Text
        {
            get { return text; }
            set { text = value; Refresh(); }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; Refresh(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Refresh(); }
        }

        /// <summary>The control that shows this item.</summary>
        [Browsable(false)]
        public abstract Control Control { get; }

        public void PerformClick()
        {
            if (enabled)
                OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            Click?.Invoke(this, e);
        }

        protected virtual void Refresh()
        {
        }
    }

    /// <summary>A button; a split button also opens the list of its drop-down items.</summary>
    public class RibbonButton : RibbonItem
    {
        private static readonly ToolTip tips = new ToolTip();
        private readonly FlowLayoutPanel box = new FlowLayoutPanel();
        private readonly Button button = new Button();
        private readonly Button arrow = new Button();
        private readonly ContextMenuStrip menu = new ContextMenuStrip();
        private Image image;
        private Image smallImage;
        private RibbonButtonStyle style;

        public RibbonButton()
        {
            box.AutoSize = true;
            box.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            box.WrapContents = false;
            box.Margin = new Padding(1);
            button.AutoSize = true;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => PerformClick();
            arrow.Text = "▾";
            arrow.Width = 16;
            arrow.FlatStyle = FlatStyle.Flat;
            arrow.FlatAppearance.BorderSize = 0;
            arrow.Visible = false;
            arrow.Click += (s, e) => menu.Show(arrow, new Point(0, arrow.Height));
            box.Controls.Add(button);
            box.Controls.Add(arrow);
            DropDownItems = new RibbonCollection<RibbonItem>(AddDropDownItem, RemoveDropDownItem);
            Refresh();
        }

        public RibbonCollection<RibbonItem> DropDownItems { get; private set; }

        /// <summary>
        /// DropDownArrowDirection and DropDownArrowSize are stored only. The stub always shows the
        /// same 16-pixel-wide down-arrow button, while the library draws the arrow in the given
        /// direction and size.
        /// </summary>
        public RibbonArrowDirection DropDownArrowDirection { get; set; }

        public Size DropDownArrowSize { get; set; }

        public RibbonButtonStyle Style
        {
            get { return style; }
            set { style = value; Refresh(); }
        }

        public override Image Image
        {
            get { return image; }
            set { image = value; Refresh(); }
        }

        public override Image SmallImage
        {
            get { return smallImage; }
            set { smallImage = value; Refresh(); }
        }

        public override Control Control { get { return box; } }

        /// <summary>The button that raises Click.</summary>
        [Browsable(false)]
        public Button Button { get { return button; } }

        /// <summary>The menu that lists the drop-down items.</summary>
        [Browsable(false)]
        public ContextMenuStrip DropDown { get { return menu; } }

        protected override void OnClick(EventArgs e)
        {
            // a plain drop-down button only opens its list
            if (style == RibbonButtonStyle.DropDown)
                menu.Show(button, new Point(0, button.Height));
            else
                base.OnClick(e);
        }

        protected override void Refresh()
        {
            if (button == null)
                return;
            button.Text = Text;
            button.Enabled = Enabled;
            arrow.Enabled = Enabled;
            bool large = MaxSizeMode == RibbonElementSizeMode.Large && image != null;
            button.Image = large ? image : (smallImage ?? image);
            button.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            arrow.Visible = style != RibbonButtonStyle.Normal || DropDownItems.Count > 0;
            arrow.Height = button.Height;
            tips.SetToolTip(button, ToolTip ?? Text);
        }

        private void AddDropDownItem(RibbonItem item)
        {
            ToolStripMenuItem mi = new ToolStripMenuItem(item.Text, item.SmallImage ?? item.Image);
            mi.Tag = item;
            mi.Click += (s, e) => item.PerformClick();
            menu.Opening += (s, e) => { mi.Text = item.Text; mi.Enabled = item.Enabled; };
            menu.Items.Add(mi);
            Refresh();
        }

        private void RemoveDropDownItem(RibbonItem item)
        {
            foreach (ToolStripItem mi in menu.Items)
                if (mi.Tag == item)
                {
                    menu.Items.Remove(mi);
                    break;
                }
            Refresh();
        }
    }

    /// <summary>A row of items shown side by side.</summary>
    public class RibbonItemGroup : RibbonItem
    {
        private readonly FlowLayoutPanel row = new FlowLayoutPanel();

        public RibbonItemGroup()
        {
            row.AutoSize = true;
            row.WrapContents = false;
            Items = new RibbonCollection<RibbonItem>(i => row.Controls.Add(i.Control), i => row.Controls.Remove(i.Control));
        }

        public RibbonCollection<RibbonItem> Items { get; private set; }

        public override Control Control { get { return row; } }
    }

    /// <summary>The quick-access toolbar beside the orb; the stand-in shows none.</summary>
    public class RibbonQuickAccessToolbar : RibbonItemGroup
    {
    }

    /// <summary>A titled group of items inside a tab.</summary>
    public class RibbonPanel : Component
    {
        private readonly GroupBox group = new GroupBox();
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel();
        private string text;

        public RibbonPanel()
        {
            group.AutoSize = true;
            group.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            group.Padding = new Padding(3);
            flow.AutoSize = true;
            flow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flow.Location = new Point(3, 16);
            flow.WrapContents = false;
            flow.FlowDirection = FlowDirection.LeftToRight;
            group.Controls.Add(flow);
            Items = new RibbonCollection<RibbonItem>(i => flow.Controls.Add(i.Control), i => flow.Controls.Remove(i.Control));
        }

        public RibbonCollection<RibbonItem> Items { get; private set; }

        public object Tag { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; group.Text = value; }
        }

        [Browsable(false)]
        public Control Control { get { return group; } }
    }

    /// <summary>A tab of the ribbon.</summary>
    public class RibbonTab : Component
    {
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel();
        private string text;

        public RibbonTab()
        {
            Page = new TabPage();
            flow.Dock = DockStyle.Fill;
            flow.WrapContents = false;
            Page.Controls.Add(flow);
            Panels = new RibbonCollection<RibbonPanel>(p => flow.Controls.Add(p.Control), p => flow.Controls.Remove(p.Control));
        }

        public RibbonCollection<RibbonPanel> Panels { get; private set; }

        public object Tag { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; Page.Text = value; }
        }

        [Browsable(false)]
        public TabPage Page { get; private set; }
    }
}
