// Stand-in for TXTextControl (TX Text Control, a word-processing control): the selection, the
// input position, the input format, and the line and character measures of a text part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace TXTextControl
{
    /// <summary>A range of text. The selection of a text part acts on the text at once; one made
    /// with the constructor keeps what is set on it until it is assigned to a part's Selection,
    /// which selects its range and then puts in its text and format.</summary>
    public class Selection
    {
        private readonly TextPart _part;
        private int _start;
        private int _length;
        private string _text;
        private bool? _bold;
        private Color? _foreColor;
        private int? _fontSize;

        public Selection(int start, int length)
        {
            _start = start;
            _length = length;
        }

        internal Selection(TextPart part)
        {
            _part = part;
        }

        /// <summary>-1 stands for the end of the text.</summary>
        public int Start
        {
            get => _part?.SelStart ?? _start;
            set
            {
                if (_part != null)
                    _part.SetSelection(value, _part.SelLength);
                else
                    _start = value;
            }
        }

        public int Length
        {
            get => _part?.SelLength ?? _length;
            set
            {
                if (_part != null)
                    _part.SetSelection(_part.SelStart, value);
                else
                    _length = value;
            }
        }

        /// <summary>Setting the text of a part's selection replaces the selected text and puts the
        /// input position after it.</summary>
        public string Text
        {
            get => _part != null ? _part.GetText(_part.SelStart, _part.SelLength) : _text;
            set
            {
                if (_part == null)
                {
                    _text = value;
                    return;
                }
                int start = _part.SelStart;
                _part.Replace(start, _part.SelLength, value);
                _part.SetSelection(start + TextPart.Normalize(value).Length, 0);
            }
        }

        public bool Bold
        {
            get => _bold ?? false;
            set
            {
                _bold = value;
                _part?.Host?.ApplyFormat(_part, _part.SelStart, _part.SelLength, value, null, null);
            }
        }

        public Color ForeColor
        {
            get => _foreColor ?? Color.Black;
            set
            {
                _foreColor = value;
                _part?.Host?.ApplyFormat(_part, _part.SelStart, _part.SelLength, null, value, null);
            }
        }

        /// <summary>In twips.</summary>
        public int FontSize
        {
            get
            {
                if (_part != null)
                    return _part.Host?.FontSizeAt(_part, _part.SelStart) ?? _fontSize ?? InputFormat.DefaultFontSize;
                return _fontSize ?? InputFormat.DefaultFontSize;
            }
            set
            {
                _fontSize = value;
                _part?.Host?.ApplyFormat(_part, _part.SelStart, _part.SelLength, null, null, value);
            }
        }

        /// <summary>The format of the section the selection is in.</summary>
        public SectionFormat SectionFormat => _part?.Document.SectionOf(_part).Format;

        internal void ApplyTo(TextPart part)
        {
            part.SetSelection(Start, Length);
            int start = part.SelStart;
            int length = part.SelLength;
            if (_text != null)
            {
                part.Replace(start, length, _text);
                length = TextPart.Normalize(_text).Length;
            }
            if (_bold.HasValue || _foreColor.HasValue || _fontSize.HasValue)
                part.Host?.ApplyFormat(part, start, length, _bold, _foreColor, _fontSize);
            if (_text != null)
                part.SetSelection(start + length, 0);
        }
    }

    /// <summary>The input position (caret) of the active text part.</summary>
    public class InputPosition
    {
        private readonly TextPart _part;

        public InputPosition(int textPosition)
        {
            TextPosition = textPosition;
        }

        /// <summary>The position next to a text field is taken outside the field.</summary>
        public InputPosition(int textPosition, TextFieldPosition textFieldPosition)
            : this(textPosition)
        {
        }

        /// <summary>A position given as a point of the document (in twips), resolved when assigned.</summary>
        public InputPosition(Point location)
        {
            Location = location;
            FromLocation = true;
        }

        internal InputPosition(TextPart part)
        {
            _part = part;
            TextPosition = part.Caret;
            var layout = PageLayout.Estimate(part.Document);
            if (part == part.Document.Main)
            {
                Page = layout.PageOf(TextPosition);
                Location = layout.LocationOf(TextPosition);
            }
            else
            {
                Page = 1;
                Location = PageLayout.LocationInPart(part, TextPosition);
            }
            Section = part.Document.Sections.List.IndexOf(part.Document.SectionOf(part)) + 1;
        }

        internal bool FromLocation { get; }

        public int TextPosition { get; }

        /// <summary>1-based page of the position.</summary>
        public int Page { get; } = 1;

        /// <summary>1-based section of the position.</summary>
        public int Section { get; } = 1;

        /// <summary>In twips, from the top left of the text.</summary>
        public Point Location { get; }

        /// <summary>Scrolls the control so that the position is visible.</summary>
        public void ScrollTo()
        {
            if (_part != null)
                _part.Host?.ScrollToCaret(_part);
        }
    }

    /// <summary>The character and paragraph format at the input position. Null values mean that
    /// the selection is mixed. The Changed events tell when a value changes.</summary>
    public class InputFormat
    {
        internal const int DefaultFontSize = 240;

        private string _fontFamily = "Arial";
        private int? _fontSize = DefaultFontSize;
        private bool? _bold = false, _italic = false, _underline = false, _strikeout = false, _subscript = false, _superscript = false;
        private bool? _leftAligned = true, _centered = false, _rightAligned = false, _justified = false;
        private Color? _textColor = Color.Black;
        private Color? _textBackColor = Color.White;

        /// <summary>Told of each value that code (not the view) sets, to apply it to the text.</summary>
        internal event Action<InputFormat, string> Applied;

        public event EventHandler FontFamilyChanged;
        public event EventHandler FontSizeChanged;
        public event EventHandler BoldChanged;
        public event EventHandler ItalicChanged;
        public event EventHandler UnderlineChanged;
        public event EventHandler StrikeoutChanged;
        public event EventHandler SubscriptChanged;
        public event EventHandler SuperscriptChanged;
        public event EventHandler LeftAlignedChanged;
        public event EventHandler CenteredChanged;
        public event EventHandler RightAlignedChanged;
        public event EventHandler JustifiedChanged;
        public event EventHandler TextColorChanged;
        public event EventHandler TextBackColorChanged;

        public string FontFamily { get => _fontFamily; set => Set(ref _fontFamily, value, FontFamilyChanged, nameof(FontFamily), true); }

        /// <summary>In twips.</summary>
        public int? FontSize { get => _fontSize; set => Set(ref _fontSize, value, FontSizeChanged, nameof(FontSize), true); }

        public bool? Bold { get => _bold; set => Set(ref _bold, value, BoldChanged, nameof(Bold), true); }
        public bool? Italic { get => _italic; set => Set(ref _italic, value, ItalicChanged, nameof(Italic), true); }
        public bool? Underline { get => _underline; set => Set(ref _underline, value, UnderlineChanged, nameof(Underline), true); }
        public bool? Strikeout { get => _strikeout; set => Set(ref _strikeout, value, StrikeoutChanged, nameof(Strikeout), true); }
        public bool? Subscript { get => _subscript; set => Set(ref _subscript, value, SubscriptChanged, nameof(Subscript), true); }
        public bool? Superscript { get => _superscript; set => Set(ref _superscript, value, SuperscriptChanged, nameof(Superscript), true); }
        public bool? LeftAligned { get => _leftAligned; set => Set(ref _leftAligned, value, LeftAlignedChanged, nameof(LeftAligned), true); }
        public bool? Centered { get => _centered; set => Set(ref _centered, value, CenteredChanged, nameof(Centered), true); }
        public bool? RightAligned { get => _rightAligned; set => Set(ref _rightAligned, value, RightAlignedChanged, nameof(RightAligned), true); }
        public bool? Justified { get => _justified; set => Set(ref _justified, value, JustifiedChanged, nameof(Justified), true); }
        public Color? TextColor { get => _textColor; set => Set(ref _textColor, value, TextColorChanged, nameof(TextColor), true); }
        public Color? TextBackColor { get => _textBackColor; set => Set(ref _textBackColor, value, TextBackColorChanged, nameof(TextBackColor), true); }

        /// <summary>Takes the format the view reports for its selection, without applying it back.</summary>
        internal void FromView(string fontFamily, int? fontSize, bool? bold, bool? italic, bool? underline, bool? strikeout,
            bool? subscript, bool? superscript, bool? left, bool? centered, bool? right, Color? textColor, Color? backColor)
        {
            Set(ref _fontFamily, fontFamily, FontFamilyChanged, nameof(FontFamily), false);
            Set(ref _fontSize, fontSize, FontSizeChanged, nameof(FontSize), false);
            Set(ref _bold, bold, BoldChanged, nameof(Bold), false);
            Set(ref _italic, italic, ItalicChanged, nameof(Italic), false);
            Set(ref _underline, underline, UnderlineChanged, nameof(Underline), false);
            Set(ref _strikeout, strikeout, StrikeoutChanged, nameof(Strikeout), false);
            Set(ref _subscript, subscript, SubscriptChanged, nameof(Subscript), false);
            Set(ref _superscript, superscript, SuperscriptChanged, nameof(Superscript), false);
            Set(ref _leftAligned, left, LeftAlignedChanged, nameof(LeftAligned), false);
            Set(ref _centered, centered, CenteredChanged, nameof(Centered), false);
            Set(ref _rightAligned, right, RightAlignedChanged, nameof(RightAligned), false);
            Set(ref _justified, false, JustifiedChanged, nameof(Justified), false);
            Set(ref _textColor, textColor, TextColorChanged, nameof(TextColor), false);
            Set(ref _textBackColor, backColor, TextBackColorChanged, nameof(TextBackColor), false);
        }

        private void Set<T>(ref T field, T value, EventHandler changed, string name, bool apply)
        {
            bool same = EqualityComparer<T>.Default.Equals(field, value);
            field = value;
            if (apply)
                Applied?.Invoke(this, name);
            if (!same)
                changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A line of text; bounds in twips.</summary>
    public class Line
    {
        internal Line(Rectangle textBounds)
        {
            TextBounds = textBounds;
        }

        public Rectangle TextBounds { get; }
    }

    /// <summary>The lines of a text part: text between line breaks, and each table cell on its own.</summary>
    public class LineCollection : IEnumerable
    {
        private readonly TextPart _part;

        internal LineCollection(TextPart part)
        {
            _part = part;
        }

        /// <summary>The line that holds the given 0-based text position.</summary>
        public Line GetItem(int textPosition)
        {
            return new Line(PageLayout.LineBounds(_part, textPosition));
        }

        public IEnumerator GetEnumerator()
        {
            string text = _part.Text;
            int start = 0;
            while (true)
            {
                yield return new Line(PageLayout.LineBounds(_part, start));
                int end = text.IndexOfAny(PageLayout.LineBreaks, start);
                if (end < 0)
                    yield break;
                start = end + 1;
            }
        }
    }

    /// <summary>A character of the text; bounds in twips.</summary>
    public class TextChar
    {
        internal TextChar(Rectangle bounds)
        {
            Bounds = bounds;
        }

        public Rectangle Bounds { get; }
    }

    public class TextCharCollection
    {
        private readonly TextPart _part;

        internal TextCharCollection(TextPart part)
        {
            _part = part;
        }

        public int Count => _part.Length;

        /// <summary>The character at a 0-based text position.</summary>
        public TextChar this[int textPosition]
        {
            get
            {
                if (textPosition < 0 || textPosition >= _part.Length)
                    throw new ArgumentOutOfRangeException(nameof(textPosition));
                var location = PageLayout.LocationInPart(_part, textPosition);
                return new TextChar(new Rectangle(location, new Size(PageLayout.CharWidth, PageLayout.LineHeight)));
            }
        }
    }
}
