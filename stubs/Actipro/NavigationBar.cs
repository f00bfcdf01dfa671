// Stand-in for ActiproSoftware.UIStudio.NavigationBar (not served by any package registry): a
// navigation bar showing the selected pane under a header, with a button per pane at the bottom
// (large buttons up to MaximumBarButtonCount, small image buttons for the rest).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.NavigationBar
{
    /// <summary>A page of a navigation bar, chosen by its button.</summary>
    public class NavigationPane : Panel
    {
        private int _imageIndex = -1;
        private int _defaultSortOrder;

        public string Key { get; set; }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; Parent?.Invalidate(); }
        }

        /// <summary>Order of the pane's button among the others (lower first).</summary>
        public int DefaultSortOrder
        {
            get { return _defaultSortOrder; }
            set { _defaultSortOrder = value; Parent?.PerformLayout(); }
        }

        public Font ButtonFont { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Parent?.Invalidate();
        }
    }

    /// <summary>The panes of a navigation bar: its NavigationPane child controls, in button order.</summary>
    public class NavigationPaneCollection : IEnumerable<NavigationPane>
    {
        private readonly NavigationBar _bar;

        internal NavigationPaneCollection(NavigationBar bar)
        {
            _bar = bar;
        }

        public int Count
        {
            get { return Ordered().Count; }
        }

        public NavigationPane this[int index]
        {
            get { return Ordered()[index]; }
        }

        public void Remove(NavigationPane pane)
        {
            _bar.Controls.Remove(pane);
        }

        internal int IndexOf(NavigationPane pane)
        {
            return Ordered().IndexOf(pane);
        }

        private List<NavigationPane> Ordered()
        {
            return _bar.Controls.OfType<NavigationPane>().Select((p, i) => new { p, i })
                .OrderBy(x => x.p.DefaultSortOrder).ThenBy(x => x.i).Select(x => x.p).ToList();
        }

        public IEnumerator<NavigationPane> GetEnumerator()
        {
            return Ordered().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Fills for the bar's header and pane buttons; unset ones use system colours.</summary>
    public class Office2007NavigationBarRenderer
    {
        /// <summary>
        /// This stub ignores the colour scheme and leaves every fill null until one is set, so the
        /// bar paints with system colours; Actipro's renderer takes its colours from the scheme it
        /// is given.
        /// </summary>
        public Office2007NavigationBarRenderer(WindowsColorSchemeType colorScheme)
        {
        }

        public MultiColorLinearGradient NavigationBarSubHeaderBackgroundFill { get; set; }

        public MultiColorLinearGradient NavigationPaneDefaultButtonBackgroundFill { get; set; }

        public MultiColorLinearGradient NavigationPaneDefaultButtonHotBackgroundFill { get; set; }

        public MultiColorLinearGradient NavigationPaneDefaultButtonHotPressedBackgroundFill { get; set; }

        public MultiColorLinearGradient NavigationPaneDefaultButtonPressedBackgroundFill { get; set; }
    }

    public class NavigationBar : Control, ISupportInitialize
    {
        private const int HeaderHeight = 24, ButtonHeight = 30, SmallRowHeight = 28;
        private readonly NavigationPaneCollection _panes;
        private readonly List<KeyValuePair<NavigationPane, Rectangle>> _buttons = new List<KeyValuePair<NavigationPane, Rectangle>>();
        private NavigationPane _selectedPane;
        private NavigationPane _hotPane;
        private int _maximumBarButtonCount = int.MaxValue;
        private bool _initializing;

        public NavigationBar()
        {
            _panes = new NavigationPaneCollection(this);
        }

        public NavigationPaneCollection Panes
        {
            get { return _panes; }
        }

        public NavigationPane SelectedPane
        {
            get { return _selectedPane; }
            set
            {
                if (_selectedPane == value)
                    return;
                _selectedPane = value;
                PerformLayout();
                Invalidate();
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Index of the selected pane in Panes, or -1.</summary>
        public int SelectedIndex
        {
            get { return _selectedPane == null ? -1 : _panes.IndexOf(_selectedPane); }
            set { SelectedPane = value >= 0 && value < _panes.Count ? _panes[value] : null; }
        }

        public event EventHandler SelectionChanged;

        public ImageList LargeImageList { get; set; }

        public ImageList SmallImageList { get; set; }

        /// <summary>How many panes get a large button; the rest get small ones in the last row.</summary>
        public int MaximumBarButtonCount
        {
            get { return _maximumBarButtonCount; }
            set { _maximumBarButtonCount = Math.Max(0, value); PerformLayout(); Invalidate(); }
        }

        public Office2007NavigationBarRenderer Renderer { get; set; }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            PanesChanged();
        }

        private void PanesChanged()
        {
            if (_initializing)
                return;
            if (_selectedPane == null || _selectedPane.Parent != this)
                SelectedPane = _panes.Count > 0 ? _panes[0] : null;
            PerformLayout();
            Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is NavigationPane)
                PanesChanged();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is NavigationPane)
                PanesChanged();
        }

        /// <summary>Lays out the buttons from the bottom up; returns the top of the button area.</summary>
        private int LayoutButtons()
        {
            _buttons.Clear();
            List<NavigationPane> panes = _panes.ToList();
            int large = Math.Min(panes.Count, _maximumBarButtonCount);
            int y = Height;
            if (panes.Count > large)
            {
                y -= SmallRowHeight;
                int x = 2;
                for (int i = large; i < panes.Count; i++)
                {
                    _buttons.Add(new KeyValuePair<NavigationPane, Rectangle>(panes[i], new Rectangle(x, y, SmallRowHeight, SmallRowHeight)));
                    x += SmallRowHeight + 2;
                }
            }
            for (int i = large - 1; i >= 0; i--)
            {
                y -= ButtonHeight;
                _buttons.Add(new KeyValuePair<NavigationPane, Rectangle>(panes[i], new Rectangle(0, y, Width, ButtonHeight)));
            }
            return y;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_panes == null)
                return;
            int bottom = LayoutButtons();
            Rectangle area = new Rectangle(0, HeaderHeight, Width, Math.Max(0, bottom - HeaderHeight));
            foreach (NavigationPane p in _panes)
            {
                bool show = p == _selectedPane;
                if (show)
                    p.Bounds = area;
                if (p.Visible != show)
                    p.Visible = show;
            }
        }

        private void Fill(Graphics g, Rectangle r, MultiColorLinearGradient gradient, Brush fallback)
        {
            if (gradient == null)
            {
                g.FillRectangle(fallback, r);
                return;
            }
            using (Brush b = gradient.CreateBrush(r))
                g.FillRectangle(b, r);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            LayoutButtons();
            Rectangle header = new Rectangle(0, 0, Width, HeaderHeight);
            Fill(g, header, Renderer?.NavigationBarSubHeaderBackgroundFill, SystemBrushes.ControlDark);
            if (_selectedPane != null)
                using (Font bold = new Font(Font, FontStyle.Bold))
                    TextRenderer.DrawText(g, _selectedPane.Text, bold, new Rectangle(6, 0, Width - 6, HeaderHeight), SystemColors.ControlLightLight,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            foreach (KeyValuePair<NavigationPane, Rectangle> b in _buttons)
            {
                NavigationPane p = b.Key;
                Rectangle r = b.Value;
                bool small = r.Height == SmallRowHeight && r.Width == SmallRowHeight;
                MultiColorLinearGradient fill = p == _selectedPane
                    ? (p == _hotPane ? Renderer?.NavigationPaneDefaultButtonHotPressedBackgroundFill : Renderer?.NavigationPaneDefaultButtonPressedBackgroundFill)
                    : (p == _hotPane ? Renderer?.NavigationPaneDefaultButtonHotBackgroundFill : Renderer?.NavigationPaneDefaultButtonBackgroundFill);
                Fill(g, r, fill, p == _selectedPane ? SystemBrushes.ControlLight : SystemBrushes.Control);
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                ImageList images = small ? (SmallImageList ?? LargeImageList) : (LargeImageList ?? SmallImageList);
                int x = r.X + 4;
                if (images != null && p.ImageIndex >= 0 && p.ImageIndex < images.Images.Count)
                {
                    Image image = images.Images[p.ImageIndex];
                    g.DrawImage(image, new Rectangle(x, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height));
                    x += image.Width + 4;
                }
                if (!small)
                    TextRenderer.DrawText(g, p.Text, p.ButtonFont ?? Font, new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height),
                        p.Enabled ? SystemColors.ControlText : SystemColors.GrayText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        private NavigationPane ButtonAt(Point p)
        {
            foreach (KeyValuePair<NavigationPane, Rectangle> b in _buttons)
                if (b.Value.Contains(p))
                    return b.Key;
            return null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            NavigationPane hot = ButtonAt(e.Location);
            if (hot != _hotPane)
            {
                _hotPane = hot;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_hotPane != null)
            {
                _hotPane = null;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            NavigationPane pane = ButtonAt(e.Location);
            if (e.Button == MouseButtons.Left && pane != null && pane.Enabled)
                SelectedPane = pane;
        }
    }
}
