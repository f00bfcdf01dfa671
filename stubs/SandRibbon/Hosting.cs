// Stand-in for Divelements.SandRibbon: the internal machinery shared by the controls that show
// widgets - painting helpers, mouse tracking (hot widget, tooltip, click) and the drop-down that
// shows popups, menus and combo box lists.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandRibbon
{
    internal static class WidgetPainter
    {
        internal const int SmallRowHeight = 22;
        internal const int ArrowWidth = 12;

        internal static void DrawHighlight(Graphics g, Rectangle r, bool hot, bool pressed)
        {
            if (r.Width <= 0 || r.Height <= 0 || !(hot || pressed))
                return;
            Color fill = pressed ? Color.FromArgb(255, 252, 212, 128) : Color.FromArgb(255, 255, 236, 181);
            using (SolidBrush b = new SolidBrush(fill))
                g.FillRectangle(b, r);
            using (Pen p = new Pen(Color.FromArgb(255, 219, 175, 92)))
                g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        internal static void DrawText(Graphics g, WidgetBase w, string text, Rectangle r, ContentAlignment align)
        {
            if (string.IsNullOrEmpty(text) || r.Width <= 0)
                return;
            TextFormatFlags f = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            f |= align == ContentAlignment.MiddleCenter || align == ContentAlignment.TopCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            if (align == ContentAlignment.TopCenter)
                f = (f & ~TextFormatFlags.VerticalCenter) | TextFormatFlags.Top;
            Color c = !w.EffectiveEnabled ? SystemColors.GrayText : w.UseForeColor ? w.ForeColor : SystemColors.ControlText;
            TextRenderer.DrawText(g, text, w.Font, r, c, f);
        }

        internal static void DrawImage(Graphics g, Image image, Rectangle r, bool enabled)
        {
            int w = image.Width, h = image.Height;
            if (w > r.Width || h > r.Height)
            {
                float scale = Math.Min((float)r.Width / Math.Max(1, w), (float)r.Height / Math.Max(1, h));
                w = Math.Max(1, (int)(w * scale));
                h = Math.Max(1, (int)(h * scale));
            }
            Rectangle dest = new Rectangle(r.X + (r.Width - w) / 2, r.Y + (r.Height - h) / 2, w, h);
            if (enabled)
                g.DrawImage(image, dest);
            else if (w == image.Width && h == image.Height)
                ControlPaint.DrawImageDisabled(g, image, dest.X, dest.Y, SystemColors.Control);
            else
                using (Bitmap scaled = new Bitmap(image, w, h))
                    ControlPaint.DrawImageDisabled(g, scaled, dest.X, dest.Y, SystemColors.Control);
        }

        /// <summary>Large: image on top, text under it. Small: image, then text to its right.</summary>
        internal static void DrawImageAndText(Graphics g, WidgetBase w, Image image, string text, Rectangle r, bool large)
        {
            if (large)
            {
                int ih = image != null ? image.Height : 32;
                if (image != null)
                    DrawImage(g, image, new Rectangle(r.X, r.Y + 3, r.Width, ih), w.EffectiveEnabled);
                DrawText(g, w, text, new Rectangle(r.X, r.Y + ih + 5, r.Width, Math.Max(0, r.Bottom - (r.Y + ih + 5))), ContentAlignment.TopCenter);
                return;
            }
            int x = r.X + 3;
            if (image != null)
            {
                DrawImage(g, image, new Rectangle(x, r.Y, image.Width, r.Height), w.EffectiveEnabled);
                x += image.Width + 4;
            }
            DrawText(g, w, text, new Rectangle(x, r.Y, Math.Max(0, r.Right - x), r.Height), ContentAlignment.MiddleLeft);
        }

        internal static void DrawArrow(Graphics g, Rectangle r, bool enabled, bool right = false)
        {
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            Point[] pts = right
                ? new[] { new Point(cx - 2, cy - 4), new Point(cx + 2, cy), new Point(cx - 2, cy + 4) }
                : new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
            g.FillPolygon(enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, pts);
        }

        internal static void DrawCheck(Graphics g, Rectangle r, bool check)
        {
            g.FillRectangle(SystemBrushes.Window, r);
            g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            if (check)
                using (Pen p = new Pen(SystemColors.ControlText, 2))
                    g.DrawLines(p, new[] { new Point(r.X + 2, r.Y + r.Height / 2), new Point(r.X + r.Width / 2 - 1, r.Bottom - 3), new Point(r.Right - 2, r.Y + 2) });
        }
    }

    /// <summary>Mouse handling for a control showing widgets: keeps the hot widget, shows its
    /// tooltip and passes clicks on.</summary>
    internal sealed class WidgetMouse
    {
        private readonly Control _host;
        private readonly Func<Point, WidgetBase> _hitTest;
        private WidgetBase _hot;
        private ToolTip _toolTip;

        internal WidgetMouse(Control host, Func<Point, WidgetBase> hitTest)
        {
            _host = host;
            _hitTest = hitTest;
        }

        internal WidgetBase Hot
        {
            get { return _hot; }
        }

        internal void Move(Point p)
        {
            WidgetBase hit = _hitTest(p);
            if (hit != null && !hit.Interactive)
                hit = null;
            if (hit == _hot)
                return;
            if (_hot != null)
                _hot.Hot = false;
            _hot = hit;
            if (_hot != null)
                _hot.Hot = true;
            _host.Invalidate();
            string tip = _hot != null && _hot.ToolTip != null ? _hot.ToolTip.DisplayText : null;
            if (tip != null)
            {
                if (_toolTip == null)
                    _toolTip = new ToolTip();
                _toolTip.SetToolTip(_host, tip);
            }
            else if (_toolTip != null)
            {
                _toolTip.SetToolTip(_host, null);
            }
            HotChanged?.Invoke(_hot);
        }

        internal event Action<WidgetBase> HotChanged;

        internal void Leave()
        {
            if (_hot != null)
            {
                _hot.Hot = false;
                _hot = null;
                _host.Invalidate();
                HotChanged?.Invoke(null);
            }
        }

        /// <summary>Clicks the widget under the point; returns it (or null).</summary>
        internal WidgetBase Click(Point p)
        {
            WidgetBase hit = _hitTest(p);
            if (hit != null && hit.Interactive)
                hit.Click(p);
            return hit;
        }

        internal void Dispose()
        {
            _toolTip?.Dispose();
        }
    }

    /// <summary>A drop-down listing widgets one under the other (galleries and colour pickers keep
    /// their grids). Clicking an item runs it and closes every open drop-down, unless it opened
    /// one of its own.</summary>
    internal sealed class PopupWindow : ToolStripDropDown
    {
        private static readonly List<PopupWindow> Open = new List<PopupWindow>();
        private readonly ListControl _list;
        private readonly WidgetBase _owner;
        private LivePreviewOperation _preview;
        private bool _chosen;

        private PopupWindow(WidgetBase owner, IList<WidgetBase> items, ComboBox combo)
        {
            _owner = owner;
            _list = new ListControl(this, items, combo);
            ToolStripControlHost host = new ToolStripControlHost(_list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = _list.Size };
            // Mono's ToolStripControlHost disposes its control from the finalizer too, which fails
            // once the display is gone; the popup is disposed when it closes instead.
            GC.SuppressFinalize(host);
            Padding = Padding.Empty;
            Items.Add(host);
        }

        /// <summary>Opens the items below the owner (or to its right for a submenu).</summary>
        internal static void Show(WidgetBase owner, IList<WidgetBase> items, Popup popup, bool submenu = false)
        {
            if (popup != null)
                popup.RaiseBeforePopup();
            List<WidgetBase> content = popup is ApplicationMenu app ? app.BuildContent() : new List<WidgetBase>(items);
            Open1(owner, content, null, submenu);
        }

        internal static void ShowList(ComboBox combo)
        {
            Open1(combo, new List<WidgetBase>(combo.Items), combo, false);
        }

        private static void Open1(WidgetBase owner, IList<WidgetBase> items, ComboBox combo, bool submenu)
        {
            Control host = owner.HostControl;
            if (host == null || items.Count == 0)
                return;
            if (!submenu)
                CloseAll();
            PopupWindow w = new PopupWindow(owner, items, combo);
            Open.Add(w);
            Rectangle b = owner.Bounds;
            w.Show(host, submenu ? new Point(b.Right, b.Y) : new Point(b.X, b.Bottom));
        }

        internal static void CloseAll()
        {
            foreach (PopupWindow w in Open.ToArray())
                w.Close();
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            Open.Remove(this);
            EndPreview();
            base.OnClosed(e);
            if (IsHandleCreated)
                BeginInvoke(new Action(Dispose));
        }

        /// <summary>Asks the ribbon's manager for a live preview of the hot item; the preview is
        /// reverted when the mouse moves on or the popup closes without a choice.</summary>
        private void HotChanged(WidgetBase hot)
        {
            EndPreview();
            if (hot == null)
                return;
            Ribbon ribbon = FindRibbon(_owner.HostControl);
            if (ribbon != null && ribbon.Manager != null)
                _preview = ribbon.Manager.RaiseLivePreview(hot);
        }

        private void EndPreview()
        {
            if (_preview != null && !_chosen)
                _preview.RevertPreview();
            _preview = null;
        }

        private static Ribbon FindRibbon(Control c)
        {
            for (; c != null; c = c.Parent)
                if (c is Ribbon r)
                    return r;
            return null;
        }

        private void Clicked(WidgetBase hit)
        {
            if (hit == null || !hit.Interactive)
                return;
            bool opensMore = (hit is MenuItem mi && mi.Items.Count > 0) || (hit is Button b && b.HasDropDown && !(hit is MenuItem));
            if (opensMore)
                return;
            _chosen = true;
            _preview = null;
            CloseAll();
        }

        private sealed class ListControl : Control
        {
            private readonly PopupWindow _window;
            private readonly IList<WidgetBase> _items;
            private readonly ComboBox _combo;
            private readonly WidgetMouse _mouse;

            internal ListControl(PopupWindow window, IList<WidgetBase> items, ComboBox combo)
            {
                _window = window;
                _items = items;
                _combo = combo;
                BackColor = SystemColors.Window;
                Font = combo?.HostControl?.Font ?? window._owner.HostControl?.Font ?? Control.DefaultFont;
                _mouse = new WidgetMouse(this, HitTestAt);
                _mouse.HotChanged += window.HotChanged;
                Size = LayoutItems();
            }

            /// <summary>Arranges the items in a column; returns the size needed.</summary>
            private Size LayoutItems()
            {
                int width = _combo != null && _combo.DropDownSize.Width > 0 ? _combo.DropDownSize.Width : 0;
                if (_combo != null && width == 0)
                    width = _combo.Bounds.Width;
                foreach (WidgetBase item in _items)
                    if (item.Visible)
                        width = Math.Max(width, item.Measure().Width);
                int y = 0;
                foreach (WidgetBase item in _items)
                {
                    if (!item.Visible)
                        continue;
                    Size s = item.Measure();
                    item.Arrange(new Rectangle(0, y, width, s.Height), this);
                    y += s.Height;
                }
                int height = Math.Max(y, 4);
                if (_combo != null && _combo.DropDownSize.Height > 0)
                    height = Math.Min(height, _combo.DropDownSize.Height);
                return new Size(Math.Max(width, 40), height);
            }

            private WidgetBase HitTestAt(Point p)
            {
                foreach (WidgetBase item in _items)
                {
                    WidgetBase hit = item.HitTest(p);
                    if (hit != null)
                        return hit;
                }
                return null;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                foreach (WidgetBase item in _items)
                    if (item.Visible)
                    {
                        if (_combo != null && item == _combo.SelectedItem)
                            WidgetPainter.DrawHighlight(e.Graphics, item.Bounds, false, true);
                        item.Paint(e.Graphics);
                    }
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                _mouse.Move(e.Location);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                _mouse.Leave();
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (e.Button != MouseButtons.Left)
                    return;
                WidgetBase hit = HitTestAt(e.Location);
                if (_combo != null)
                {
                    if (hit != null && hit.EffectiveEnabled)
                    {
                        _window._chosen = true;
                        CloseAll();
                        _combo.Choose(hit);
                    }
                    return;
                }
                if (hit == null || !hit.Interactive || !hit.EffectiveEnabled)
                    return;
                _window.Clicked(hit);
                hit.Click(e.Location);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    _mouse.Dispose();
                base.Dispose(disposing);
            }
        }
    }
}
