// Stand-in for the Infragistics WinForms tab control (Infragistics.Win.UltraWinTabControl): a
// control that draws a strip of tab headers and shows the page control of the selected tab below
// it. Tabs can be hidden; clicking a header selects its tab and raises SelectedTabChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabScrollButtons
    {
        Default,
        None,
        Always,
        Automatic
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>The panel that holds one tab's controls.</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>The panel of controls every tab shares.</summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }

    /// <summary>One tab: its header text and its page.</summary>
    public class UltraTab
    {
        private UltraTabPageControl _tabPage;
        private string _text;
        private bool _visible = true;

        public UltraTab()
        {
        }

        internal UltraTabControl Owner { get; set; }

        public object Tag { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; Owner?.OnTabsChanged(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;
                _visible = value;
                Owner?.OnTabVisibleChanged(this);
            }
        }

        public UltraTabPageControl TabPage
        {
            get { return _tabPage; }
            set
            {
                _tabPage = value;
                if (value != null) value.Tab = this;
                Owner?.OnTabsChanged();
            }
        }

        public int Index
        {
            get { return Owner != null ? Owner.Tabs.IndexOf(this) : -1; }
        }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly List<UltraTab> _tabs = new List<UltraTab>();
        private readonly UltraTabControl _owner;

        internal UltraTabsCollection(UltraTabControl owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _tabs.Count; }
        }

        public UltraTab this[int index]
        {
            get { return _tabs[index]; }
        }

        public int IndexOf(UltraTab tab)
        {
            return _tabs.IndexOf(tab);
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs)
            {
                tab.Owner = _owner;
                if (tab.TabPage != null) tab.TabPage.Tab = tab;
                _tabs.Add(tab);
            }
            _owner.OnTabsChanged();
        }

        public IEnumerator<UltraTab> GetEnumerator()
        {
            return _tabs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _tabs.GetEnumerator();
        }
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class UltraTabControl : Control, ISupportInitialize
    {
        private readonly List<Rectangle> _headerBounds = new List<Rectangle>();
        private UltraTab _selectedTab;

        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public UltraTabsCollection Tabs { get; private set; }

        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        /// <summary>
        /// ScrollButtons is only stored in this stub: headers that run past the right edge are
        /// clipped and never scroll, unlike Infragistics, which can show scroll buttons for them.
        /// </summary>
        public Infragistics.Win.UltraWinTabs.TabScrollButtons ScrollButtons { get; set; }

        public UltraTab SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (value == _selectedTab || (value != null && value.Owner != this)) return;
                _selectedTab = value;
                ShowSelectedPage();
                SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(value));
            }
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        private int HeaderHeight
        {
            get { return Font.Height + 8; }
        }

        internal void OnTabsChanged()
        {
            if (_selectedTab == null) _selectedTab = Tabs.FirstOrDefault(t => t.Visible);
            ShowSelectedPage();
        }

        internal void OnTabVisibleChanged(UltraTab tab)
        {
            if (!tab.Visible && tab == _selectedTab)
            {
                SelectedTab = Tabs.FirstOrDefault(t => t.Visible);
            }
            else
            {
                OnTabsChanged();
            }
        }

        /// <summary>Shows the selected tab's page over the page area and hides the others.</summary>
        private void ShowSelectedPage()
        {
            Rectangle area = new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight));
            foreach (UltraTab tab in Tabs)
            {
                if (tab.TabPage == null) continue;
                bool show = tab == _selectedTab;
                tab.TabPage.Bounds = area;
                tab.TabPage.Visible = show;
                if (show) tab.TabPage.BringToFront();
            }
            if (SharedControlsPage != null)
            {
                SharedControlsPage.Bounds = area;
                SharedControlsPage.Visible = SharedControlsPage.Controls.Count > 0;
            }
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle area = new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight));
            foreach (UltraTab tab in Tabs)
            {
                if (tab.TabPage != null) tab.TabPage.Bounds = area;
            }
            if (SharedControlsPage != null) SharedControlsPage.Bounds = area;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ShowSelectedPage();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            _headerBounds.Clear();
            int x = 2;
            foreach (UltraTab tab in Tabs)
            {
                if (!tab.Visible)
                {
                    _headerBounds.Add(Rectangle.Empty);
                    continue;
                }
                string text = tab.Text ?? string.Empty;
                int width = TextRenderer.MeasureText(e.Graphics, text, Font).Width + 16;
                bool selected = tab == _selectedTab;
                var bounds = new Rectangle(x, selected ? 0 : 2, width, HeaderHeight - (selected ? 0 : 2));
                _headerBounds.Add(bounds);
                using (var brush = new SolidBrush(selected ? SystemColors.Window : SystemColors.Control))
                {
                    e.Graphics.FillRectangle(brush, bounds);
                }
                e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                TextRenderer.DrawText(e.Graphics, text, Font, bounds, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                x += width;
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (int i = 0; i < _headerBounds.Count && i < Tabs.Count; i++)
            {
                if (_headerBounds[i].Contains(e.Location))
                {
                    SelectedTab = Tabs[i];
                    return;
                }
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            OnTabsChanged();
        }
    }
}
