// Stand-in for TXTextControl (TX Text Control, a word-processing control): the document model.
// A text part (the main text, a header or footer, a text frame) holds plain text and the objects
// placed in it (fields, tables, images, sub-text parts), each anchored to a range of the text
// that follows every edit. Character formatting is not kept in the model (the on-screen control
// shows it in its rich-text box).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace TXTextControl
{
    /// <summary>The formatted text of a text part: the main text, a header or footer, or a text frame.</summary>
    public interface IFormattedText
    {
        Selection Selection { get; set; }
        TextFieldCollection TextFields { get; }
        ApplicationFieldCollection ApplicationFields { get; }
        TableCollection Tables { get; }
        ImageCollection Images { get; }
        SubTextPartCollection SubTextParts { get; }
        TextCharCollection TextChars { get; }
    }

    /// <summary>What a document tells the control that shows or holds it.</summary>
    internal interface IDocumentHost
    {
        object Sender { get; }
        void TextReplaced(TextPart part, int start, int removed, string inserted);
        void SelectionMoved(TextPart part);
        void ApplyFormat(TextPart part, int start, int length, bool? bold, Color? color, int? fontSize);
        int? FontSizeAt(TextPart part, int position);
        void ActivePartChanged(TextPart previous, TextPart active);
        void ScrollToCaret(TextPart part);
        void ImageDeleted(Image image);
        void TableCreated(Table table);
        void TableDeleted(Table table);
        void TextFieldCreated(TextField field);
        void HeaderFooterActivated(HeaderFooter headerFooter);
        void HeaderFooterDeactivated(HeaderFooter headerFooter);
        void PageFormatChanged();
    }

    /// <summary>Where an object sits in the text. Start0 and End0 (exclusive) are 0-based
    /// character positions; a point (an image) uses Start0 only.</summary>
    internal sealed class Anchor
    {
        internal Anchor(bool isPoint, Action collapsed, bool takesInsertAtStart = false)
        {
            IsPoint = isPoint;
            Collapsed = collapsed;
            TakesInsertAtStart = takesInsertAtStart;
        }

        internal TextPart Part;
        internal int Start0;
        internal int End0;
        internal bool IsPoint { get; }

        /// <summary>Text put in just at the start goes into the object (table cells) rather
        /// than before it (fields).</summary>
        internal bool TakesInsertAtStart { get; }

        /// <summary>Called when an edit deleted all the text of the object.</summary>
        internal Action Collapsed { get; }
    }

    public abstract class TextPart : IFormattedText
    {
        private readonly StringBuilder _text = new StringBuilder();
        internal readonly List<Anchor> Objects = new List<Anchor>();
        internal int SelStart;
        internal int SelLength;
        private readonly Selection _selection;

        internal TextPart(TextDocument document)
        {
            Document = document;
            _selection = new Selection(this);
            TextFields = new TextFieldCollection(this);
            ApplicationFields = new ApplicationFieldCollection(this);
            Tables = new TableCollection(this);
            Images = new ImageCollection(this);
            SubTextParts = new SubTextPartCollection(this);
            TextChars = new TextCharCollection(this);
            Lines = new LineCollection(this);
        }

        /// <summary>Null for a text frame not yet added to a document.</summary>
        internal TextDocument Document { get; set; }

        internal IDocumentHost Host => Document?.Host;

        public Selection Selection
        {
            get => _selection;
            set
            {
                if (value != null)
                    value.ApplyTo(this);
            }
        }

        public TextFieldCollection TextFields { get; }
        public ApplicationFieldCollection ApplicationFields { get; }
        public TableCollection Tables { get; }
        public ImageCollection Images { get; }
        public SubTextPartCollection SubTextParts { get; }
        public TextCharCollection TextChars { get; }
        public LineCollection Lines { get; }

        internal string Text => _text.ToString();
        internal int Length => _text.Length;

        internal string GetText(int start, int length)
        {
            start = Clamp(start);
            length = Math.Max(0, Math.Min(length, _text.Length - start));
            return _text.ToString(start, length);
        }

        internal int Clamp(int position) => Math.Max(0, Math.Min(position, _text.Length));

        /// <summary>Line ends are kept as "\n" only, as the rich-text box keeps them.</summary>
        internal static string Normalize(string text) => (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');

        /// <summary>Replaces text and moves the objects after it. The owner (an object whose own
        /// text is being set) keeps its start and takes the whole new text. With standalone, text
        /// put in at an object's start goes before it for every object.</summary>
        internal void Replace(int start, int length, string text, Anchor owner = null, bool fromView = false, bool standalone = false)
        {
            text = Normalize(text);
            start = Clamp(start);
            length = Math.Max(0, Math.Min(length, _text.Length - start));
            if (length == 0 && text.Length == 0)
                return;
            _text.Remove(start, length).Insert(start, text);
            int end = start + length;
            int delta = text.Length - length;

            var collapsed = new List<Anchor>();
            foreach (var o in Objects.ToArray())
            {
                if (o == owner)
                {
                    o.End0 += delta;
                    continue;
                }
                if (o.IsPoint)
                {
                    if (o.Start0 < start)
                        continue;
                    if (o.Start0 >= end)
                        o.Start0 += delta;
                    else
                        collapsed.Add(o);
                    o.End0 = o.Start0;
                    continue;
                }
                int oldLength = o.End0 - o.Start0;
                bool takes = length == 0 && o.Start0 == start && o.TakesInsertAtStart && !standalone;
                int a = o.Start0 < start || takes ? o.Start0 : (o.Start0 >= end ? o.Start0 + delta : start + text.Length);
                int b = o.End0 <= start ? o.End0 : (o.End0 > end ? o.End0 + delta : start);
                o.Start0 = a;
                o.End0 = Math.Max(a, b);
                if (oldLength > 0 && o.End0 == o.Start0)
                    collapsed.Add(o);
            }

            int selEnd = MapPoint(SelStart + SelLength, start, end, delta);
            SelStart = MapPoint(SelStart, start, end, delta);
            SelLength = Math.Max(0, selEnd - SelStart);

            foreach (var o in collapsed)
            {
                if (Objects.Contains(o))
                    o.Collapsed();
            }
            Host?.TextReplaced(this, start, length, text);
            if (!fromView)
                Host?.SelectionMoved(this);
        }

        private static int MapPoint(int x, int start, int end, int delta)
        {
            if (x <= start)
                return x;
            return x >= end ? x + delta : start;
        }

        internal void SetSelection(int start, int length)
        {
            SelStart = start < 0 ? _text.Length : Clamp(start);
            SelLength = Math.Max(0, Math.Min(length, _text.Length - SelStart));
            Host?.SelectionMoved(this);
        }

        /// <summary>Takes the text and selection the user left in the rich-text box.</summary>
        internal void TakeViewText(string viewText, int selStart, int selLength)
        {
            viewText = Normalize(viewText);
            string now = _text.ToString();
            if (now != viewText)
            {
                int prefix = 0;
                int max = Math.Min(now.Length, viewText.Length);
                while (prefix < max && now[prefix] == viewText[prefix])
                    prefix++;
                int suffix = 0;
                while (suffix < max - prefix && now[now.Length - 1 - suffix] == viewText[viewText.Length - 1 - suffix])
                    suffix++;
                Replace(prefix, now.Length - prefix - suffix, viewText.Substring(prefix, viewText.Length - prefix - suffix), null, true);
            }
            SelStart = Clamp(selStart);
            SelLength = Math.Max(0, Math.Min(selLength, _text.Length - SelStart));
        }

        internal void Add(Anchor o)
        {
            o.Part = this;
            Objects.Add(o);
        }

        internal void Remove(Anchor o)
        {
            Objects.Remove(o);
        }

        /// <summary>The caret: where the selection starts.</summary>
        internal int Caret => SelStart;

        /// <summary>Empties the part: text, objects and selection.</summary>
        internal void Clear()
        {
            Objects.Clear();
            TextFields.Items.Clear();
            ApplicationFields.Items.Clear();
            Tables.Items.Clear();
            Images.Items.Clear();
            SubTextParts.Items.Clear();
            ClearOwnObjects();
            _text.Clear();
            SelStart = SelLength = 0;
        }

        internal virtual void ClearOwnObjects()
        {
        }

        /// <summary>Puts text in without moving any object (used when loading).</summary>
        internal void SetRawText(string text)
        {
            _text.Clear().Append(Normalize(text));
        }
    }

    /// <summary>The main text of a document.</summary>
    internal sealed class MainText : TextPart
    {
        internal MainText(TextDocument document)
            : base(document)
        {
        }
    }

    /// <summary>All parts of one document, its sections and the active part.</summary>
    internal sealed class TextDocument
    {
        private MeasuringUnit _pageUnit = MeasuringUnit.HundredthsOfAnInch;

        internal TextDocument(IDocumentHost host)
        {
            Host = host;
            Main = new MainText(this);
            Active = Main;
            Sections = new SectionCollection(this);
            TextFrames = new TextFrameCollection(this);
            TextParts = new TextPartCollection(this);
            InputFormat = new InputFormat();
        }

        internal IDocumentHost Host { get; }
        internal MainText Main { get; }
        internal TextPart Active { get; private set; }
        internal SectionCollection Sections { get; }
        internal TextFrameCollection TextFrames { get; }
        internal TextPartCollection TextParts { get; }
        internal InputFormat InputFormat { get; }

        internal MeasuringUnit PageUnit
        {
            get => _pageUnit;
            set => _pageUnit = value;
        }

        internal void Activate(TextPart part)
        {
            part = part ?? Main;
            if (part == Active)
                return;
            var previous = Active;
            Active = part;
            if (previous is HeaderFooter oldHeaderFooter)
                Host?.HeaderFooterDeactivated(oldHeaderFooter);
            Host?.ActivePartChanged(previous, part);
            if (part is HeaderFooter headerFooter)
                Host?.HeaderFooterActivated(headerFooter);
        }

        /// <summary>The section the caret of the given part is in.</summary>
        internal Section SectionOf(TextPart part)
        {
            if (part is HeaderFooter headerFooter)
                return headerFooter.Section;
            int caret = part == Main ? Main.Caret : 0;
            return Sections.List.LastOrDefault(s => s.Position <= caret) ?? Sections.List[0];
        }

        internal void Reset()
        {
            Activate(Main);
            Main.Clear();
            Sections.Reset();
            TextFrames.List.Clear();
        }

        internal IEnumerable<TextPart> AllParts()
        {
            yield return Main;
            foreach (var section in Sections.List)
            {
                foreach (var headerFooter in section.HeadersAndFooters.List)
                    yield return headerFooter;
            }
            foreach (var frame in TextFrames.List)
                yield return frame;
        }

        internal int Pages => PageLayout.Estimate(this).Pages;

        internal double ToUnits(int twips) => twips / TwipsPerUnit;

        internal int ToTwips(double units) => (int)Math.Round(units * TwipsPerUnit);

        private double TwipsPerUnit
        {
            get
            {
                switch (_pageUnit)
                {
                    case MeasuringUnit.Centimeters:
                        return 1440 / 2.54;
                    case MeasuringUnit.Millimeters:
                        return 144 / 2.54;
                    case MeasuringUnit.Points:
                        return 20;
                    case MeasuringUnit.Twips:
                        return 1;
                    default:
                        return 14.4;
                }
            }
        }
    }
}
