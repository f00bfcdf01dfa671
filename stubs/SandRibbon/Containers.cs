// Stand-in for Divelements.SandRibbon: the widgets that hold others (chunks, groups, strips,
// menus, popups, the application menu, the quick access toolbar, status bar strips) and the
// event arguments they raise.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandRibbon
{
    /// <summary>A captioned group on a ribbon tab. Large items take a column of their own, small
    /// ones stack three to a column; FurtherOptions adds a launcher that raises Activate.</summary>
    public class RibbonChunk : ParentWidgetBase
    {
        internal const int CaptionHeight = 18;
        private bool _furtherOptions = true;

        public bool FurtherOptions
        {
            get { return _furtherOptions; }
            set { _furtherOptions = value; Changed(); }
        }

        public bool HasVisibleItems
        {
            get
            {
                foreach (WidgetBase item in Items)
                    if (item.Visible)
                        return true;
                return false;
            }
        }

        /// <summary>Width for the given content height.</summary>
        internal int MeasureWidth(int contentHeight)
        {
            int width = 0;
            foreach (Rectangle r in Columns(new Rectangle(0, 0, 0, contentHeight), null))
                width = Math.Max(width, r.Right);
            Size caption = MeasureText(Text);
            return Math.Max(width, caption.Width + (_furtherOptions ? 16 : 0)) + 8;
        }

        internal override void Arrange(Rectangle cell, Control host)
        {
            HostControl = host;
            Bounds = cell;
            Columns(new Rectangle(cell.X + 4, cell.Y + 2, 0, cell.Height - CaptionHeight - 4), host);
        }

        /// <summary>Lays the items out from the area's left edge; returns each item's cell.</summary>
        private System.Collections.Generic.List<Rectangle> Columns(Rectangle area, Control host)
        {
            System.Collections.Generic.List<Rectangle> cells = new System.Collections.Generic.List<Rectangle>();
            int rowHeight = Math.Max(WidgetPainter.SmallRowHeight, area.Height / 3);
            int x = area.X, y = area.Y, columnWidth = 0;
            foreach (WidgetBase item in Items)
            {
                if (!item.Visible)
                    continue;
                Size s = item.Measure();
                Rectangle cell;
                if (s.Height > rowHeight)
                {
                    if (y > area.Y) { x += columnWidth; y = area.Y; columnWidth = 0; }
                    cell = new Rectangle(x, area.Y, s.Width, area.Height);
                    x += s.Width;
                }
                else
                {
                    if (y + rowHeight > area.Y + Math.Max(area.Height, rowHeight)) { x += columnWidth; y = area.Y; columnWidth = 0; }
                    cell = new Rectangle(x, y, s.Width, rowHeight);
                    y += rowHeight;
                    columnWidth = Math.Max(columnWidth, s.Width);
                }
                cells.Add(cell);
                if (host != null)
                    item.Arrange(cell, host);
            }
            if (y > area.Y)
                cells.Add(new Rectangle(x, area.Y, columnWidth, 0));
            if (host != null)
                StretchColumns();
            return cells;
        }

        /// <summary>Widens Stretch widgets to the widest item of their column.</summary>
        private void StretchColumns()
        {
            foreach (WidgetBase b in Items)
            {
                if (!b.Stretch || !b.Visible)
                    continue;
                int right = b.Bounds.Right;
                foreach (WidgetBase other in Items)
                    if (other.Visible && other.Bounds.X == b.Bounds.X)
                        right = Math.Max(right, other.Bounds.Right);
                b.Bounds = new Rectangle(b.Bounds.X, b.Bounds.Y, right - b.Bounds.X, b.Bounds.Height);
            }
        }

        internal Rectangle LauncherBounds
        {
            get { return new Rectangle(Bounds.Right - 16, Bounds.Bottom - CaptionHeight + 2, 14, CaptionHeight - 4); }
        }

        internal override void Paint(Graphics g)
        {
            base.Paint(g);
            Rectangle caption = new Rectangle(Bounds.X, Bounds.Bottom - CaptionHeight, Bounds.Width - (_furtherOptions ? 16 : 0), CaptionHeight);
            TextRenderer.DrawText(g, Text, Font, caption, EffectiveEnabled ? SystemColors.ControlDarkDark : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            if (_furtherOptions)
            {
                Rectangle l = LauncherBounds;
                WidgetPainter.DrawHighlight(g, l, Hot && EffectiveEnabled, false);
                g.DrawRectangle(SystemPens.ControlDark, l.X + 4, l.Y + 3, 6, 6);
            }
            g.DrawLine(SystemPens.ControlDark, Bounds.Right - 1, Bounds.Y + 4, Bounds.Right - 1, Bounds.Bottom - 4);
        }

        internal override WidgetBase HitTest(Point p)
        {
            WidgetBase hit = base.HitTest(p);
            if (hit == this && !(_furtherOptions && LauncherBounds.Contains(p)))
                return null;
            return hit;
        }

        internal override bool Interactive
        {
            get { return _furtherOptions; }
        }

        internal override void Click(Point p)
        {
            if (_furtherOptions && EffectiveEnabled && LauncherBounds.Contains(p))
                PerformActivate();
        }
    }

    /// <summary>Widgets side by side, or one above the other.</summary>
    public class ButtonGroup : ParentWidgetBase
    {
        private LayoutDirection _layoutDirection;

        public LayoutDirection LayoutDirection
        {
            get { return _layoutDirection; }
            set { _layoutDirection = value; Changed(); }
        }

        internal override bool Vertical
        {
            get { return _layoutDirection == LayoutDirection.Vertical; }
        }
    }

    public class StripLayout : ParentWidgetBase
    {
        private LayoutDirection _layoutDirection;

        public LayoutDirection LayoutDirection
        {
            get { return _layoutDirection; }
            set { _layoutDirection = value; Changed(); }
        }

        internal override bool Vertical
        {
            get { return _layoutDirection == LayoutDirection.Vertical; }
        }
    }

    /// <summary>A list of menu items in a popup.</summary>
    public class Menu : ParentWidgetBase
    {
        internal override bool Vertical
        {
            get { return true; }
        }
    }

    /// <summary>What a button opens: its Items show in a drop-down.</summary>
    public class Popup : ParentWidgetBase
    {
        public event EventHandler<BeforePopupEventArgs> BeforePopup;

        internal override bool Vertical
        {
            get { return true; }
        }

        internal void RaiseBeforePopup()
        {
            OnBeforePopup(new BeforePopupEventArgs());
        }

        internal virtual void OnBeforePopup(BeforePopupEventArgs e)
        {
            BeforePopup?.Invoke(this, e);
        }
    }

    public class BeforePopupEventArgs : EventArgs
    {
    }

    /// <summary>The menu behind the ribbon's application button: its items, the recent documents
    /// and the options and exit buttons.</summary>
    public class ApplicationMenu : Popup
    {
        private readonly RecentDocumentCollection _recentDocuments = new RecentDocumentCollection();

        public Image ExitButtonImage { get; set; }

        public string ExitButtonText { get; set; }

        public Image OptionsButtonImage { get; set; }

        public string OptionsButtonText { get; set; }

        public string RecentDocumentsHeading { get; set; }

        public RecentDocumentCollection RecentDocuments
        {
            get { return _recentDocuments; }
        }

        public event EventHandler OptionsButtonActivate;

        public event EventHandler ExitButtonActivate;

        public event EventHandler<DocumentInformationEventArgs> LoadDocument;

        /// <summary>The widgets shown when the menu opens: the items, then the recent documents,
        /// then the options and exit buttons.</summary>
        internal System.Collections.Generic.List<WidgetBase> BuildContent()
        {
            System.Collections.Generic.List<WidgetBase> content = new System.Collections.Generic.List<WidgetBase>(Items);
            if (_recentDocuments.Count > 0)
            {
                content.Add(new PopupHeading { Text = RecentDocumentsHeading ?? "Recent Documents" });
                foreach (DocumentInformation doc in _recentDocuments)
                {
                    DocumentInformation d = doc;
                    MenuItem entry = new MenuItem(System.IO.Path.GetFileName(d.Path)) { ToolTip = new SuperToolTip(d.Path) };
                    entry.Activate += (s, e) => LoadDocument?.Invoke(this, new DocumentInformationEventArgs(d));
                    content.Add(entry);
                }
            }
            if (OptionsButtonActivate != null || !string.IsNullOrEmpty(OptionsButtonText))
            {
                MenuItem options = new MenuItem(OptionsButtonText ?? "Options") { Image = OptionsButtonImage };
                options.Activate += (s, e) => OptionsButtonActivate?.Invoke(this, EventArgs.Empty);
                content.Add(options);
            }
            MenuItem exit = new MenuItem(ExitButtonText ?? "Exit") { Image = ExitButtonImage };
            exit.Activate += (s, e) =>
            {
                if (ExitButtonActivate != null)
                    ExitButtonActivate(this, EventArgs.Empty);
                else
                    HostControl?.FindForm()?.Close();
            };
            content.Add(exit);
            return content;
        }
    }

    public class DocumentInformation
    {
        internal DocumentInformation(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    public class RecentDocumentCollection : Collection<DocumentInformation>
    {
        public void Add(string path)
        {
            Add(new DocumentInformation(path));
        }
    }

    public class DocumentInformationEventArgs : EventArgs
    {
        internal DocumentInformationEventArgs(DocumentInformation document)
        {
            Document = document;
        }

        public DocumentInformation Document { get; private set; }
    }

    /// <summary>The small toolbar beside the application button; its arrow opens the customize
    /// popup.</summary>
    public class QuickAccessToolBar : ParentWidgetBase
    {
        public event EventHandler<CustomizePopupEventArgs> ConfigureCustomizePopup;

        public bool ContainsShortcutTo(WidgetBase target)
        {
            foreach (WidgetBase item in Items)
                if (item == target || (item is Shortcut s && s.Target == target))
                    return true;
            return false;
        }

        public void AddShortcut(WidgetBase target)
        {
            Items.Add(new Shortcut(target));
        }

        internal override Size MeasureContent()
        {
            Size s = base.MeasureContent();
            return new Size(s.Width + WidgetPainter.ArrowWidth + 4, Math.Max(s.Height, WidgetPainter.SmallRowHeight));
        }

        internal Rectangle ArrowPart
        {
            get { return new Rectangle(Bounds.Right - WidgetPainter.ArrowWidth - 2, Bounds.Y, WidgetPainter.ArrowWidth + 2, Bounds.Height); }
        }

        internal override void Paint(Graphics g)
        {
            base.Paint(g);
            WidgetPainter.DrawHighlight(g, ArrowPart, Hot, false);
            WidgetPainter.DrawArrow(g, ArrowPart, true);
        }

        internal override WidgetBase HitTest(Point p)
        {
            WidgetBase hit = base.HitTest(p);
            return hit == this && !ArrowPart.Contains(p) ? null : hit;
        }

        internal override bool Interactive
        {
            get { return true; }
        }

        /// <summary>The arrow opens a popup offering to minimize the ribbon; the handlers of
        /// ConfigureCustomizePopup may change it first.</summary>
        internal override void Click(Point p)
        {
            if (!ArrowPart.Contains(p))
                return;
            Ribbon ribbon = HostControl as Ribbon;
            Popup popup = new Popup();
            popup.Items.Add(new PopupHeading { Text = "Customize Quick Access Toolbar" });
            Menu menu = new Menu();
            if (ribbon != null)
            {
                MenuItem minimize = new MenuItem("Minimize the Ribbon") { Checked = ribbon.Minimized };
                minimize.Activate += (s, e) => ribbon.Minimized = !ribbon.Minimized;
                menu.Items.Add(minimize);
            }
            popup.Items.Add(menu);
            ConfigureCustomizePopup?.Invoke(this, new CustomizePopupEventArgs(popup));
            PopupWindow.Show(this, popup.Items, popup);
        }
    }

    public class CustomizePopupEventArgs : EventArgs
    {
        internal CustomizePopupEventArgs(Popup popup)
        {
            Popup = popup;
        }

        public Popup Popup { get; private set; }
    }

    /// <summary>One row of a status bar, optionally with separators between its items.</summary>
    public class StatusBarStrip : ParentWidgetBase
    {
        private bool _drawSeparators = true;

        public bool DrawSeparators
        {
            get { return _drawSeparators; }
            set { _drawSeparators = value; Changed(); }
        }

        internal override void Paint(Graphics g)
        {
            base.Paint(g);
            if (!_drawSeparators)
                return;
            foreach (WidgetBase item in Items)
                if (item.Visible)
                    g.DrawLine(SystemPens.ControlDark, item.Bounds.Right + item.Margin.Right - 1, item.Bounds.Y + 3,
                        item.Bounds.Right + item.Margin.Right - 1, item.Bounds.Bottom - 3);
        }
    }
}
