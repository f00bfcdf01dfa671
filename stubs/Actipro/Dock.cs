// Stand-in for ActiproSoftware.UIStudio.Dock (not served by any package registry): a dock
// manager that hosts document windows as tabs of one tabbed-MDI strip and tool windows as panels
// docked to a side of its host (with a splitter), as tabs beside the documents, or in a floating
// tool form; it raises the window events and saves and loads the tool window layout as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.TabStrip;
using TabStripControl = ActiproSoftware.UIStudio.TabStrip.TabStrip;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>Where DockTo puts a tool window. The names map onto a side of the host, the
    /// document tabs, or a floating form; the rest dock to the right.</summary>
    public enum DockOperationType
    {
        None,
        Left,
        Fill,
        Pin,
        Dock,
        DockBottom,
        BottomDocked,
        CantDock,
        AllowDocking,
        AddTabbedMdiHorizontal,
        DockContainerWindow,
        DockInside,
        DockToRightOfTargetOrPane,
        Dockable,
        DockedAnywhereExceptDocument,
        Document,
        Float,
        FloatDockablePane,
        Floating,
        FloatingWindow,
        LimitInDocument,
        SetAsToolWindow
    }

    public enum ToolWindowState
    {
        Visible,
        Floating
    }

    public enum TabbedMdiWindowContextMenuItemType
    {
        HorizontalTabGroup,
        VerticalTabGroup,
        PreviousTabGroup,
        NextTabGroup
    }

    /// <summary>A window the dock manager hosts: a document or a tool window.</summary>
    public class TabbedMdiWindow : Control
    {
        private Image _image;
        private string _toolTipText;

        protected TabbedMdiWindow(DockManager dockManager, string key, string text, Image image, Control control)
        {
            DockManager = dockManager;
            Key = key;
            Text = text;
            _image = image;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }

        internal DockManager DockManager { get; private set; }

        public string Key { get; private set; }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                if (Page != null)
                    Page.Image = value;
            }
        }

        public string ToolTipText
        {
            get { return Page != null ? Page.ToolTipText : _toolTipText; }
            set
            {
                _toolTipText = value;
                if (Page != null)
                    Page.ToolTipText = value;
            }
        }

        /// <summary>False keeps the window open: Close does nothing and it offers no close button.</summary>
        public DefaultableBoolean CanClose { get; set; }

        /// <summary>The tab page holding the window while it shows as a tab.</summary>
        internal TabStripPage Page
        {
            get { return Parent as TabStripPage; }
        }

        public void Activate()
        {
            Activate(true);
        }

        /// <summary>Shows the window (selecting its tab), optionally focuses it, and raises WindowActivated.</summary>
        public void Activate(bool focus)
        {
            DockManager.ShowWindow(this);
            if (focus)
                Focus();
            DockManager.OnWindowActivated(this);
        }

        /// <summary>Closes the window unless CanClose is False or a WindowClosing handler cancels.</summary>
        public void Close()
        {
            if (CanClose == DefaultableBoolean.False)
                return;
            DockManager.CloseWindow(this);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            DockManager.OnWindowFocused(this);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Page != null)
                Page.Text = Text;
            if (Parent is Form f && f.Controls.Count == 1)
                f.Text = Text;
            Invalidate();
        }
    }

    /// <summary>A document: always a tab of the manager's document strip.</summary>
    public class DocumentWindow : TabbedMdiWindow
    {
        public DocumentWindow(DockManager dockManager, string key, string text, Image image, Control control)
            : base(dockManager, key, text, image, control)
        {
            dockManager.AddDocument(this);
        }

        public string FileName { get; set; }

        /// <summary>Whether this is the selected document.</summary>
        public bool Active
        {
            get { return DockManager.SelectedDocument == this; }
        }

        /// <summary>The stand-in keeps one tab group, so the tab group commands are never offered.</summary>
        public bool IsMenuItemVisible(TabbedMdiWindowContextMenuItemType type)
        {
            return false;
        }

        /// <summary>The stand-in keeps one tab group; the document stays in it.</summary>
        public void MoveToNewHorizontalTabbedMdiContainer()
        {
        }

        /// <summary>The stand-in keeps one tab group; the document stays in it.</summary>
        public void MoveToNewVerticalTabbedMdiContainer()
        {
        }

        /// <summary>The stand-in keeps one tab group; the document stays in it.</summary>
        public void MoveToNextTabbedMdiContainer()
        {
        }

        /// <summary>The stand-in keeps one tab group; the document stays in it.</summary>
        public void MoveToPreviousTabbedMdiContainer()
        {
        }
    }

    /// <summary>A tool window: hidden until DockTo (or State) places it, docked with a caption
    /// bar, floating in a tool form, or shown as a tab beside the documents.</summary>
    public class ToolWindow : TabbedMdiWindow
    {
        internal const int CaptionHeight = 20;
        private ToolWindowState _state = ToolWindowState.Visible;
        private bool _placed;
        private Size _dockedSize = new Size(200, 200);

        public ToolWindow(DockManager dockManager, string key, string text, Image image, Control control)
            : base(dockManager, key, text, image, control)
        {
            dockManager.AddToolWindow(this);
        }

        /// <summary>Width (docked left or right) or height (docked top or bottom) when docked.</summary>
        public Size DockedSize
        {
            get { return _dockedSize; }
            set
            {
                _dockedSize = value;
                if (_placed && _state == ToolWindowState.Visible && Side != DockStyle.Fill)
                    Size = value;
            }
        }

        public Size FloatingSize { get; set; }

        public Point FloatingLocation { get; set; }

        /// <summary>Kept for auto-hide, which the stand-in does not offer.</summary>
        public Size AutoHideSize { get; set; }

        public DefaultableBoolean CanBecomeDocument { get; set; }

        /// <summary>Floating while in its own tool form, else Visible. Setting Floating floats the
        /// window; setting Visible docks a floating window to its side and shows a window not shown
        /// yet; a window already placed in the state set stays where it is.</summary>
        public ToolWindowState State
        {
            get { return _state; }
            set
            {
                if (_placed && _state == value)
                    return;
                _state = value;
                DockManager.Place(this);
            }
        }

        /// <summary>The side the window docks to while not floating (Fill: a tab beside the documents).</summary>
        internal DockStyle Side { get; set; } = DockStyle.Right;

        internal bool Placed
        {
            get { return _placed; }
            set { _placed = value; }
        }

        public void DockTo(DockManager dockManager, DockOperationType operation)
        {
            switch (operation)
            {
                case DockOperationType.Float:
                case DockOperationType.Floating:
                case DockOperationType.FloatingWindow:
                case DockOperationType.FloatDockablePane:
                    _state = ToolWindowState.Floating;
                    break;
                default:
                    _state = ToolWindowState.Visible;
                    Side = SideOf(operation);
                    break;
            }
            dockManager.Place(this);
        }

        internal static DockStyle SideOf(DockOperationType operation)
        {
            switch (operation)
            {
                case DockOperationType.Left:
                    return DockStyle.Left;
                case DockOperationType.DockBottom:
                case DockOperationType.BottomDocked:
                    return DockStyle.Bottom;
                case DockOperationType.Fill:
                case DockOperationType.Document:
                case DockOperationType.DockInside:
                case DockOperationType.LimitInDocument:
                case DockOperationType.AddTabbedMdiHorizontal:
                    return DockStyle.Fill;
                default:
                    return DockStyle.Right;
            }
        }

        private Rectangle CloseBox
        {
            get { return new Rectangle(Width - CaptionHeight, 2, CaptionHeight - 4, CaptionHeight - 4); }
        }

        /// <summary>Docked to a side of the host (not a tab, not floating).</summary>
        private bool HasCaption
        {
            get { return Parent != null && Parent == DockManager.HostContainerControl; }
        }

        /// <summary>The client area less the caption bar while docked.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                if (HasCaption)
                {
                    r.Y += CaptionHeight;
                    r.Height = Math.Max(0, r.Height - CaptionHeight);
                }
                return r;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            PerformLayout();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasCaption)
                return;
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            e.Graphics.FillRectangle(ContainsFocus ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, caption);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(4, 0, Width - CaptionHeight - 4, CaptionHeight),
                ContainsFocus ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            if (CanClose != DefaultableBoolean.False)
                using (Pen p = new Pen(ContainsFocus ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText, 2))
                {
                    Rectangle c = CloseBox;
                    e.Graphics.DrawLine(p, c.X + 3, c.Y + 3, c.Right - 3, c.Bottom - 3);
                    e.Graphics.DrawLine(p, c.Right - 3, c.Y + 3, c.X + 3, c.Bottom - 3);
                }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (HasCaption && e.Button == MouseButtons.Left && CanClose != DefaultableBoolean.False && CloseBox.Contains(e.Location))
                Close();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (HasCaption && e.Y < CaptionHeight)
                State = ToolWindowState.Floating;
        }
    }

    public class TabbedMdiWindowEventArgs : EventArgs
    {
        public TabbedMdiWindowEventArgs(TabbedMdiWindow window)
        {
            TabbedMdiWindow = window;
        }

        public TabbedMdiWindow TabbedMdiWindow { get; private set; }
    }

    public class TabbedMdiWindowClosingEventArgs : CancelEventArgs
    {
        public TabbedMdiWindowClosingEventArgs(TabbedMdiWindow window)
        {
            TabbedMdiWindow = window;
        }

        public TabbedMdiWindow TabbedMdiWindow { get; private set; }
    }

    public delegate void TabbedMdiWindowEventHandler(object sender, TabbedMdiWindowEventArgs e);

    public delegate void TabbedMdiWindowClosingEventHandler(object sender, TabbedMdiWindowClosingEventArgs e);

    /// <summary>The open document windows, in tab order.</summary>
    public class DocumentWindowCollection : IEnumerable<DocumentWindow>
    {
        internal readonly List<DocumentWindow> Items = new List<DocumentWindow>();

        public int Count
        {
            get { return Items.Count; }
        }

        public DocumentWindow this[int index]
        {
            get { return Items[index]; }
        }

        public IEnumerator<DocumentWindow> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The open tool windows, by key.</summary>
    public class ToolWindowCollection : IEnumerable<ToolWindow>
    {
        internal readonly List<ToolWindow> Items = new List<ToolWindow>();

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>The tool window with the key, or null.</summary>
        public ToolWindow this[string key]
        {
            get { return Items.FirstOrDefault(w => w.Key == key); }
        }

        public bool Contains(string key)
        {
            return Items.Any(w => w.Key == key);
        }

        public IEnumerator<ToolWindow> GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>Hosts document and tool windows in HostContainerControl.</summary>
    public class DockManager : Component
    {
        private readonly DocumentWindowCollection _documentWindows = new DocumentWindowCollection();
        private readonly ToolWindowCollection _toolWindows = new ToolWindowCollection();
        private readonly Dictionary<ToolWindow, Splitter> _splitters = new Dictionary<ToolWindow, Splitter>();
        private Control _host;
        private TabStripControl _documents;
        private DocumentWindow _selectedDocument;

        /// <summary>The control (usually the main form) the windows are placed in.</summary>
        public Control HostContainerControl
        {
            get { return _host; }
            set
            {
                _host = value;
                if (_host == null || _documents != null)
                    return;
                _documents = new TabStripControl { Dock = DockStyle.Fill, CloseButtonVisible = true, TabAlignment = TabStripTabAlignment.Top };
                _documents.SelectionChanged += DocumentSelectionChanged;
                _documents.Command += DocumentCommand;
                _host.Controls.Add(_documents);
                _documents.BringToFront();
            }
        }

        /// <summary>Kept for auto-hide, which the stand-in does not offer.</summary>
        public bool AutoHideShowOnMouseHover { get; set; }

        public DocumentWindowCollection DocumentWindows
        {
            get { return _documentWindows; }
        }

        public ToolWindowCollection ToolWindows
        {
            get { return _toolWindows; }
        }

        /// <summary>The document whose tab is selected, or null.</summary>
        public DocumentWindow SelectedDocument
        {
            get { return _selectedDocument; }
        }

        public event TabbedMdiWindowEventHandler WindowActivated;

        public event TabbedMdiWindowEventHandler WindowFocused;

        public event TabbedMdiWindowClosingEventHandler WindowClosing;

        public event TabbedMdiWindowEventHandler WindowClosed;

        public event TabbedMdiWindowEventHandler SelectedDocumentChanged;

        /// <summary>Registers a new document; it gets its tab when first activated.</summary>
        internal void AddDocument(DocumentWindow window)
        {
            _documentWindows.Items.Add(window);
        }

        private void AddPage(TabbedMdiWindow window)
        {
            TabStripPage page = new TabStripPage(window.Key, window.Text, window.Image) { ToolTipText = window.ToolTipText };
            window.Dock = DockStyle.Fill;
            page.Controls.Add(window);
            page.ActiveControl = window;
            _documents.Pages.Add(page);
            _documents.SelectedPage = page;
        }

        internal void AddToolWindow(ToolWindow window)
        {
            _toolWindows.Items.Add(window);
        }

        internal void OnWindowActivated(TabbedMdiWindow window)
        {
            WindowActivated?.Invoke(this, new TabbedMdiWindowEventArgs(window));
        }

        internal void OnWindowFocused(TabbedMdiWindow window)
        {
            WindowFocused?.Invoke(this, new TabbedMdiWindowEventArgs(window));
        }

        /// <summary>Brings the window forward: selects its tab, shows its floating form, or places
        /// a tool window that was not placed yet.</summary>
        internal void ShowWindow(TabbedMdiWindow window)
        {
            if (window is ToolWindow tool && !tool.Placed)
                Place(tool);
            if (window is DocumentWindow && window.Parent == null && _documents != null)
                AddPage(window);
            if (window.Page != null && _documents != null)
            {
                window.Page.Active = true;
                _documents.SelectedPage = window.Page;
            }
            if (window.Parent is Form f)
                f.Activate();
        }

        private void DocumentSelectionChanged(object sender, TabStripPageEventArgs e)
        {
            DocumentWindow selected = e.TabStripPage != null && e.TabStripPage.Controls.Count > 0
                ? e.TabStripPage.Controls[0] as DocumentWindow : null;
            if (selected == _selectedDocument)
                return;
            _selectedDocument = selected;
            SelectedDocumentChanged?.Invoke(this, new TabbedMdiWindowEventArgs(selected));
        }

        /// <summary>The document strip's close button closes the window of the selected tab.</summary>
        private void DocumentCommand(object sender, ActiproSoftware.WinUICore.Commands.CommandEventArgs e)
        {
            TabStripPage page = _documents.SelectedPage;
            if (e.Command.Name == "Close" && page != null && page.Controls.Count > 0 && page.Controls[0] is TabbedMdiWindow w)
                w.Close();
        }

        /// <summary>Puts a tool window where its State and Side say.</summary>
        internal void Place(ToolWindow window)
        {
            if (_host == null)
                return;
            Detach(window);
            window.Placed = true;
            if (window.State == ToolWindowState.Floating)
            {
                Form form = new Form
                {
                    FormBorderStyle = FormBorderStyle.SizableToolWindow,
                    ShowInTaskbar = false,
                    Text = window.Text,
                    StartPosition = FormStartPosition.Manual,
                    Owner = _host.FindForm()
                };
                Size size = window.FloatingSize.IsEmpty ? new Size(window.DockedSize.Width + 16, window.DockedSize.Height + 40) : window.FloatingSize;
                form.Size = size;
                form.Location = window.FloatingLocation.IsEmpty ? Cursor.Position : window.FloatingLocation;
                window.Dock = DockStyle.Fill;
                form.Controls.Add(window);
                form.Move += (s, e) => { if (window.Parent == form) window.FloatingLocation = form.Location; };
                form.Resize += (s, e) => { if (window.Parent == form) window.FloatingSize = form.Size; };
                form.FormClosing += (s, e) =>
                {
                    if (window.Parent != form || e.CloseReason != CloseReason.UserClosing)
                        return;
                    e.Cancel = true;
                    window.Close();
                };
                form.Show();
                return;
            }
            if (window.Side == DockStyle.Fill && _documents != null)
            {
                AddPage(window);
                return;
            }
            window.Dock = window.Side;
            window.Size = window.DockedSize;
            Splitter splitter = new Splitter { Dock = window.Side };
            _splitters[window] = splitter;
            _host.Controls.Add(window);
            _host.Controls.Add(splitter);
            window.BringToFront();
            splitter.BringToFront();
            splitter.SplitterMoved += (s, e) =>
            {
                if (window.Parent == _host)
                    window.DockedSize = window.Size;
            };
            _documents?.BringToFront();
        }

        /// <summary>Takes a window out of wherever it is shown.</summary>
        private void Detach(TabbedMdiWindow window)
        {
            Control parent = window.Parent;
            if (parent is TabStripPage page)
            {
                page.Controls.Remove(window);
                _documents?.Pages.Remove(page);
                page.Dispose();
            }
            else if (parent is Form form && form != _host)
            {
                form.Controls.Remove(window);
                form.Close();
                form.Dispose();
            }
            else if (parent != null)
            {
                parent.Controls.Remove(window);
            }
            if (window is ToolWindow tool && _splitters.TryGetValue(tool, out Splitter splitter))
            {
                _splitters.Remove(tool);
                splitter.Parent?.Controls.Remove(splitter);
                splitter.Dispose();
            }
        }

        /// <summary>Raises WindowClosing; unless cancelled takes the window out, forgets it and
        /// raises WindowClosed.</summary>
        internal void CloseWindow(TabbedMdiWindow window)
        {
            TabbedMdiWindowClosingEventArgs closing = new TabbedMdiWindowClosingEventArgs(window);
            WindowClosing?.Invoke(this, closing);
            if (closing.Cancel)
                return;
            Detach(window);
            if (window is DocumentWindow doc)
            {
                _documentWindows.Items.Remove(doc);
                if (_selectedDocument == doc)
                {
                    _selectedDocument = null;
                    TabStripPage page = _documents?.SelectedPage;
                    DocumentWindow next = page != null && page.Controls.Count > 0 ? page.Controls[0] as DocumentWindow : null;
                    _selectedDocument = next;
                    SelectedDocumentChanged?.Invoke(this, new TabbedMdiWindowEventArgs(next));
                }
            }
            else if (window is ToolWindow tool)
            {
                _toolWindows.Items.Remove(tool);
                tool.Placed = false;
            }
            WindowClosed?.Invoke(this, new TabbedMdiWindowEventArgs(window));
        }

        /// <summary>Writes every tool window's key, title, state, side and sizes.</summary>
        public void SaveToolWindowLayoutToFile(string fileName)
        {
            XElement root = new XElement("ToolWindowLayout");
            foreach (ToolWindow w in _toolWindows.Items)
                root.Add(new XElement("ToolWindow",
                    new XAttribute("Key", w.Key ?? string.Empty),
                    new XAttribute("Text", w.Text ?? string.Empty),
                    new XAttribute("State", w.State),
                    new XAttribute("Side", w.Side),
                    new XAttribute("DockedSize", Format(w.DockedSize)),
                    new XAttribute("FloatingSize", Format(w.FloatingSize)),
                    new XAttribute("FloatingLocation", Format(w.FloatingLocation))));
            root.Save(fileName);
        }

        /// <summary>Reads a layout SaveToolWindowLayoutToFile wrote: each tool window listed is
        /// created empty (or reused, by key, when open) and placed as saved.</summary>
        public void LoadToolWindowLayoutFromFile(string fileName)
        {
            XElement root = XElement.Load(fileName);
            foreach (XElement e in root.Elements("ToolWindow"))
            {
                string key = (string)e.Attribute("Key");
                ToolWindow w = _toolWindows[key] ?? new ToolWindow(this, key, (string)e.Attribute("Text"), null, null);
                w.Side = (DockStyle)Enum.Parse(typeof(DockStyle), (string)e.Attribute("Side"));
                Point docked = ParsePoint((string)e.Attribute("DockedSize"));
                Point floating = ParsePoint((string)e.Attribute("FloatingSize"));
                w.DockedSize = new Size(docked.X, docked.Y);
                w.FloatingSize = new Size(floating.X, floating.Y);
                w.FloatingLocation = ParsePoint((string)e.Attribute("FloatingLocation"));
                // An open window is placed again, so the saved side and sizes take effect.
                w.Placed = false;
                w.State = (ToolWindowState)Enum.Parse(typeof(ToolWindowState), (string)e.Attribute("State"));
            }
        }

        private static string Format(Size s)
        {
            return s.Width.ToString(CultureInfo.InvariantCulture) + "," + s.Height.ToString(CultureInfo.InvariantCulture);
        }

        private static string Format(Point p)
        {
            return p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture);
        }

        private static Point ParsePoint(string text)
        {
            string[] parts = (text ?? "0,0").Split(',');
            return new Point(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
