// Stand-in for Divelements.SandRibbon: the controls - the ribbon (application button, quick
// access toolbar, tab headers, the selected tab's chunks), ribbon tabs, the status bar, the ribbon
// form and client panel - and the ribbon manager that keeps live preview and the saved state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Divelements.SandRibbon
{
    /// <summary>The ribbon: a header row with the application button, the quick access toolbar
    /// and one header per shown tab, over the selected tab. A tab with an EditingContextReference
    /// shows only while that editing context is active.</summary>
    public class Ribbon : Control
    {
        internal const int HeaderHeight = 26;
        private readonly RibbonTabCollection _tabs;
        private readonly WidgetMouse _mouse;
        private readonly AppButton _appButton;
        private readonly List<KeyValuePair<RibbonTab, Rectangle>> _headers = new List<KeyValuePair<RibbonTab, Rectangle>>();
        private ApplicationMenu _applicationMenu;
        private QuickAccessToolBar _toolBar;
        private RibbonManager _manager;
        private RibbonTab _selectedTab;
        private EditingContext _editingContext;
        private int _chunkAreaSize = 90;
        private bool _minimized;

        public Ribbon()
        {
            _tabs = new RibbonTabCollection(this);
            _appButton = new AppButton(this);
            _mouse = new WidgetMouse(this, HitTestAt);
            Dock = DockStyle.Top;
            Height = DesiredHeight;
        }

        public ApplicationMenu ApplicationMenu
        {
            get { return _applicationMenu; }
            set { _applicationMenu = value; Invalidate(); }
        }

        public SuperToolTip ApplicationToolTip
        {
            get { return _appButton.ToolTip; }
            set { _appButton.ToolTip = value; }
        }

        /// <summary>Height of the chunk area under the tab headers.</summary>
        public int ChunkAreaSize
        {
            get { return _chunkAreaSize; }
            set { _chunkAreaSize = value; Height = DesiredHeight; PerformLayout(); }
        }

        /// <summary>The popup a right click on the ribbon or its tabs opens, or null.</summary>
        public Popup ContextPopup { get; set; }

        public QuickAccessToolBar ToolBar
        {
            get { return _toolBar; }
            set { _toolBar = value; Invalidate(); }
        }

        public RibbonManager Manager
        {
            get { return _manager; }
            set
            {
                _manager?.Ribbons.Remove(this);
                _manager = value;
                if (_manager != null && !_manager.Ribbons.Contains(this))
                    _manager.Ribbons.Add(this);
            }
        }

        /// <summary>Only the tab headers show while minimized; double-clicking a header toggles it.</summary>
        public bool Minimized
        {
            get { return _minimized; }
            set
            {
                if (_minimized == value)
                    return;
                _minimized = value;
                Height = DesiredHeight;
                PerformLayout();
                Invalidate();
            }
        }

        public RibbonTabCollection Tabs
        {
            get { return _tabs; }
        }

        public RibbonTab SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                if (_selectedTab == value)
                    return;
                _selectedTab = value;
                PerformLayout();
                Invalidate();
                SelectedTabChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SelectedTabChanged;

        /// <summary>The active editing context, or null when none is.</summary>
        public EditingContext ActiveEditingContext
        {
            get { return _editingContext; }
        }

        /// <summary>Activates the editing context with this reference; an empty one deactivates it.</summary>
        public void SetEditingContext(string reference)
        {
            _editingContext = string.IsNullOrEmpty(reference) ? null : new EditingContext(reference, reference);
            TabsChanged();
        }

        /// <summary>The tab whose Tag reads as the given text, or null.</summary>
        public RibbonTab FindTab(string tag)
        {
            foreach (RibbonTab tab in _tabs)
                if (tab.Tag != null && tab.Tag.ToString() == tag)
                    return tab;
            return null;
        }

        /// <summary>The chunk, on any tab, whose Tag reads as the given text, or null.</summary>
        public RibbonChunk FindChunk(string tag)
        {
            foreach (RibbonTab tab in _tabs)
                foreach (WidgetBase w in tab.Chunks)
                    if (w is RibbonChunk chunk && chunk.Tag != null && chunk.Tag.ToString() == tag)
                        return chunk;
            return null;
        }

        internal int DesiredHeight
        {
            get { return HeaderHeight + (_minimized ? 0 : _chunkAreaSize + RibbonChunk.CaptionHeight + 6); }
        }

        internal bool IsShown(RibbonTab tab)
        {
            string reference = tab.EditingContextReference;
            return string.IsNullOrEmpty(reference) || (_editingContext != null && _editingContext.Reference == reference);
        }

        /// <summary>Keeps the selection on a shown tab after tabs or contexts change.</summary>
        internal void TabsChanged()
        {
            if (_selectedTab == null || !_tabs.Contains(_selectedTab) || !IsShown(_selectedTab))
                SelectedTab = _tabs.FirstOrDefault(IsShown);
            PerformLayout();
            Invalidate();
        }

        /// <summary>All widgets of the ribbon: the toolbar, the application menu and every tab.</summary>
        internal IEnumerable<WidgetBase> AllWidgets()
        {
            List<WidgetBase> roots = new List<WidgetBase>();
            if (_toolBar != null)
                roots.Add(_toolBar);
            if (_applicationMenu != null)
                roots.Add(_applicationMenu);
            foreach (RibbonTab tab in _tabs)
                roots.AddRange(tab.Chunks);
            Stack<WidgetBase> todo = new Stack<WidgetBase>(roots);
            while (todo.Count > 0)
            {
                WidgetBase w = todo.Pop();
                if (w == null)
                    continue;
                yield return w;
                if (w is ParentWidgetBase p)
                    foreach (WidgetBase c in p.Items)
                        todo.Push(c);
                if (w is MenuItem mi)
                    foreach (WidgetBase c in mi.Items)
                        todo.Push(c);
                if (w is Button b && b.PopupWidget != null)
                    todo.Push(b.PopupWidget);
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, DesiredHeight, specified);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is RibbonTab)
                TabsChanged();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control is RibbonTab)
                TabsChanged();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_tabs == null)
                return;
            foreach (RibbonTab tab in _tabs)
            {
                bool show = tab == _selectedTab && !_minimized;
                if (show)
                    tab.SetBounds(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight));
                if (tab.Visible != show)
                    tab.Visible = show;
            }
        }

        private void LayoutHeader(Graphics g)
        {
            int x = 2;
            if (_applicationMenu != null)
            {
                Size s = _appButton.Measure();
                _appButton.Arrange(new Rectangle(x, 2, s.Width, HeaderHeight - 4), this);
                x += s.Width + 4;
            }
            if (_toolBar != null && _toolBar.Visible)
            {
                Size s = _toolBar.Measure();
                _toolBar.Arrange(new Rectangle(x, 2, s.Width, HeaderHeight - 4), this);
                x += s.Width + 8;
            }
            _headers.Clear();
            foreach (RibbonTab tab in _tabs)
            {
                if (!IsShown(tab))
                    continue;
                int w = TextRenderer.MeasureText(tab.Text.Replace("&", string.Empty), Font).Width + 16;
                _headers.Add(new KeyValuePair<RibbonTab, Rectangle>(tab, new Rectangle(x, 3, w, HeaderHeight - 3)));
                x += w + 2;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            LayoutHeader(g);
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
            if (_applicationMenu != null)
                _appButton.Paint(g);
            if (_toolBar != null && _toolBar.Visible)
                _toolBar.Paint(g);
            foreach (KeyValuePair<RibbonTab, Rectangle> h in _headers)
            {
                Rectangle r = h.Value;
                bool contextual = !string.IsNullOrEmpty(h.Key.EditingContextReference);
                if (h.Key == _selectedTab)
                {
                    g.FillRectangle(SystemBrushes.ControlLightLight, r);
                    g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height);
                }
                else if (contextual)
                {
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(255, 255, 240, 200)))
                        g.FillRectangle(b, r);
                }
                TextRenderer.DrawText(g, h.Key.Text, Font, r, h.Key.Enabled ? SystemColors.ControlText : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        private WidgetBase HitTestAt(Point p)
        {
            if (_applicationMenu != null && _appButton.Bounds.Contains(p))
                return _appButton;
            return _toolBar != null && _toolBar.Visible ? _toolBar.HitTest(p) : null;
        }

        private RibbonTab HeaderAt(Point p)
        {
            foreach (KeyValuePair<RibbonTab, Rectangle> h in _headers)
                if (h.Value.Contains(p))
                    return h.Key;
            return null;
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
            if (e.Button == MouseButtons.Right)
                ShowContextPopup(this, e.Location);
            if (e.Button != MouseButtons.Left)
                return;
            RibbonTab tab = HeaderAt(e.Location);
            if (tab != null)
            {
                if (tab.Enabled)
                    SelectedTab = tab;
                return;
            }
            _mouse.Click(e.Location);
        }

        /// <summary>Opens the context popup at the point of the host (the ribbon or one of its tabs).</summary>
        internal void ShowContextPopup(Control host, Point p)
        {
            if (ContextPopup == null)
                return;
            ContextPopup.HostControl = host;
            ContextPopup.Bounds = new Rectangle(p, Size.Empty);
            PopupWindow.Show(ContextPopup, ContextPopup.Items, ContextPopup);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (HeaderAt(e.Location) != null)
                Minimized = !Minimized;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _mouse.Dispose();
                Manager = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>The application button; it opens the ribbon's application menu.</summary>
        private sealed class AppButton : Button
        {
            private readonly Ribbon _ribbon;

            internal AppButton(Ribbon ribbon)
            {
                _ribbon = ribbon;
                Text = "File";
            }

            internal override Size MeasureContent()
            {
                return new Size(MeasureText(Text).Width + 20, WidgetPainter.SmallRowHeight);
            }

            internal override void Paint(Graphics g)
            {
                using (SolidBrush b = new SolidBrush(Hot ? Color.FromArgb(255, 60, 120, 200) : Color.FromArgb(255, 40, 90, 170)))
                    g.FillRectangle(b, Bounds);
                TextRenderer.DrawText(g, Text, Font, Bounds, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }

            internal override void Click(Point p)
            {
                ApplicationMenu menu = _ribbon.ApplicationMenu;
                if (menu != null)
                {
                    menu.HostControl = _ribbon;
                    PopupWindow.Show(this, menu.Items, menu);
                }
            }
        }
    }

    /// <summary>The tabs of a ribbon: its RibbonTab child controls, in order.</summary>
    public class RibbonTabCollection : IEnumerable<RibbonTab>
    {
        private readonly Ribbon _ribbon;

        internal RibbonTabCollection(Ribbon ribbon)
        {
            _ribbon = ribbon;
        }

        public int Count
        {
            get { return this.Count(); }
        }

        public RibbonTab this[int index]
        {
            get { return this.ElementAt(index); }
        }

        public void Add(RibbonTab tab)
        {
            _ribbon.Controls.Add(tab);
        }

        public void Remove(RibbonTab tab)
        {
            _ribbon.Controls.Remove(tab);
        }

        public bool Contains(RibbonTab tab)
        {
            return tab != null && tab.Parent == _ribbon;
        }

        public void Clear()
        {
            foreach (RibbonTab tab in this.ToList())
                _ribbon.Controls.Remove(tab);
        }

        public IEnumerator<RibbonTab> GetEnumerator()
        {
            return _ribbon.Controls.OfType<RibbonTab>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class EditingContext
    {
        internal EditingContext(string text, string reference)
        {
            Text = text;
            Reference = reference;
        }

        public string Text { get; private set; }

        public string Reference { get; private set; }
    }

    /// <summary>One page of a ribbon: its chunks side by side.</summary>
    public class RibbonTab : Control
    {
        private readonly WidgetCollection _chunks;
        private readonly WidgetMouse _mouse;
        private string _editingContextReference = string.Empty;

        public RibbonTab()
        {
            _chunks = new ItemsRoot(Invalidate) { HostControl = this }.Items;
            _mouse = new WidgetMouse(this, HitTestAt);
            BackColor = SystemColors.ControlLightLight;
        }

        public WidgetCollection Chunks
        {
            get { return _chunks; }
        }

        /// <summary>Empty for an ordinary tab; otherwise the editing context the tab belongs to.</summary>
        public string EditingContextReference
        {
            get { return _editingContextReference; }
            set
            {
                _editingContextReference = value ?? string.Empty;
                (Parent as Ribbon)?.TabsChanged();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Parent?.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 0, h = Height;
            foreach (WidgetBase w in _chunks)
            {
                if (!w.Visible)
                    continue;
                int width = w is RibbonChunk chunk ? chunk.MeasureWidth(h - RibbonChunk.CaptionHeight - 4) : w.Measure().Width;
                w.Arrange(new Rectangle(x, 0, width, h), this);
                w.Paint(e.Graphics);
                x += width;
            }
        }

        private WidgetBase HitTestAt(Point p)
        {
            foreach (WidgetBase w in _chunks)
            {
                WidgetBase hit = w.HitTest(p);
                if (hit != null)
                    return hit;
            }
            return null;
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
            if (e.Button == MouseButtons.Left)
                _mouse.Click(e.Location);
            else if (e.Button == MouseButtons.Right)
                (Parent as Ribbon)?.ShowContextPopup(this, e.Location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _mouse.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A status bar: the main strip on the left, the extended strip on the right.</summary>
    public class StatusBar : Control
    {
        private readonly WidgetMouse _mouse;
        private StatusBarStrip _mainStrip = new StatusBarStrip();
        private StatusBarStrip _extendedStrip;

        public StatusBar()
        {
            _mouse = new WidgetMouse(this, HitTestAt);
            Dock = DockStyle.Bottom;
            Height = WidgetPainter.SmallRowHeight + 2;
        }

        public StatusBarStrip MainStrip
        {
            get { return _mainStrip; }
            set { _mainStrip = value; Invalidate(); }
        }

        public StatusBarStrip ExtendedStrip
        {
            get { return _extendedStrip; }
            set { _extendedStrip = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
            Rectangle area = new Rectangle(0, 1, Width, Height - 1);
            if (_extendedStrip != null)
            {
                int w = _extendedStrip.Measure().Width;
                _extendedStrip.Arrange(new Rectangle(area.Right - w, area.Y, w, area.Height), this);
                area.Width -= w;
                _extendedStrip.Paint(e.Graphics);
            }
            if (_mainStrip != null)
            {
                _mainStrip.Arrange(new Rectangle(area.X, area.Y, Math.Min(area.Width, _mainStrip.Measure().Width), area.Height), this);
                _mainStrip.Paint(e.Graphics);
            }
        }

        private WidgetBase HitTestAt(Point p)
        {
            return _mainStrip?.HitTest(p) ?? _extendedStrip?.HitTest(p);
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
            if (e.Button == MouseButtons.Left)
                _mouse.Click(e.Location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _mouse.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A form holding a ribbon; the Shortcut keys of the ribbon's buttons work anywhere
    /// in it. The caption shows Text followed by ApplicationText.</summary>
    public class RibbonForm : Form
    {
        private string _text = string.Empty;
        private string _applicationText = string.Empty;

        public override string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                UpdateCaption();
            }
        }

        public string ApplicationText
        {
            get { return _applicationText; }
            set
            {
                _applicationText = value ?? string.Empty;
                UpdateCaption();
            }
        }

        private void UpdateCaption()
        {
            base.Text = _text.Length == 0 ? _applicationText
                : _applicationText.Length == 0 ? _text : _text + " - " + _applicationText;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (Ribbon ribbon in Ribbons(this))
                foreach (WidgetBase w in ribbon.AllWidgets())
                    if (w is Button b && b.Shortcut != Keys.None && b.Shortcut == keyData && b.EffectiveEnabled)
                    {
                        b.PerformActivate();
                        return true;
                    }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private static IEnumerable<Ribbon> Ribbons(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Ribbon r)
                    yield return r;
                else
                    foreach (Ribbon inner in Ribbons(c))
                        yield return inner;
            }
        }
    }

    /// <summary>The area of a ribbon form under the ribbon.</summary>
    public class ClientPanel : Panel
    {
    }

    /// <summary>Serves the ribbons it is set on: raises LivePreview for hovered popup items and
    /// saves and restores their state (minimized, quick access shortcuts).</summary>
    public class RibbonManager : Component
    {
        internal readonly List<Ribbon> Ribbons = new List<Ribbon>();

        public event EventHandler<LivePreviewEventArgs> LivePreview;

        internal LivePreviewOperation RaiseLivePreview(WidgetBase item)
        {
            LivePreviewEventArgs e = new LivePreviewEventArgs(item);
            LivePreview?.Invoke(this, e);
            return e.Operation;
        }

        /// <summary>The state as XML: per ribbon, whether it is minimized and the Tags of the
        /// widgets its quick access toolbar has shortcuts to.</summary>
        public string GetState()
        {
            XElement root = new XElement("RibbonState");
            foreach (Ribbon ribbon in Ribbons)
            {
                XElement r = new XElement("Ribbon", new XAttribute("Minimized", ribbon.Minimized));
                if (ribbon.ToolBar != null)
                    foreach (WidgetBase item in ribbon.ToolBar.Items)
                        if (item is Shortcut s && s.Target != null && s.Target.Tag != null)
                            r.Add(new XElement("Shortcut", new XAttribute("Tag", s.Target.Tag.ToString())));
                root.Add(r);
            }
            return root.ToString();
        }

        /// <summary>Restores what GetState saved, ribbon by ribbon in the same order.</summary>
        public void SetState(string state)
        {
            XElement root = XElement.Parse(state);
            int i = 0;
            foreach (XElement r in root.Elements("Ribbon"))
            {
                if (i >= Ribbons.Count)
                    break;
                Ribbon ribbon = Ribbons[i++];
                ribbon.Minimized = string.Equals((string)r.Attribute("Minimized"), bool.TrueString, StringComparison.OrdinalIgnoreCase);
                if (ribbon.ToolBar == null)
                    continue;
                foreach (Shortcut old in ribbon.ToolBar.Items.OfType<Shortcut>().ToList())
                    ribbon.ToolBar.Items.Remove(old);
                List<WidgetBase> all = ribbon.AllWidgets().ToList();
                foreach (XElement s in r.Elements("Shortcut"))
                {
                    string tag = (string)s.Attribute("Tag");
                    WidgetBase target = all.FirstOrDefault(w => !(w is Shortcut) && w.Tag != null && w.Tag.ToString() == tag);
                    if (target != null && !ribbon.ToolBar.ContainsShortcutTo(target))
                        ribbon.ToolBar.AddShortcut(target);
                }
            }
        }
    }

    /// <summary>A preview a LivePreview handler has applied; the ribbon calls Revert when the
    /// item is left without being chosen.</summary>
    public class LivePreviewOperation
    {
        protected virtual void Revert()
        {
        }

        internal void RevertPreview()
        {
            Revert();
        }
    }

    public class LivePreviewEventArgs : EventArgs
    {
        internal LivePreviewEventArgs(WidgetBase item)
        {
            Item = item;
        }

        public WidgetBase Item { get; private set; }

        public LivePreviewOperation Operation { get; set; }
    }
}
