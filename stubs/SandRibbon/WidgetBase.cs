// Stand-in for Divelements.SandRibbon (the ribbon library, not served by any package registry):
// the widget model. A widget is a light Component that a host control (Ribbon tab, status bar,
// quick access toolbar, popup) lays out, paints and hit-tests; Bounds are in the host's client
// coordinates. Only the members the project calls are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandRibbon.Rendering;

namespace Divelements.SandRibbon
{
    public class WidgetBase : Component
    {
        private string _text = string.Empty;
        private bool _enabled = true;
        private bool _visible = true;
        private Font _font;
        private Color _foreColor = SystemColors.ControlText;
        private bool _useForeColor;

        public virtual string Text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text != value) { _text = value; Changed(); }
            }
        }

        public object Tag { get; set; }

        public bool Enabled
        {
            get { return _enabled; }
            set { if (_enabled != value) { _enabled = value; Changed(); } }
        }

        public bool Visible
        {
            get { return _visible; }
            set { if (_visible != value) { _visible = value; Changed(); } }
        }

        /// <summary>The font set on the widget, else its host's, else the default control font.</summary>
        public Font Font
        {
            get { return _font ?? (HostControl != null ? HostControl.Font : Control.DefaultFont); }
            set { if (_font != value) { _font = value; Changed(); } }
        }

        /// <summary>Used for the text only while UseForeColor is true.</summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { if (_foreColor != value) { _foreColor = value; Changed(); } }
        }

        public bool UseForeColor
        {
            get { return _useForeColor; }
            set { if (_useForeColor != value) { _useForeColor = value; Changed(); } }
        }

        public WidgetEdges Margin { get; set; }

        public WidgetEdges Padding { get; set; }

        public Size MinimumSize { get; set; }

        /// <summary>Widen to the column the widget stands in.</summary>
        public bool Stretch { get; set; }

        public SuperToolTip ToolTip { get; set; }

        /// <summary>Where the host last laid the widget out, in the host's client coordinates.</summary>
        public Rectangle Bounds { get; internal set; }

        /// <summary>The control the widget was last laid out in; null before it is first shown.</summary>
        public Control HostControl { get; internal set; }

        public ParentWidgetBase ParentItem { get; internal set; }

        /// <summary>The collection the widget is in, so adding it elsewhere can take it out.</summary>
        internal WidgetCollection OwnerCollection { get; set; }

        /// <summary>True while the mouse is over the widget.</summary>
        public bool Hot { get; internal set; }

        protected Rectangle DrawingBounds
        {
            get { return Bounds; }
        }

        protected Rectangle BoundsWithoutPadding
        {
            get
            {
                Rectangle b = Bounds;
                return new Rectangle(b.X + Padding.Left, b.Y + Padding.Top,
                    Math.Max(0, b.Width - Padding.Left - Padding.Right),
                    Math.Max(0, b.Height - Padding.Top - Padding.Bottom));
            }
        }

        public event EventHandler Activate;

        public void PerformActivate()
        {
            OnActivate(EventArgs.Empty);
        }

        protected virtual void OnActivate(EventArgs e)
        {
            Activate?.Invoke(this, e);
        }

        /// <summary>Enabled, and every parent enabled too; a chunk's own state greys only its
        /// caption (the program disables a chunk whose tag no command consumer claims, and still
        /// uses its items).</summary>
        internal bool EffectiveEnabled
        {
            get { return Enabled && (ParentItem == null || (ParentItem is RibbonChunk ? ParentItem.ParentItem == null || ParentItem.ParentItem.EffectiveEnabled : ParentItem.EffectiveEnabled)); }
        }

        /// <summary>Repaints (and so re-lays out) the nearest host that shows this widget.</summary>
        internal void Changed()
        {
            for (WidgetBase w = this; w != null; w = w.ParentItem)
            {
                if (w.HostControl != null && !w.HostControl.IsDisposed)
                {
                    w.HostControl.Invalidate();
                    return;
                }
            }
        }

        internal Size MeasureText(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Size.Empty;
            return TextRenderer.MeasureText(text, Font);
        }

        /// <summary>The size the widget wants, Margin included.</summary>
        internal Size Measure()
        {
            Size s = MeasureContent();
            s.Width = Math.Max(s.Width + Padding.Left + Padding.Right, MinimumSize.Width);
            s.Height = Math.Max(s.Height + Padding.Top + Padding.Bottom, MinimumSize.Height);
            return new Size(s.Width + Margin.Left + Margin.Right, s.Height + Margin.Top + Margin.Bottom);
        }

        internal virtual Size MeasureContent()
        {
            Size t = MeasureText(Text);
            return new Size(t.Width + 6, Math.Max(t.Height + 4, WidgetPainter.SmallRowHeight));
        }

        /// <summary>Places the widget in the given cell (Margin included) of the host.</summary>
        internal virtual void Arrange(Rectangle cell, Control host)
        {
            HostControl = host;
            Bounds = new Rectangle(cell.X + Margin.Left, cell.Y + Margin.Top,
                Math.Max(0, cell.Width - Margin.Left - Margin.Right),
                Math.Max(0, cell.Height - Margin.Top - Margin.Bottom));
        }

        internal virtual void Paint(Graphics g)
        {
            WidgetPainter.DrawText(g, this, Text, BoundsWithoutPadding, ContentAlignment.MiddleLeft);
        }

        /// <summary>The innermost visible widget at the point, or null.</summary>
        internal virtual WidgetBase HitTest(Point p)
        {
            return Visible && Bounds.Contains(p) ? this : null;
        }

        /// <summary>Whether the widget reacts to the mouse (is highlighted and clickable).</summary>
        internal virtual bool Interactive
        {
            get { return false; }
        }

        /// <summary>A click at the point (host coordinates); the popup host closes after it unless
        /// the widget opened a popup of its own.</summary>
        internal virtual void Click(Point p)
        {
            if (EffectiveEnabled)
                PerformActivate();
        }
    }

    /// <summary>A widget holding other widgets.</summary>
    public class ParentWidgetBase : WidgetBase
    {
        private readonly WidgetCollection _items;

        public ParentWidgetBase()
        {
            _items = new WidgetCollection(this);
        }

        public WidgetCollection Items
        {
            get { return _items; }
        }

        protected virtual void OnChildItemsChanged()
        {
            Changed();
        }

        internal void ChildItemsChanged()
        {
            OnChildItemsChanged();
        }

        internal virtual bool Vertical
        {
            get { return false; }
        }

        internal override Size MeasureContent()
        {
            int w = 0, h = 0;
            foreach (WidgetBase item in _items)
            {
                if (!item.Visible)
                    continue;
                Size s = item.Measure();
                if (Vertical) { w = Math.Max(w, s.Width); h += s.Height; }
                else { w += s.Width; h = Math.Max(h, s.Height); }
            }
            return new Size(w, h);
        }

        internal override void Arrange(Rectangle cell, Control host)
        {
            base.Arrange(cell, host);
            Rectangle r = BoundsWithoutPadding;
            int x = r.X, y = r.Y;
            foreach (WidgetBase item in _items)
            {
                if (!item.Visible)
                    continue;
                Size s = item.Measure();
                if (Vertical)
                {
                    item.Arrange(new Rectangle(r.X, y, r.Width, s.Height), host);
                    y += s.Height;
                }
                else
                {
                    item.Arrange(new Rectangle(x, r.Y, s.Width, r.Height), host);
                    x += s.Width;
                }
            }
        }

        internal override void Paint(Graphics g)
        {
            foreach (WidgetBase item in _items)
                if (item.Visible)
                    item.Paint(g);
        }

        internal override WidgetBase HitTest(Point p)
        {
            if (!Visible || !Bounds.Contains(p))
                return null;
            foreach (WidgetBase item in _items)
            {
                WidgetBase hit = item.HitTest(p);
                if (hit != null)
                    return hit;
            }
            return this;
        }

        internal override void Click(Point p)
        {
        }
    }

    /// <summary>The children of a widget. Adding a widget takes it out of the collection it was
    /// in before (as Controls.Add does) and makes the owner its ParentItem.</summary>
    public class WidgetCollection : Collection<WidgetBase>
    {
        private readonly ParentWidgetBase _owner;

        internal WidgetCollection(ParentWidgetBase owner)
        {
            _owner = owner;
        }

        public void AddRange(WidgetBase[] widgets)
        {
            foreach (WidgetBase w in widgets)
                Add(w);
        }

        protected override void InsertItem(int index, WidgetBase item)
        {
            if (item != null && item.OwnerCollection != null && item.OwnerCollection != this)
            {
                WidgetCollection old = item.OwnerCollection;
                old.Remove(item);
            }
            base.InsertItem(index, item);
            Attach(item);
            _owner.ChildItemsChanged();
        }

        protected override void SetItem(int index, WidgetBase item)
        {
            WidgetBase old = this[index];
            if (item != null && item.OwnerCollection != null && item.OwnerCollection != this)
                item.OwnerCollection.Remove(item);
            base.SetItem(index, item);
            Detach(old);
            Attach(item);
            _owner.ChildItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            WidgetBase old = this[index];
            base.RemoveItem(index);
            Detach(old);
            _owner.ChildItemsChanged();
        }

        protected override void ClearItems()
        {
            List<WidgetBase> old = new List<WidgetBase>(this);
            base.ClearItems();
            foreach (WidgetBase w in old)
                Detach(w);
            _owner.ChildItemsChanged();
        }

        private void Attach(WidgetBase w)
        {
            if (w == null)
                return;
            w.OwnerCollection = this;
            w.ParentItem = _owner;
        }

        /// <summary>Forgets the owner once the widget is no longer in this collection.</summary>
        private void Detach(WidgetBase w)
        {
            if (w == null || w.OwnerCollection != this || Contains(w))
                return;
            w.OwnerCollection = null;
            w.ParentItem = null;
            w.HostControl = null;
        }
    }

    /// <summary>The hidden widget holding the children of something that is not a widget itself
    /// (the chunks of a ribbon tab, the submenu of a menu item).</summary>
    internal sealed class ItemsRoot : ParentWidgetBase
    {
        private readonly Action _changed;

        internal ItemsRoot(Action changed)
        {
            _changed = changed;
        }

        protected override void OnChildItemsChanged()
        {
            _changed();
        }
    }

    /// <summary>Space around (Margin) or inside (Padding) a widget.</summary>
    public struct WidgetEdges
    {
        internal readonly int Left, Top, Right, Bottom;

        public WidgetEdges(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>The tooltip of a widget: a title with an optional description.</summary>
    public class SuperToolTip
    {
        internal readonly string Title;

        public SuperToolTip(string title) : this(title, string.Empty, null, false)
        {
        }

        public SuperToolTip(string title, string description) : this(title, description, null, false)
        {
        }

        public SuperToolTip(string title, string description, Image image, bool showHelp)
        {
            Title = title ?? string.Empty;
            Description = description ?? string.Empty;
        }

        public string Description { get; set; }

        internal string DisplayText
        {
            get { return string.IsNullOrEmpty(Description) ? Title : Title + Environment.NewLine + Description; }
        }
    }

    /// <summary>Where a button puts its text relative to its image; all but SideBySide and Auto
    /// (for small images) give a large button with the text under the image.</summary>
    public enum TextContentRelation
    {
        Auto,
        SideBySide,
        Underneath,
        UnderneathImage,
        TextUnderImage,
        TextBelowImage,
        ImageAboveText,
        ElementBelow,
        CenterAlignLargeIcon
    }

    public enum LayoutDirection
    {
        Right,
        Vertical
    }

    /// <summary>How a button with a popup opens it: the split styles keep a separate arrow part,
    /// the others open the popup from the whole button.</summary>
    public enum DropDownStyle
    {
        None,
        Arrow,
        DropDown,
        Menu,
        List,
        PopupOnly,
        Split,
        SplitButton,
        SplitButtonDropDown
    }

    public enum Alignment
    {
        Near,
        Center
    }

    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(RenderingContext context)
        {
            RenderingContext = context;
        }

        public RenderingContext RenderingContext { get; private set; }
    }
}

namespace Divelements.SandRibbon.Rendering
{
    public class RenderingContext
    {
        internal RenderingContext(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }
    }
}
