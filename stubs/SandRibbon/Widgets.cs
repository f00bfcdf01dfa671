// Stand-in for Divelements.SandRibbon: the leaf widgets (buttons, menu items, check boxes, combo
// boxes, labels, galleries, colour picker, progress bar). Each measures, paints and handles a
// click in its host; a widget with a popup opens it through PopupWindow.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandRibbon.Rendering;

namespace Divelements.SandRibbon
{
    public class Button : WidgetBase
    {
        private Image _image;
        private bool _checked;
        private DropDownStyle _dropDownStyle;
        private TextContentRelation _textContentRelation;

        public Button()
        {
        }

        public Button(string text)
        {
            Text = text;
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Changed(); }
        }

        public bool Checked
        {
            get { return _checked; }
            set { if (_checked != value) { _checked = value; Changed(); } }
        }

        public DropDownStyle DropDownStyle
        {
            get { return _dropDownStyle; }
            set { _dropDownStyle = value; Changed(); }
        }

        public Popup PopupWidget { get; set; }

        public TextContentRelation TextContentRelation
        {
            get { return _textContentRelation; }
            set { _textContentRelation = value; Changed(); }
        }

        /// <summary>The least width kept for the text of a large button.</summary>
        public int TextSpace { get; set; }

        public Alignment LabelAlignment { get; set; }

        /// <summary>Key tip letter; kept for the host, not drawn.</summary>
        public string QuickAccessKey { get; set; }

        /// <summary>Keys that activate the button anywhere in its RibbonForm.</summary>
        public Keys Shortcut { get; set; }

        public Guid Guid { get; set; }

        public void InvalidateDrawing()
        {
            Changed();
        }

        internal bool HasDropDown
        {
            get { return _dropDownStyle != DropDownStyle.None && PopupWidget != null; }
        }

        internal bool IsSplit
        {
            get
            {
                return _dropDownStyle == DropDownStyle.Split || _dropDownStyle == DropDownStyle.SplitButton
                       || _dropDownStyle == DropDownStyle.SplitButtonDropDown;
            }
        }

        internal bool IsLarge
        {
            get
            {
                if (_textContentRelation == TextContentRelation.SideBySide)
                    return false;
                if (_textContentRelation == TextContentRelation.Auto)
                    return _image != null && _image.Height >= 32;
                return true;
            }
        }

        internal override bool Interactive
        {
            get { return true; }
        }

        internal override Size MeasureContent()
        {
            Size t = MeasureText(Text);
            int arrow = HasDropDown ? WidgetPainter.ArrowWidth : 0;
            if (IsLarge)
            {
                int iw = _image != null ? _image.Width : 32, ih = _image != null ? _image.Height : 32;
                int tw = Math.Max(t.Width + arrow, TextSpace);
                return new Size(Math.Max(iw, tw) + 8, ih + t.Height + 10);
            }
            int w = (_image != null ? _image.Width + 4 : 0) + t.Width + arrow + 8;
            return new Size(w, Math.Max(WidgetPainter.SmallRowHeight, _image != null ? _image.Height + 6 : 0));
        }

        internal override void Paint(Graphics g)
        {
            DrawBackground(new RenderingContext(g));
            Rectangle r = BoundsWithoutPadding;
            Rectangle content = HasDropDown && !IsLarge
                ? new Rectangle(r.X, r.Y, r.Width - WidgetPainter.ArrowWidth, r.Height) : r;
            WidgetPainter.DrawImageAndText(g, this, _image, Text, content, IsLarge);
            if (HasDropDown)
            {
                Rectangle a = IsLarge
                    ? new Rectangle(r.X, r.Bottom - 10, r.Width, 10)
                    : new Rectangle(r.Right - WidgetPainter.ArrowWidth, r.Y, WidgetPainter.ArrowWidth, r.Height);
                WidgetPainter.DrawArrow(g, a, EffectiveEnabled);
            }
        }

        /// <summary>Draws the hot, pressed and checked highlight behind the content.</summary>
        protected virtual void DrawBackground(RenderingContext context)
        {
            WidgetPainter.DrawHighlight(context.Graphics, Bounds, Hot && EffectiveEnabled, _checked);
        }

        internal override void Click(Point p)
        {
            if (!EffectiveEnabled)
                return;
            if (HasDropDown && !(IsSplit && !ArrowPart().Contains(p)))
            {
                PopupWindow.Show(this, PopupWidget.Items, PopupWidget);
                return;
            }
            PerformActivate();
        }

        private Rectangle ArrowPart()
        {
            Rectangle r = Bounds;
            return IsLarge ? new Rectangle(r.X, r.Bottom - 14, r.Width, 14)
                : new Rectangle(r.Right - WidgetPainter.ArrowWidth - 2, r.Y, WidgetPainter.ArrowWidth + 2, r.Height);
        }
    }

    /// <summary>An entry of a menu; its Items (usually one Menu) form a submenu.</summary>
    public class MenuItem : Button
    {
        private readonly WidgetCollection _items;

        public MenuItem()
        {
            _items = new ItemsRoot(Changed).Items;
            TextContentRelation = TextContentRelation.SideBySide;
        }

        public MenuItem(string text) : this()
        {
            Text = text;
        }

        public WidgetCollection Items
        {
            get { return _items; }
        }

        internal override Size MeasureContent()
        {
            Size t = MeasureText(Text);
            return new Size(t.Width + 24 + 20 + 16, Math.Max(WidgetPainter.SmallRowHeight, Image != null ? Image.Height + 4 : 0));
        }

        internal override void Paint(Graphics g)
        {
            DrawBackground(new RenderingContext(g));
            Rectangle r = BoundsWithoutPadding;
            if (Checked && Image == null)
                WidgetPainter.DrawCheck(g, new Rectangle(r.X + 4, r.Y + (r.Height - 12) / 2, 12, 12), true);
            WidgetPainter.DrawImageAndText(g, this, Image, Text, new Rectangle(r.X + (Image == null ? 24 : 0), r.Y, r.Width - 40, r.Height), false);
            if (_items.Count > 0 || HasDropDown)
                WidgetPainter.DrawArrow(g, new Rectangle(r.Right - 16, r.Y, 12, r.Height), EffectiveEnabled, true);
        }

        internal override void Click(Point p)
        {
            if (!EffectiveEnabled)
                return;
            if (_items.Count > 0)
            {
                PopupWindow.Show(this, _items, null, true);
                return;
            }
            base.Click(p);
        }
    }

    /// <summary>An entry of the application menu.</summary>
    public class MainMenuItem : MenuItem
    {
    }

    /// <summary>An item of a gallery or combo box; subclasses draw their own preview.</summary>
    public class GalleryButton : Button
    {
        public GalleryButton()
        {
            TextContentRelation = TextContentRelation.SideBySide;
        }

        public GalleryButton(string text) : this()
        {
            Text = text;
        }

        internal override void Paint(Graphics g)
        {
            DrawBackground(new RenderingContext(g));
            OnOwnerDraw(new DrawEventArgs(new RenderingContext(g)));
        }

        /// <summary>Draws the image and text; an override draws its own content and may call this.</summary>
        protected virtual void OnOwnerDraw(DrawEventArgs e)
        {
            WidgetPainter.DrawImageAndText(e.RenderingContext.Graphics, this, Image, Text, BoundsWithoutPadding, false);
        }
    }

    public class CheckBox : WidgetBase
    {
        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                Changed();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CheckedChanged;

        internal override bool Interactive
        {
            get { return true; }
        }

        internal override Size MeasureContent()
        {
            Size t = MeasureText(Text);
            return new Size(t.Width + 24, WidgetPainter.SmallRowHeight);
        }

        internal override void Paint(Graphics g)
        {
            Rectangle r = BoundsWithoutPadding;
            WidgetPainter.DrawHighlight(g, Bounds, Hot && EffectiveEnabled, false);
            WidgetPainter.DrawCheck(g, new Rectangle(r.X + 4, r.Y + (r.Height - 12) / 2, 12, 12), _checked);
            WidgetPainter.DrawText(g, this, Text, new Rectangle(r.X + 20, r.Y, r.Width - 20, r.Height), ContentAlignment.MiddleLeft);
        }

        /// <summary>Toggles Checked, then raises Activate.</summary>
        internal override void Click(Point p)
        {
            if (!EffectiveEnabled)
                return;
            Checked = !Checked;
            PerformActivate();
        }
    }

    /// <summary>A drop-down list whose Items (gallery buttons) open below it; choosing one sets
    /// SelectedItem.</summary>
    public class ComboBox : ParentWidgetBase
    {
        private WidgetBase _selectedItem;

        public ComboBox()
        {
            DisplaySize = new Size(100, 18);
        }

        public WidgetBase SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem == value)
                    return;
                _selectedItem = value;
                Changed();
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Size of the box showing the selected item.</summary>
        public Size DisplaySize { get; set; }

        /// <summary>Size of the opened list; an empty size lets the list take its items' size.</summary>
        public Size DropDownSize { get; set; }

        public event EventHandler SelectedItemChanged;

        public event EventHandler BeforeDropDown;

        /// <summary>Raised when the user edits the box's text; this stand-in's box is a list only,
        /// so it is never raised here.</summary>
        public event EventHandler ValueEdited;

        public void InvalidateDrawing()
        {
            Changed();
        }

        internal override bool Interactive
        {
            get { return true; }
        }

        internal override Size MeasureContent()
        {
            Size t = MeasureText(Text);
            return new Size((t.Width > 0 ? t.Width + 4 : 0) + DisplaySize.Width + WidgetPainter.ArrowWidth + 4,
                Math.Max(WidgetPainter.SmallRowHeight, DisplaySize.Height + 4));
        }

        internal override void Arrange(Rectangle cell, Control host)
        {
            HostControl = host;
            Bounds = new Rectangle(cell.X + Margin.Left, cell.Y + Margin.Top,
                Math.Max(0, cell.Width - Margin.Left - Margin.Right), Math.Max(0, cell.Height - Margin.Top - Margin.Bottom));
        }

        internal override void Paint(Graphics g)
        {
            Rectangle r = BoundsWithoutPadding;
            Size t = MeasureText(Text);
            int label = t.Width > 0 ? t.Width + 4 : 0;
            if (label > 0)
                WidgetPainter.DrawText(g, this, Text, new Rectangle(r.X, r.Y, label, r.Height), ContentAlignment.MiddleLeft);
            Rectangle box = new Rectangle(r.X + label, r.Y + (r.Height - DisplaySize.Height) / 2,
                Math.Max(10, r.Width - label), DisplaySize.Height);
            g.FillRectangle(EffectiveEnabled ? SystemBrushes.Window : SystemBrushes.Control, box);
            g.DrawRectangle(Hot ? SystemPens.Highlight : SystemPens.ControlDark, box.X, box.Y, box.Width - 1, box.Height - 1);
            if (_selectedItem != null)
                WidgetPainter.DrawText(g, this, _selectedItem.Text,
                    new Rectangle(box.X + 2, box.Y, box.Width - WidgetPainter.ArrowWidth - 4, box.Height), ContentAlignment.MiddleLeft);
            WidgetPainter.DrawArrow(g, new Rectangle(box.Right - WidgetPainter.ArrowWidth - 1, box.Y, WidgetPainter.ArrowWidth, box.Height), EffectiveEnabled);
        }

        internal override WidgetBase HitTest(Point p)
        {
            return Visible && Bounds.Contains(p) ? this : null;
        }

        internal override void Click(Point p)
        {
            if (!EffectiveEnabled)
                return;
            BeforeDropDown?.Invoke(this, EventArgs.Empty);
            PopupWindow.ShowList(this);
        }

        internal void Choose(WidgetBase item)
        {
            SelectedItem = item;
        }
    }

    public class Label : WidgetBase
    {
        private Image _image;

        public Image Image
        {
            get { return _image; }
            set { _image = value; Changed(); }
        }

        internal override Size MeasureContent()
        {
            Size t = MeasureText(Text);
            return new Size((_image != null ? _image.Width + 4 : 0) + t.Width + 6, WidgetPainter.SmallRowHeight);
        }

        internal override void Paint(Graphics g)
        {
            WidgetPainter.DrawImageAndText(g, this, _image, Text, BoundsWithoutPadding, false);
        }
    }

    /// <summary>Underlined link text; a click raises Activate.</summary>
    public class Hyperlink : WidgetBase
    {
        internal override bool Interactive
        {
            get { return true; }
        }

        internal override void Paint(Graphics g)
        {
            using (Font f = new Font(Font, FontStyle.Underline))
                TextRenderer.DrawText(g, Text, f, BoundsWithoutPadding, EffectiveEnabled ? Color.Blue : SystemColors.GrayText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>A heading row in a popup.</summary>
    public class PopupHeading : WidgetBase
    {
        internal override Size MeasureContent()
        {
            Size t = MeasureText(Text);
            return new Size(t.Width + 12, WidgetPainter.SmallRowHeight);
        }

        internal override void Paint(Graphics g)
        {
            g.FillRectangle(SystemBrushes.ControlLight, Bounds);
            using (Font f = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(g, Text, f, new Rectangle(Bounds.X + 6, Bounds.Y, Bounds.Width - 6, Bounds.Height),
                    SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }

    public class ProgressBar : WidgetBase
    {
        private int _minimum, _maximum = 100, _value;
        private bool _showText;

        public int Minimum
        {
            get { return _minimum; }
            set { _minimum = value; Changed(); }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; Changed(); }
        }

        public int Value
        {
            get { return _value; }
            set { _value = value; Changed(); }
        }

        /// <summary>Draw the percentage on the bar.</summary>
        public bool ShowText
        {
            get { return _showText; }
            set { _showText = value; Changed(); }
        }

        internal override Size MeasureContent()
        {
            return new Size(120, WidgetPainter.SmallRowHeight);
        }

        internal override void Paint(Graphics g)
        {
            Rectangle r = Rectangle.Inflate(BoundsWithoutPadding, -2, -4);
            if (r.Width <= 0 || r.Height <= 0)
                return;
            g.FillRectangle(SystemBrushes.Window, r);
            int range = _maximum - _minimum;
            int v = Math.Max(_minimum, Math.Min(_maximum, _value)) - _minimum;
            int w = range > 0 ? (int)((long)r.Width * v / range) : 0;
            if (w > 0)
                g.FillRectangle(SystemBrushes.Highlight, r.X, r.Y, w, r.Height);
            g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
            if (_showText && range > 0)
                TextRenderer.DrawText(g, (v * 100 / range) + "%", Font, r, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    /// <summary>A grid of colour swatches; picking one raises ColorPicked.</summary>
    public class ColorPicker : WidgetBase
    {
        private readonly List<Color> _colors = new List<Color>();
        private readonly List<ColorPickerItem> _swatches = new List<ColorPickerItem>();
        private const int Swatch = 16, Columns = 10;

        public List<Color> Colors
        {
            get { return _colors; }
        }

        /// <summary>Kept for the designer; the stand-in draws the plain colours only.</summary>
        public bool ShowGraduations { get; set; }

        public event EventHandler<ColorPickedEventArgs> ColorPicked;

        internal override Size MeasureContent()
        {
            int n = Math.Max(1, _colors.Count);
            return new Size(Math.Min(n, Columns) * (Swatch + 2) + 4, ((n + Columns - 1) / Columns) * (Swatch + 2) + 4);
        }

        internal override void Arrange(Rectangle cell, Control host)
        {
            base.Arrange(cell, host);
            while (_swatches.Count < _colors.Count)
                _swatches.Add(new ColorPickerItem(this));
            if (_swatches.Count > _colors.Count)
                _swatches.RemoveRange(_colors.Count, _swatches.Count - _colors.Count);
            Rectangle r = BoundsWithoutPadding;
            for (int i = 0; i < _swatches.Count; i++)
            {
                _swatches[i].ForeColor = _colors[i];
                _swatches[i].Arrange(new Rectangle(r.X + 2 + (i % Columns) * (Swatch + 2), r.Y + 2 + (i / Columns) * (Swatch + 2),
                    Swatch + 2, Swatch + 2), host);
            }
        }

        internal override void Paint(Graphics g)
        {
            foreach (ColorPickerItem s in _swatches)
                s.Paint(g);
        }

        internal override WidgetBase HitTest(Point p)
        {
            if (!Visible || !Bounds.Contains(p))
                return null;
            foreach (ColorPickerItem s in _swatches)
                if (s.Bounds.Contains(p))
                    return s;
            return this;
        }

        internal override void Click(Point p)
        {
        }

        internal void Pick(ColorPickerItem item)
        {
            item.PerformActivate();
            ColorPicked?.Invoke(this, new ColorPickedEventArgs(item.ForeColor));
        }
    }

    /// <summary>One swatch of a ColorPicker; its ForeColor is the colour.</summary>
    public class ColorPickerItem : WidgetBase
    {
        private readonly ColorPicker _picker;

        internal ColorPickerItem(ColorPicker picker)
        {
            _picker = picker;
        }

        internal override bool Interactive
        {
            get { return true; }
        }

        internal override void Paint(Graphics g)
        {
            Rectangle r = Rectangle.Inflate(Bounds, -1, -1);
            using (SolidBrush b = new SolidBrush(ForeColor))
                g.FillRectangle(b, r);
            g.DrawRectangle(Hot ? SystemPens.Highlight : SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        internal override void Click(Point p)
        {
            if (_picker.EffectiveEnabled)
                _picker.Pick(this);
        }
    }

    public class ColorPickedEventArgs : EventArgs
    {
        internal ColorPickedEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }

    /// <summary>A grid of gallery buttons, wrapping at the viewport width; a click activates the
    /// button.</summary>
    public class Gallery : ParentWidgetBase
    {
        public Gallery()
        {
            ViewportSize = new Size(200, 60);
        }

        public Size ViewportSize { get; set; }

        internal override Size MeasureContent()
        {
            Size cell = CellSize();
            int cols = Math.Max(1, ViewportSize.Width / Math.Max(1, cell.Width));
            int rows = (VisibleCount() + cols - 1) / cols;
            return new Size(Math.Max(ViewportSize.Width, cell.Width), Math.Max(cell.Height, rows * cell.Height));
        }

        internal override void Arrange(Rectangle cell, Control host)
        {
            HostControl = host;
            Bounds = new Rectangle(cell.X + Margin.Left, cell.Y + Margin.Top,
                Math.Max(0, cell.Width - Margin.Left - Margin.Right), Math.Max(0, cell.Height - Margin.Top - Margin.Bottom));
            Size c = CellSize();
            Rectangle r = BoundsWithoutPadding;
            int cols = Math.Max(1, r.Width / Math.Max(1, c.Width));
            int i = 0;
            foreach (WidgetBase item in Items)
            {
                if (!item.Visible)
                    continue;
                item.Arrange(new Rectangle(r.X + (i % cols) * c.Width, r.Y + (i / cols) * c.Height, c.Width, c.Height), host);
                i++;
            }
        }

        internal override void Paint(Graphics g)
        {
            Region old = g.Clip;
            g.SetClip(Bounds);
            base.Paint(g);
            g.Clip = old;
        }

        private Size CellSize()
        {
            int w = 16, h = 16;
            foreach (WidgetBase item in Items)
            {
                if (!item.Visible)
                    continue;
                Size s = item.Measure();
                w = Math.Max(w, s.Width);
                h = Math.Max(h, s.Height);
            }
            return new Size(w, h);
        }

        private int VisibleCount()
        {
            int n = 0;
            foreach (WidgetBase item in Items)
                if (item.Visible)
                    n++;
            return n;
        }
    }

    /// <summary>A gallery shown in a chunk; its arrow opens PopupWidget.</summary>
    public class RibbonGallery : Gallery
    {
        public Popup PopupWidget { get; set; }

        internal override Size MeasureContent()
        {
            Size s = base.MeasureContent();
            return new Size(s.Width + WidgetPainter.ArrowWidth, s.Height);
        }

        internal override void Paint(Graphics g)
        {
            base.Paint(g);
            if (PopupWidget != null)
                WidgetPainter.DrawArrow(g, ArrowPart(), EffectiveEnabled);
        }

        internal override WidgetBase HitTest(Point p)
        {
            if (Visible && PopupWidget != null && ArrowPart().Contains(p))
                return this;
            return base.HitTest(p);
        }

        internal override void Click(Point p)
        {
            if (EffectiveEnabled && PopupWidget != null && ArrowPart().Contains(p))
                PopupWindow.Show(this, PopupWidget.Items, PopupWidget);
        }

        private Rectangle ArrowPart()
        {
            return new Rectangle(Bounds.Right - WidgetPainter.ArrowWidth, Bounds.Y, WidgetPainter.ArrowWidth, Bounds.Height);
        }
    }

    /// <summary>A quick access toolbar entry standing for another widget.</summary>
    public class Shortcut : WidgetBase
    {
        public Shortcut()
        {
        }

        internal Shortcut(WidgetBase target)
        {
            Target = target;
        }

        public WidgetBase Target { get; set; }

        internal override bool Interactive
        {
            get { return true; }
        }

        internal override Size MeasureContent()
        {
            return new Size(WidgetPainter.SmallRowHeight, WidgetPainter.SmallRowHeight);
        }

        internal override void Paint(Graphics g)
        {
            WidgetPainter.DrawHighlight(g, Bounds, Hot && Target != null && Target.EffectiveEnabled, false);
            Image image = (Target as Button)?.Image ?? (Target as Label)?.Image;
            Rectangle r = Rectangle.Inflate(Bounds, -3, -3);
            if (image != null)
                WidgetPainter.DrawImage(g, image, r, Target.EffectiveEnabled);
            else if (Target != null)
                WidgetPainter.DrawText(g, this, Target.Text.Length > 0 ? Target.Text.Substring(0, 1) : "?", Bounds, ContentAlignment.MiddleCenter);
        }

        internal override void Click(Point p)
        {
            if (Target == null || !Target.EffectiveEnabled)
                return;
            Button b = Target as Button;
            if (b != null && b.HasDropDown)
                PopupWindow.Show(this, b.PopupWidget.Items, b.PopupWidget);
            else
                Target.PerformActivate();
        }
    }
}
