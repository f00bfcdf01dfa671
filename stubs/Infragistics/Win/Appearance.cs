// Stand-in for the Infragistics WinForms core (Infragistics.Win): appearances, font data and the
// small enums the project sets in designer code. An Appearance is a plain bag of colours, font and
// alignment that the stand-in controls read when they paint.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// Lists only some of the library's gradient styles; the library's enum also has others, such
    /// as Circular and Elliptical, which are missing here.
    /// </summary>
    public enum GradientStyle
    {
        Default,
        None,
        Vertical,
        Horizontal,
        ForwardDiagonal,
        BackwardDiagonal,
        GlassTop50,
        BackToFront
    }

    public enum Alpha
    {
        Default,
        Opaque,
        Transparent,
        UseAlphaLevel
    }

    public enum AlphaBlendMode
    {
        Default,
        Disabled,
        Optimized,
        PerPixelAlpha
    }

    public enum HAlign
    {
        Default,
        Left,
        Center,
        Right
    }

    public enum VAlign
    {
        Default,
        Top,
        Middle,
        Bottom
    }

    public enum ImageBackgroundOrigin
    {
        Default,
        Client,
        OwnerAppearance
    }

    public enum ImageBackgroundStyle
    {
        Default,
        Centered,
        Stretched,
        Tiled,
        FitWithinCell
    }

    public enum TextRenderingMode
    {
        Default,
        GDI,
        GDIPlus
    }

    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid,
        SolidAll,
        InsetSoft,
        Etched,
        WindowsVista
    }

    /// <summary>Which appearance values a Resolve call fills in; also marks set font values.</summary>
    [Flags]
    public enum AppearancePropFlags : long
    {
        BackColor = 1,
        ForeColor = 2,
        FontName = 8,
        FontBold = 1 << 21,
        FontItalic = 1 << 22,
        FontStrikeout = 1 << 23,
        FontUnderline = 1 << 24,
        FontSize = 1 << 25,
        FontData = FontName | FontBold | FontItalic | FontStrikeout | FontUnderline | FontSize,
        AllRender = BackColor | ForeColor | FontData
    }

    /// <summary>Font settings of an appearance; unset values fall back to the control's font.</summary>
    public class FontData
    {
        private string _name;
        private float _sizeInPoints;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public float SizeInPoints
        {
            get { return _sizeInPoints; }
            set { _sizeInPoints = value; }
        }

        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public DefaultableBoolean Strikeout { get; set; }
        public object Tag { get; set; }

        /// <summary>"True"/"False"/"Default" form of Bold, as designer resources store it.</summary>
        public string BoldAsString
        {
            get { return Bold.ToString(); }
            set { Bold = string.IsNullOrEmpty(value) ? DefaultableBoolean.Default : (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        /// <summary>The values set explicitly, as FontName/FontSize/... flags.</summary>
        public AppearancePropFlags NonDefaultSettings
        {
            get
            {
                AppearancePropFlags flags = 0;
                if (_name != null) flags |= AppearancePropFlags.FontName;
                if (_sizeInPoints > 0) flags |= AppearancePropFlags.FontSize;
                if (Bold != DefaultableBoolean.Default) flags |= AppearancePropFlags.FontBold;
                if (Italic != DefaultableBoolean.Default) flags |= AppearancePropFlags.FontItalic;
                if (Underline != DefaultableBoolean.Default) flags |= AppearancePropFlags.FontUnderline;
                if (Strikeout != DefaultableBoolean.Default) flags |= AppearancePropFlags.FontStrikeout;
                return flags;
            }
        }

        internal bool HasValues
        {
            get { return NonDefaultSettings != 0; }
        }

        public void Reset()
        {
            _name = null;
            _sizeInPoints = 0;
            Bold = Italic = Underline = Strikeout = DefaultableBoolean.Default;
            Tag = null;
        }

        internal void CopyFrom(FontData other)
        {
            _name = other._name;
            _sizeInPoints = other._sizeInPoints;
            Bold = other.Bold;
            Italic = other.Italic;
            Underline = other.Underline;
            Strikeout = other.Strikeout;
            Tag = other.Tag;
        }

        /// <summary>Only the values not yet set here are taken from <paramref name="other"/>.</summary>
        internal void MergeFrom(FontData other)
        {
            if (_name == null) _name = other._name;
            if (_sizeInPoints <= 0) _sizeInPoints = other._sizeInPoints;
            if (Bold == DefaultableBoolean.Default) Bold = other.Bold;
            if (Italic == DefaultableBoolean.Default) Italic = other.Italic;
            if (Underline == DefaultableBoolean.Default) Underline = other.Underline;
            if (Strikeout == DefaultableBoolean.Default) Strikeout = other.Strikeout;
        }

        /// <summary>The font this data makes of <paramref name="baseFont"/>.</summary>
        internal Font CreateFont(Font baseFont)
        {
            if (!HasValues) return baseFont;
            FontStyle style = baseFont.Style;
            style = Apply(style, FontStyle.Bold, Bold);
            style = Apply(style, FontStyle.Italic, Italic);
            style = Apply(style, FontStyle.Underline, Underline);
            style = Apply(style, FontStyle.Strikeout, Strikeout);
            return new Font(_name ?? baseFont.Name, _sizeInPoints > 0 ? _sizeInPoints : baseFont.SizeInPoints, style);
        }

        private static FontStyle Apply(FontStyle style, FontStyle bit, DefaultableBoolean value)
        {
            if (value == DefaultableBoolean.True) return style | bit;
            if (value == DefaultableBoolean.False) return style & ~bit;
            return style;
        }
    }

    /// <summary>Resolved appearance values, filled in by the Resolve…Appearance methods.</summary>
    public struct AppearanceData
    {
        private FontData _fontData;

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }

        public FontData FontData
        {
            get { return _fontData ?? (_fontData = new FontData()); }
        }

        internal void Merge(Appearance appearance, AppearancePropFlags flags)
        {
            if (appearance == null) return;
            if ((flags & AppearancePropFlags.BackColor) != 0 && BackColor.IsEmpty) BackColor = appearance.BackColor;
            if ((flags & AppearancePropFlags.ForeColor) != 0 && ForeColor.IsEmpty) ForeColor = appearance.ForeColor;
            if ((flags & AppearancePropFlags.FontData) != 0 && appearance.HasFontData) FontData.MergeFrom(appearance.FontData);
        }
    }

    /// <summary>The look of a grid part, label or status bar: colours, font, image, alignment.</summary>
    public class Appearance : ICloneable
    {
        private FontData _fontData;

        public Appearance()
        {
        }

        public Appearance(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
        /// <summary>
        /// These appearance values are plain auto-properties that send no change notice, so
        /// changing one does not repaint a control that uses this appearance. The library's
        /// Appearance notifies its owner when a value changes.
        /// </summary>
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public int AlphaLevel { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        public object Image { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public Image ImageBackground { get; set; }
        public ImageBackgroundOrigin ImageBackgroundOrigin { get; set; }
        public ImageBackgroundStyle ImageBackgroundStyle { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }

        public FontData FontData
        {
            get { return _fontData ?? (_fontData = new FontData()); }
        }

        public bool HasFontData
        {
            get { return _fontData != null && _fontData.HasValues; }
        }

        public object Clone()
        {
            var copy = (Appearance)MemberwiseClone();
            copy._fontData = null;
            if (_fontData != null) copy.FontData.CopyFrom(_fontData);
            return copy;
        }

        public void Reset()
        {
            BackColor = BackColor2 = ForeColor = BorderColor = Color.Empty;
            BackGradientStyle = GradientStyle.Default;
            AlphaLevel = 0;
            ThemedElementAlpha = Alpha.Default;
            Image = null;
            ImageBackground = null;
            ImageHAlign = HAlign.Default;
            ImageVAlign = VAlign.Default;
            ImageBackgroundOrigin = ImageBackgroundOrigin.Default;
            ImageBackgroundStyle = ImageBackgroundStyle.Default;
            TextHAlign = HAlign.Default;
            TextVAlign = VAlign.Default;
            _fontData?.Reset();
        }

        /// <summary>Paints the background (with its gradient) into <paramref name="bounds"/>.</summary>
        internal void PaintBackground(Graphics g, Rectangle bounds, Color fallback)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0) return;
            Color c1 = BackColor.IsEmpty ? fallback : BackColor;
            if (c1.IsEmpty || c1.A == 0) return;
            if (!BackColor2.IsEmpty && BackGradientStyle != GradientStyle.None && BackGradientStyle != GradientStyle.Default)
            {
                var mode = BackGradientStyle == GradientStyle.Horizontal ? System.Drawing.Drawing2D.LinearGradientMode.Horizontal
                    : BackGradientStyle == GradientStyle.ForwardDiagonal ? System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal
                    : BackGradientStyle == GradientStyle.BackwardDiagonal ? System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal
                    : System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, c1, BackColor2, mode))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
            else
            {
                using (var brush = new SolidBrush(c1))
                {
                    g.FillRectangle(brush, bounds);
                }
            }
        }
    }
}
