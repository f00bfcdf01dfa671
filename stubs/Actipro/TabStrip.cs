// Stand-in for ActiproSoftware.UIStudio.TabStrip (not served by any package registry): a tab
// strip showing one page at a time, with a row of tabs for its active pages, an optional close
// button that raises the "Close" command, tab tooltips and tab context menus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Drawing;
using ActiproSoftware.WinUICore.Commands;

namespace ActiproSoftware.UIStudio.TabStrip
{
    public enum TabStripTabAlignment
    {
        Top,
        Bottom
    }

    /// <summary>A page of a tab strip; only active pages get a tab.</summary>
    public class TabStripPage : Panel
    {
        private Image _image;
        private bool _active = true;

        public TabStripPage()
        {
        }

        public TabStripPage(string key, string text, Image image)
        {
            Key = key;
            Text = text;
            _image = image;
        }

        public string Key { get; set; }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Parent?.Invalidate(); }
        }

        public string ToolTipText { get; set; }

        /// <summary>Whether the page has a tab. Deactivating the selected page selects another.</summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                if (_active == value)
                    return;
                _active = value;
                (Parent as TabStrip)?.PagesChanged();
            }
        }

        /// <summary>The control of the page that has (or gets) the focus when the page is selected.</summary>
        public Control ActiveControl { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Parent?.Invalidate();
        }
    }

    public class TabStripPageEventArgs : EventArgs
    {
        public TabStripPageEventArgs(TabStripPage page)
        {
            TabStripPage = page;
        }

        public TabStripPage TabStripPage { get; private set; }
    }

    public class TabStripPageContextMenuEventArgs : TabStripPageEventArgs
    {
        public TabStripPageContextMenuEventArgs(TabStripPage page) : base(page)
        {
        }
    }

    public delegate void TabStripPageEventHandler(object sender, TabStripPageEventArgs e);

    /// <summary>The look of the strip's buttons; unset fills use the system highlight colours.</summary>
    public class VisualStudio2005ToolWindowTabStripRenderer
    {
        public MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }

        public MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    /// <summary>The pages of a tab strip: its TabStripPage child controls, in order.</summary>
    public class TabStripPageCollection : IEnumerable<TabStripPage>
    {
        private readonly TabStrip _strip;
        private readonly List<TabStripPage> _pages = new List<TabStripPage>();

        internal TabStripPageCollection(TabStrip strip)
        {
            _strip = strip;
        }

        public int Count
        {
            get { return _pages.Count; }
        }

        public TabStripPage this[int index]
        {
            get { return _pages[index]; }
        }

        public void Add(TabStripPage page)
        {
            _strip.Controls.Add(page);
        }

        public void Remove(TabStripPage page)
        {
            _strip.Controls.Remove(page);
        }

        public void RemoveAt(int index)
        {
            _strip.Controls.Remove(_pages[index]);
        }

        public void Clear()
        {
            foreach (TabStripPage page in _pages.ToArray())
                _strip.Controls.Remove(page);
        }

        public int IndexOf(TabStripPage page)
        {
            return _pages.IndexOf(page);
        }

        internal void Added(TabStripPage page)
        {
            _pages.Add(page);
        }

        internal void Removed(TabStripPage page)
        {
            _pages.Remove(page);
        }

        public IEnumerator<TabStripPage> GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TabStrip : Control, ISupportInitialize
    {
        private const int TabHeight = 22, CloseWidth = 18;
        private readonly TabStripPageCollection _pages;
        private readonly List<KeyValuePair<TabStripPage, Rectangle>> _tabs = new List<KeyValuePair<TabStripPage, Rectangle>>();
        private readonly ToolTip _toolTip = new ToolTip();
        private TabStripPage _selectedPage;
        private TabStripPage _tipPage;
        private TabStripTabAlignment _tabAlignment;
        private bool _closeButtonVisible, _singleTabVisible = true, _closeHot, _initializing;

        public TabStrip()
        {
            _pages = new TabStripPageCollection(this);
        }

        public TabStripPageCollection Pages
        {
            get { return _pages; }
        }

        public TabStripPage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                if (_selectedPage == value)
                    return;
                _selectedPage = value;
                PerformLayout();
                Invalidate();
                if (AutoSetFocusOnClick && _selectedPage != null && _selectedPage.ActiveControl != null && ContainsFocus)
                    _selectedPage.ActiveControl.Focus();
                SelectionChanged?.Invoke(this, new TabStripPageEventArgs(_selectedPage));
            }
        }

        /// <summary>Index of the selected page in Pages, or -1.</summary>
        public int SelectedIndex
        {
            get { return _selectedPage == null ? -1 : _pages.IndexOf(_selectedPage); }
            set { SelectedPage = value >= 0 && value < _pages.Count ? _pages[value] : null; }
        }

        public bool AutoSetFocusOnClick { get; set; }

        public bool CloseButtonVisible
        {
            get { return _closeButtonVisible; }
            set { _closeButtonVisible = value; Invalidate(); }
        }

        /// <summary>Whether the tab row shows while only one page is active.</summary>
        public bool SingleTabVisible
        {
            get { return _singleTabVisible; }
            set { _singleTabVisible = value; PerformLayout(); Invalidate(); }
        }

        public TabStripTabAlignment TabAlignment
        {
            get { return _tabAlignment; }
            set { _tabAlignment = value; PerformLayout(); Invalidate(); }
        }

        public VisualStudio2005ToolWindowTabStripRenderer Renderer { get; set; }

        public event CommandEventHandler Command;

        public event TabStripPageEventHandler SelectionChanged;

        /// <summary>Raised before a tab's tooltip shows, so a handler can set its ToolTipText.</summary>
        public event TabStripPageEventHandler TabStripPageTabToolTipDisplaying;

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            PagesChanged();
        }

        /// <summary>A tab was right-clicked; the strip's own ContextMenuStrip opens as for any control.</summary>
        protected virtual void OnTabStripPageTabContextMenu(TabStripPageContextMenuEventArgs e)
        {
        }

        private bool TabRowShown
        {
            get
            {
                int active = 0;
                foreach (TabStripPage p in _pages)
                    if (p.Active)
                        active++;
                return active > 1 || (active == 1 && _singleTabVisible);
            }
        }

        private Rectangle TabRow
        {
            get
            {
                if (!TabRowShown)
                    return Rectangle.Empty;
                return _tabAlignment == TabStripTabAlignment.Top
                    ? new Rectangle(0, 0, Width, TabHeight) : new Rectangle(0, Height - TabHeight, Width, TabHeight);
            }
        }

        private Rectangle CloseButton
        {
            get
            {
                Rectangle row = TabRow;
                return _closeButtonVisible && !row.IsEmpty ? new Rectangle(row.Right - CloseWidth, row.Y + 2, CloseWidth - 2, row.Height - 4) : Rectangle.Empty;
            }
        }

        /// <summary>Keeps the selection on an active page after pages change.</summary>
        internal void PagesChanged()
        {
            if (_initializing)
                return;
            if (_selectedPage == null || !_selectedPage.Active || _selectedPage.Parent != this)
            {
                TabStripPage next = null;
                foreach (TabStripPage p in _pages)
                    if (p.Active)
                    {
                        next = p;
                        break;
                    }
                SelectedPage = next;
            }
            PerformLayout();
            Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is TabStripPage page)
            {
                _pages.Added(page);
                PagesChanged();
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is TabStripPage page)
            {
                _pages.Removed(page);
                PagesChanged();
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_pages == null)
                return;
            Rectangle row = TabRow;
            Rectangle area = row.IsEmpty ? ClientRectangle
                : _tabAlignment == TabStripTabAlignment.Top ? new Rectangle(0, row.Bottom, Width, Height - row.Height)
                : new Rectangle(0, 0, Width, Height - row.Height);
            foreach (TabStripPage p in _pages)
            {
                bool show = p == _selectedPage;
                if (show)
                    p.Bounds = area;
                if (p.Visible != show)
                    p.Visible = show;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _tabs.Clear();
            Rectangle row = TabRow;
            if (row.IsEmpty)
                return;
            Graphics g = e.Graphics;
            g.FillRectangle(SystemBrushes.Control, row);
            int x = row.X + 2, limit = row.Right - (_closeButtonVisible ? CloseWidth : 0);
            foreach (TabStripPage p in _pages)
            {
                if (!p.Active)
                    continue;
                int w = TextRenderer.MeasureText(p.Text ?? string.Empty, Font).Width + 12 + (p.Image != null ? p.Image.Width + 4 : 0);
                w = Math.Min(w, Math.Max(24, limit - x));
                Rectangle r = new Rectangle(x, row.Y + 1, w, row.Height - 2);
                _tabs.Add(new KeyValuePair<TabStripPage, Rectangle>(p, r));
                if (p == _selectedPage)
                {
                    g.FillRectangle(SystemBrushes.Window, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
                int tx = r.X + 6;
                if (p.Image != null)
                {
                    g.DrawImage(p.Image, new Rectangle(tx, r.Y + (r.Height - p.Image.Height) / 2, p.Image.Width, p.Image.Height));
                    tx += p.Image.Width + 4;
                }
                TextRenderer.DrawText(g, p.Text, Font, new Rectangle(tx, r.Y, Math.Max(0, r.Right - tx), r.Height), SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                x += w + 2;
                if (x >= limit)
                    break;
            }
            Rectangle close = CloseButton;
            if (!close.IsEmpty)
            {
                if (_closeHot)
                {
                    MultiColorLinearGradient fill = Renderer?.TabStripButtonHotBackgroundFill;
                    using (Brush b = fill != null ? fill.CreateBrush(close) : new SolidBrush(SystemColors.ControlLight))
                        g.FillRectangle(b, close);
                }
                using (Pen p = new Pen(SystemColors.ControlText, 2))
                {
                    int cx = close.X + close.Width / 2, cy = close.Y + close.Height / 2;
                    g.DrawLine(p, cx - 4, cy - 4, cx + 4, cy + 4);
                    g.DrawLine(p, cx + 4, cy - 4, cx - 4, cy + 4);
                }
            }
        }

        private TabStripPage TabAt(Point p)
        {
            foreach (KeyValuePair<TabStripPage, Rectangle> t in _tabs)
                if (t.Value.Contains(p))
                    return t.Key;
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TabStripPage page = TabAt(e.Location);
            if (page == null)
                return;
            if (e.Button == MouseButtons.Left)
                SelectedPage = page;
            else if (e.Button == MouseButtons.Right)
                OnTabStripPageTabContextMenu(new TabStripPageContextMenuEventArgs(page));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left && CloseButton.Contains(e.Location))
                Command?.Invoke(this, new CommandEventArgs(new Command("Close")));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool hot = CloseButton.Contains(e.Location);
            if (hot != _closeHot)
            {
                _closeHot = hot;
                Invalidate();
            }
            TabStripPage page = TabAt(e.Location);
            if (page == _tipPage)
                return;
            _tipPage = page;
            if (page != null)
                TabStripPageTabToolTipDisplaying?.Invoke(this, new TabStripPageEventArgs(page));
            _toolTip.SetToolTip(this, page?.ToolTipText);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _tipPage = null;
            if (_closeHot)
            {
                _closeHot = false;
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
