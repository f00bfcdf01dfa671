// Stand-in for TXTextControl (TX Text Control, a word-processing control): sections and their
// page format, headers and footers, text frames and the collection of text parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TXTextControl
{
    /// <summary>A page size in the control's PageUnit.</summary>
    public class PageSize
    {
        public PageSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    /// <summary>Page margins in the control's PageUnit.</summary>
    public class PageMargins
    {
        public PageMargins(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    /// <summary>The page format of a section; kept in twips, given in the control's PageUnit.</summary>
    public class SectionFormat
    {
        private readonly TextDocument _document;
        private int _columns = 1;
        private bool _landscape;

        internal SectionFormat(TextDocument document)
        {
            _document = document;
        }

        internal int WidthTwips { get; set; } = 12240;
        internal int HeightTwips { get; set; } = 15840;
        internal int MarginLeftTwips { get; set; } = 1440;
        internal int MarginTopTwips { get; set; } = 1440;
        internal int MarginRightTwips { get; set; } = 1440;
        internal int MarginBottomTwips { get; set; } = 1440;

        public PageSize PageSize
        {
            get => new PageSize(_document.ToUnits(WidthTwips), _document.ToUnits(HeightTwips));
            set
            {
                WidthTwips = _document.ToTwips(value.Width);
                HeightTwips = _document.ToTwips(value.Height);
                _landscape = WidthTwips > HeightTwips;
                Changed();
            }
        }

        public PageMargins PageMargins
        {
            get => new PageMargins(_document.ToUnits(MarginLeftTwips), _document.ToUnits(MarginTopTwips),
                                   _document.ToUnits(MarginRightTwips), _document.ToUnits(MarginBottomTwips));
            set
            {
                MarginLeftTwips = _document.ToTwips(value.Left);
                MarginTopTwips = _document.ToTwips(value.Top);
                MarginRightTwips = _document.ToTwips(value.Right);
                MarginBottomTwips = _document.ToTwips(value.Bottom);
                Changed();
            }
        }

        /// <summary>Turning the page swaps its width and height.</summary>
        public bool Landscape
        {
            get => _landscape;
            set
            {
                if (_landscape == value)
                    return;
                _landscape = value;
                if (value != WidthTwips > HeightTwips)
                {
                    int width = WidthTwips;
                    WidthTwips = HeightTwips;
                    HeightTwips = width;
                }
                Changed();
            }
        }

        public int Columns
        {
            get => _columns;
            set
            {
                _columns = Math.Max(1, value);
                Changed();
            }
        }

        public bool EqualColumnWidth { get; set; } = true;

        /// <summary>The width of each column in twips, the text width shared out evenly.</summary>
        public int[] ColumnWidths
        {
            get
            {
                // EqualColumnWidth is not read here, and the whole text width is split with no
                // space between columns, while TX Text Control keeps columns apart by their
                // ColumnDistances.
                int width = (WidthTwips - MarginLeftTwips - MarginRightTwips) / _columns;
                return Enumerable.Repeat(width, _columns).ToArray();
            }
        }

        internal void CopyFrom(SectionFormat other)
        {
            WidthTwips = other.WidthTwips;
            HeightTwips = other.HeightTwips;
            MarginLeftTwips = other.MarginLeftTwips;
            MarginTopTwips = other.MarginTopTwips;
            MarginRightTwips = other.MarginRightTwips;
            MarginBottomTwips = other.MarginBottomTwips;
            _landscape = other._landscape;
            _columns = other._columns;
            EqualColumnWidth = other.EqualColumnWidth;
        }

        internal void SetLandscapeFlag(bool landscape) => _landscape = landscape;

        private void Changed() => _document.Host?.PageFormatChanged();
    }

    public class Section
    {
        internal Section(TextDocument document, Anchor mark)
        {
            Document = document;
            Mark = mark;
            Format = new SectionFormat(document);
            HeadersAndFooters = new HeaderFooterCollection(this);
        }

        internal TextDocument Document { get; }

        /// <summary>Where the section starts in the main text; null for the first section.</summary>
        internal Anchor Mark { get; }

        internal int Position => Mark?.Start0 ?? 0;

        public SectionFormat Format { get; }
        public HeaderFooterCollection HeadersAndFooters { get; }

        /// <summary>The page the section starts on (1-based).</summary>
        public int Start => PageLayout.Estimate(Document).PageOf(Position);
    }

    public class SectionCollection : IEnumerable
    {
        private readonly TextDocument _document;
        internal readonly List<Section> List = new List<Section>();

        internal SectionCollection(TextDocument document)
        {
            _document = document;
            List.Add(new Section(document, null));
        }

        public int Count => List.Count;

        /// <summary>The section of the input position.</summary>
        public Section GetItem() => _document.SectionOf(_document.Active);

        /// <summary>Starts a new section at the input position of the main text, with the format of
        /// the current one.</summary>
        public bool Add(SectionBreakKind kind)
        {
            if (_document.Active != _document.Main)
                throw new InvalidOperationException("A section break can be put only in the main text.");
            var main = _document.Main;
            var current = _document.SectionOf(main);
            int position = main.Caret;
            main.Replace(position, main.SelLength, kind == SectionBreakKind.BeginAtNewPage ? "\f" : "\n");
            // The section starts at its break character; deleting that character ends the section.
            var section = NewSection(position);
            section.Format.CopyFrom(current.Format);
            List.Insert(List.IndexOf(current) + 1, section);
            main.SetSelection(position + 1, 0);
            return true;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();

        internal Section AddForLoad(int position)
        {
            if (List.Count == 0)
            {
                List.Add(new Section(_document, null));
                return List[0];
            }
            var section = NewSection(position);
            List.Add(section);
            return section;
        }

        private Section NewSection(int position)
        {
            Section section = null;
            var mark = new Anchor(true, () =>
            {
                _document.Main.Remove(section.Mark);
                List.Remove(section);
            }) { Start0 = position, End0 = position };
            section = new Section(_document, mark);
            _document.Main.Add(mark);
            return section;
        }

        internal void Reset()
        {
            List.Clear();
            List.Add(new Section(_document, null));
        }

        internal void ClearForLoad() => List.Clear();
    }

    public class HeaderFooter : TextPart
    {
        internal HeaderFooter(Section section, HeaderFooterType type)
            : base(section.Document)
        {
            Section = section;
            Type = type;
            PageNumberFields = new PageNumberFieldCollection(this);
        }

        internal Section Section { get; }

        public HeaderFooterType Type { get; }

        public PageNumberFieldCollection PageNumberFields { get; }

        /// <summary>The distance from the page edge, in twips.</summary>
        public int Distance { get; set; } = 720;

        /// <summary>Makes the header or footer the active text part, where input goes.</summary>
        public void Activate() => Document.Activate(this);

        public void Deactivate()
        {
            if (Document.Active == this)
                Document.Activate(Document.Main);
        }

        internal override void ClearOwnObjects() => PageNumberFields.Items.Clear();
    }

    public class HeaderFooterCollection : IEnumerable
    {
        private readonly Section _section;
        internal readonly List<HeaderFooter> List = new List<HeaderFooter>();

        internal HeaderFooterCollection(Section section)
        {
            _section = section;
        }

        public HeaderFooter GetItem(HeaderFooterType type) => List.FirstOrDefault(h => h.Type == type);

        public bool Add(HeaderFooterType type)
        {
            if (GetItem(type) != null)
                return false;
            List.Add(new HeaderFooter(_section, type));
            return true;
        }

        public void Remove(HeaderFooterType type)
        {
            var headerFooter = GetItem(type);
            if (headerFooter == null)
                return;
            headerFooter.Deactivate();
            List.Remove(headerFooter);
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    /// <summary>A box of text placed in the document; size in twips.</summary>
    public class TextFrame : TextPart
    {
        public TextFrame(Size size)
            : base(null)
        {
            Size = size;
        }

        public Size Size { get; set; }

        internal HorizontalAlignment Alignment { get; set; }
        internal int Position { get; set; }
    }

    public class TextFrameCollection : IEnumerable
    {
        private readonly TextDocument _document;
        internal readonly List<TextFrame> List = new List<TextFrame>();

        internal TextFrameCollection(TextDocument document)
        {
            _document = document;
        }

        /// <summary>Adds the frame at a text position of the main text; -1 is the input position.</summary>
        public bool Add(TextFrame textFrame, HorizontalAlignment alignment, int textPosition, TextFrameInsertionMode insertionMode)
        {
            if (textFrame == null || textFrame.Document != null)
                return false;
            textFrame.Document = _document;
            textFrame.Alignment = alignment;
            textFrame.Position = textPosition < 0 ? _document.Main.Caret : _document.Main.Clamp(textPosition);
            List.Add(textFrame);
            return true;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    /// <summary>The text parts of a document: the main text, the headers and footers, and the text frames.</summary>
    public class TextPartCollection : IEnumerable
    {
        private readonly TextDocument _document;

        internal TextPartCollection(TextDocument document)
        {
            _document = document;
        }

        /// <summary>The active text part, where input goes.</summary>
        public IFormattedText GetItem() => _document.Active;

        public IFormattedText GetMainText() => _document.Main;

        public void Activate(IFormattedText textPart)
        {
            if (!(textPart is TextPart part) || part.Document != _document)
                throw new ArgumentException("The text part is not part of this document.", nameof(textPart));
            _document.Activate(part);
        }

        public IEnumerator GetEnumerator() => _document.AllParts().ToList().GetEnumerator();
    }
}
