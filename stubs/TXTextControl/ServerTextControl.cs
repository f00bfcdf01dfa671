// Stand-in for TXTextControl (TX Text Control, a word-processing control): the text control
// without a window (ServerTextControl), over the same document model as the on-screen control,
// and the members the two share.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;

namespace TXTextControl
{
    /// <summary>Members of the document that both text controls offer.</summary>
    internal static class DocumentMembers
    {
        internal static SectionFormat FirstFormat(TextDocument document) => document.Sections.List[0].Format;

        /// <summary>Page settings given to the control apply to every section.</summary>
        internal static void ForAllSections(TextDocument document, Action<SectionFormat> change)
        {
            foreach (var section in document.Sections.List)
                change(section.Format);
        }

        internal static void SetInputPosition(TextDocument document, InputPosition value, Func<Point, int> positionAt)
        {
            if (value == null)
                return;
            int position = value.FromLocation ? positionAt(value.Location) : value.TextPosition;
            document.Active.SetSelection(Math.Max(0, position), 0);
        }

        /// <summary>The text position at a point of the active part (in twips), by lines and the
        /// average character width.</summary>
        internal static int PositionAt(TextPart part, Point location)
        {
            string text = part.Text;
            int line = Math.Max(0, location.Y / PageLayout.LineHeight);
            int start = 0;
            for (int i = 0; i < line; i++)
            {
                int next = text.IndexOfAny(PageLayout.LineBreaks, start);
                if (next < 0)
                    break;
                start = next + 1;
            }
            int end = text.IndexOfAny(PageLayout.LineBreaks, start);
            if (end < 0)
                end = text.Length;
            return Math.Min(end, start + Math.Max(0, location.X / PageLayout.CharWidth));
        }

        internal static void Save(TextDocument document, string path, StreamType streamType)
        {
            if (OfficeDocuments.IsOfficeFormat(streamType))
            {
                OfficeDocuments.Save(document, path, streamType);
                return;
            }
            if (!DocumentStorage.IsOwnFormat(streamType))
                throw DocumentStorage.Unsupported(streamType);
            File.WriteAllBytes(path, DocumentStorage.Save(document));
        }

        internal static void Load(TextDocument document, string path, StreamType streamType)
        {
            if (OfficeDocuments.IsOfficeFormat(streamType))
            {
                OfficeDocuments.Load(document, path, streamType);
                return;
            }
            if (!DocumentStorage.IsOwnFormat(streamType))
                throw DocumentStorage.Unsupported(streamType);
            DocumentStorage.Load(document, File.ReadAllBytes(path));
        }
    }

    /// <summary>A text control without a window, for building, converting and printing documents.</summary>
    public class ServerTextControl : Component, IFormattedText, IDocumentHost
    {
        private readonly TextDocument _document;

        public ServerTextControl()
        {
            _document = new TextDocument(this);
        }

        public event ImageEventHandler ImageDeleted;
        public event TableEventHandler TableCreated;
        public event TableEventHandler TableDeleted;
        public event TextFieldEventHandler TextFieldCreated;

        public bool IsCreated { get; private set; }

        /// <summary>
        /// Only sets the flag, with no other setup, unlike TX Text Control, whose Create
        /// initializes the control.
        /// </summary>
        public void Create() => IsCreated = true;

        public InputPosition InputPosition
        {
            get => new InputPosition(_document.Active);
            set => DocumentMembers.SetInputPosition(_document, value, location => DocumentMembers.PositionAt(_document.Active, location));
        }

        public PageSize PageSize
        {
            get => DocumentMembers.FirstFormat(_document).PageSize;
            set => DocumentMembers.ForAllSections(_document, f => f.PageSize = value);
        }

        public PageMargins PageMargins
        {
            get => DocumentMembers.FirstFormat(_document).PageMargins;
            set => DocumentMembers.ForAllSections(_document, f => f.PageMargins = value);
        }

        public bool Landscape
        {
            get => DocumentMembers.FirstFormat(_document).Landscape;
            set => DocumentMembers.ForAllSections(_document, f => f.Landscape = value);
        }

        public MeasuringUnit PageUnit
        {
            get => _document.PageUnit;
            set => _document.PageUnit = value;
        }

        public int Pages => _document.Pages;
        public SectionCollection Sections => _document.Sections;
        public TextPartCollection TextParts => _document.TextParts;
        public TextFrameCollection TextFrames => _document.TextFrames;
        public LineCollection Lines => _document.Main.Lines;

        public Selection Selection
        {
            get => _document.Main.Selection;
            set => _document.Main.Selection = value;
        }

        public TextFieldCollection TextFields => _document.Main.TextFields;
        public ApplicationFieldCollection ApplicationFields => _document.Main.ApplicationFields;
        public TableCollection Tables => _document.Main.Tables;
        public ImageCollection Images => _document.Main.Images;
        public SubTextPartCollection SubTextParts => _document.Main.SubTextParts;
        public TextCharCollection TextChars => _document.Main.TextChars;

        public void Select(int start, int length) => _document.Active.SetSelection(start, length);

        public void SelectAll() => _document.Active.SetSelection(0, _document.Active.Length);

        /// <summary>
        /// The binary stream type is ignored: this stub always writes its own storage format,
        /// unlike TX Text Control, which writes the data in the format the BinaryStreamType names
        /// (such as its internal format, Word or PDF).
        /// </summary>
        public void Save(out byte[] data, BinaryStreamType binaryStreamType) => data = DocumentStorage.Save(_document);

        public void Save(string path, StreamType streamType) => DocumentMembers.Save(_document, path, streamType);

        public void Load(string path, StreamType streamType) => DocumentMembers.Load(_document, path, streamType);

        /// <summary>
        /// The binary stream type is ignored, and the bytes are always read as this stub's own
        /// storage format, unlike TX Text Control, which reads them in the format the
        /// BinaryStreamType names.
        /// </summary>
        public void Load(byte[] data, BinaryStreamType binaryStreamType) => DocumentStorage.Load(_document, data);

        public void ResetContents() => _document.Reset();

        public void Print(PrintDocument printDocument) => PageLayout.Print(_document, printDocument);

        object IDocumentHost.Sender => this;

        void IDocumentHost.TextReplaced(TextPart part, int start, int removed, string inserted)
        {
        }

        void IDocumentHost.SelectionMoved(TextPart part)
        {
        }

        void IDocumentHost.ApplyFormat(TextPart part, int start, int length, bool? bold, Color? color, int? fontSize)
        {
        }

        int? IDocumentHost.FontSizeAt(TextPart part, int position) => null;

        void IDocumentHost.ActivePartChanged(TextPart previous, TextPart active)
        {
        }

        void IDocumentHost.ScrollToCaret(TextPart part)
        {
        }

        void IDocumentHost.ImageDeleted(Image image) => ImageDeleted?.Invoke(this, new ImageEventArgs(image));

        void IDocumentHost.TableCreated(Table table) => TableCreated?.Invoke(this, new TableEventArgs(table));

        void IDocumentHost.TableDeleted(Table table) => TableDeleted?.Invoke(this, new TableEventArgs(table));

        void IDocumentHost.TextFieldCreated(TextField field) => TextFieldCreated?.Invoke(this, new TextFieldEventArgs(field));

        void IDocumentHost.HeaderFooterActivated(HeaderFooter headerFooter)
        {
        }

        void IDocumentHost.HeaderFooterDeactivated(HeaderFooter headerFooter)
        {
        }

        void IDocumentHost.PageFormatChanged()
        {
        }
    }
}
