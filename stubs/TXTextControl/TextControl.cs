// Stand-in for TXTextControl (TX Text Control, a word-processing control): the on-screen text
// control, a rich-text box that shows the active text part of its document (the main text, or a
// header or footer while it is being edited) and keeps the document in step with what the user
// types; and its ruler and status bars. Images, tables and fields live in the document and are
// shown as their text only.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace TXTextControl
{
    public class TextControl : RichTextBox, IFormattedText, IDocumentHost
    {
        private readonly TextDocument _document;
        private bool _syncing;
        private StatusBar _statusBar;
        private SubTextPart _currentSubTextPart;

        public TextControl()
        {
            _document = new TextDocument(this);
            _document.InputFormat.Applied += ApplyInputFormat;
            AcceptsTab = true;
            DetectUrls = false;
            HideSelection = false;
        }

        /// <summary>
        /// Only the events passed on through the IDocumentHost members near the end of this class,
        /// the sub-text part events and TextContextMenuOpening are raised in this stub.
        /// ImageCreated, ImageSized, ImageMoved and all four text frame events are never raised
        /// here, unlike TX Text Control, which raises them when images or text frames are created,
        /// resized, moved, selected or activated.
        /// </summary>
        public event ImageEventHandler ImageCreated;
        public event ImageEventHandler ImageDeleted;
        public event ImageEventHandler ImageSized;
        public event ImageEventHandler ImageMoved;
        public event ImageEventHandler ImageDoubleClicked;
        public event TableEventHandler TableCreated;
        public event TableEventHandler TableDeleted;
        public event TextFieldEventHandler TextFieldCreated;
        public event EventHandler PageFormatChanged;
        public event HeaderFooterEventHandler HeaderFooterActivated;
        public event HeaderFooterEventHandler HeaderFooterDeactivated;
        public event SubTextPartEventHandler SubTextPartClicked;
        public event SubTextPartEventHandler SubTextPartDoubleClicked;
        public event SubTextPartEventHandler SubTextPartEntered;
        public event SubTextPartEventHandler SubTextPartLeft;
        public event TextFrameEventHandler TextFrameSelected;
        public event TextFrameEventHandler TextFrameDeselected;
        public event TextFrameEventHandler TextFrameActivated;
        public event TextFrameEventHandler TextFrameDeactivated;
        public event TextContextMenuEventHandler TextContextMenuOpening;

        /// <summary>Raised when the document changes.</summary>
        public event EventHandler Changed;

        /// <summary>
        /// These rulers are only stored in this stub and are never linked to the text, unlike TX
        /// Text Control, where a connected ruler bar follows the indents and tabs of the current
        /// paragraph.
        /// </summary>
        public RulerBar RulerBar { get; set; }
        public RulerBar VerticalRulerBar { get; set; }

        public StatusBar StatusBar
        {
            get => _statusBar;
            set
            {
                _statusBar = value;
                ShowStatus();
            }
        }

        /// <summary>
        /// Every mode other than Edit reads back as ReadAndSelect in this stub, so a ReadOnly value
        /// that was set is not given back, unlike TX Text Control, which keeps the mode it was
        /// given.
        /// </summary>
        public EditMode EditMode
        {
            get => ReadOnly ? EditMode.ReadAndSelect : EditMode.Edit;
            set => ReadOnly = value != EditMode.Edit;
        }

        public bool AllowDrag { get; set; }

        public InputFormat InputFormat => _document.InputFormat;

        public InputPosition InputPosition
        {
            get => new InputPosition(_document.Active);
            set => DocumentMembers.SetInputPosition(_document, value, PositionAt);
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

        /// <summary>The lines of the main text.</summary>
        public new LineCollection Lines => _document.Main.Lines;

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

        /// <summary>Zoom in percent.</summary>
        public new int ZoomFactor
        {
            get => (int)Math.Round(base.ZoomFactor * 100);
            set => base.ZoomFactor = Math.Max(2, Math.Min(6400, value)) / 100f;
        }

        /// <summary>The scroll position in twips.</summary>
        public Point ScrollLocation
        {
            get
            {
                var origin = GetPositionFromCharIndex(0);
                int twips = TwipsPerPixel;
                return new Point(Math.Max(0, -origin.X) * twips, Math.Max(0, -origin.Y) * twips);
            }
            set
            {
                int twips = TwipsPerPixel;
                int offset = Math.Max(0, -GetPositionFromCharIndex(0).Y);
                int index = GetCharIndexFromPosition(new Point(1, value.Y / twips - offset));
                int start = SelectionStart;
                int length = SelectionLength;
                _syncing = true;
                try
                {
                    base.Select(index, 0);
                    ScrollToCaret();
                    base.Select(start, length);
                }
                finally
                {
                    _syncing = false;
                }
            }
        }

        /// <summary>
        /// This stub records no undo steps and BeginUndoAction does nothing with its action name,
        /// unlike TX Text Control, where edits made between BeginUndoAction and EndUndoAction are
        /// grouped into one undo step under that name.
        /// </summary>
        public void BeginUndoAction(string actionName)
        {
        }

        /// <summary>
        /// This does nothing in this stub, unlike TX Text Control, where it closes the undo group
        /// that BeginUndoAction opened.
        /// </summary>
        public void EndUndoAction()
        {
        }

        /// <summary>Selects in the active text part.</summary>
        public new void Select(int start, int length) => _document.Active.SetSelection(start, length);

        public new void SelectAll() => _document.Active.SetSelection(0, _document.Active.Length);

        /// <summary>
        /// The BinaryStreamType argument is ignored in this stub, and the same internal format is
        /// always written, unlike TX Text Control, which writes the format it is asked for.
        /// </summary>
        public void Save(out byte[] data, BinaryStreamType binaryStreamType) => data = DocumentStorage.Save(_document);

        public void Save(string path, StreamType streamType) => DocumentMembers.Save(_document, path, streamType);

        public void Load(string path, StreamType streamType)
        {
            DocumentMembers.Load(_document, path, streamType);
            ShowActivePart();
        }

        /// <summary>
        /// The BinaryStreamType argument is ignored in this stub, and the data is always read as
        /// the internal format written by the Save overload above, unlike TX Text Control, which
        /// reads the format it is given.
        /// </summary>
        public void Load(byte[] data, BinaryStreamType binaryStreamType)
        {
            DocumentStorage.Load(_document, data);
            ShowActivePart();
        }

        public void ResetContents()
        {
            _document.Reset();
            ShowActivePart();
        }

        public void Print(PrintDocument printDocument) => PageLayout.Print(_document, printDocument);

        /// <summary>Shows the page setup dialog for the section of the input position.</summary>
        public DialogResult SectionFormatDialog(int activeTab)
        {
            var format = _document.SectionOf(_document.Active).Format;
            var settings = new PageSettings
            {
                Landscape = false,
                PaperSize = new PaperSize("Custom", format.WidthTwips * 100 / 1440, format.HeightTwips * 100 / 1440),
                Margins = new Margins(format.MarginLeftTwips * 100 / 1440, format.MarginRightTwips * 100 / 1440,
                                      format.MarginTopTwips * 100 / 1440, format.MarginBottomTwips * 100 / 1440),
            };
            using (var dialog = new PageSetupDialog { PageSettings = settings, EnableMetric = true })
            {
                var result = dialog.ShowDialog(this);
                if (result != DialogResult.OK)
                    return result;
                var margins = dialog.PageSettings.Margins;
                var paper = dialog.PageSettings.PaperSize;
                bool landscape = dialog.PageSettings.Landscape;
                int width = (landscape ? paper.Height : paper.Width) * 1440 / 100;
                int height = (landscape ? paper.Width : paper.Height) * 1440 / 100;
                format.PageSize = new PageSize(_document.ToUnits(width), _document.ToUnits(height));
                format.PageMargins = new PageMargins(_document.ToUnits(margins.Left * 1440 / 100), _document.ToUnits(margins.Top * 1440 / 100),
                                                     _document.ToUnits(margins.Right * 1440 / 100), _document.ToUnits(margins.Bottom * 1440 / 100));
                return result;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_syncing || _document == null)
                return;
            _syncing = true;
            try
            {
                _document.Active.TakeViewText(base.Text, SelectionStart, SelectionLength);
            }
            finally
            {
                _syncing = false;
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_syncing || _document == null)
                return;
            var part = _document.Active;
            part.SelStart = part.Clamp(SelectionStart);
            part.SelLength = Math.Max(0, Math.Min(SelectionLength, part.Length - part.SelStart));
            ShowFormatOfSelection();
            ShowStatus();
            TrackSubTextPart();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var subTextPart = _document.Active.SubTextParts.GetItem();
            if (e.Button == MouseButtons.Left && subTextPart != null)
                SubTextPartClicked?.Invoke(this, new SubTextPartEventArgs(subTextPart));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            var image = _document.Active.Images.GetItem();
            if (image != null)
                ImageDoubleClicked?.Invoke(this, new ImageEventArgs(image));
            var subTextPart = _document.Active.SubTextParts.GetItem();
            if (subTextPart != null)
                SubTextPartDoubleClicked?.Invoke(this, new SubTextPartEventArgs(subTextPart));
        }

        /// <summary>Tells when the input position goes into or out of a sub-text part.</summary>
        private void TrackSubTextPart()
        {
            var now = _document.Active.SubTextParts.GetItem();
            if (now == _currentSubTextPart)
                return;
            var left = _currentSubTextPart;
            _currentSubTextPart = now;
            if (left != null)
                SubTextPartLeft?.Invoke(this, new SubTextPartEventArgs(left));
            if (now != null)
                SubTextPartEntered?.Invoke(this, new SubTextPartEventArgs(now));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right)
                return;
            var menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Cut", null, (s, a) => Cut()) { Tag = 1, Enabled = !ReadOnly && SelectionLength > 0 });
            menu.Items.Add(new ToolStripMenuItem("Copy", null, (s, a) => Copy()) { Tag = 2, Enabled = SelectionLength > 0 });
            menu.Items.Add(new ToolStripMenuItem("Paste", null, (s, a) => Paste()) { Tag = 3, Enabled = !ReadOnly });
            TextContextMenuOpening?.Invoke(this, new TextContextMenuEventArgs(menu));
            menu.Closed += (s, a) => BeginInvoke(new Action(menu.Dispose));
            menu.Show(this, e.Location);
        }

        private int TwipsPerPixel
        {
            get
            {
                using (var graphics = CreateGraphics())
                    return Math.Max(1, (int)(1440 / graphics.DpiX));
            }
        }

        private int PositionAt(Point location)
        {
            int twips = TwipsPerPixel;
            var scroll = ScrollLocation;
            return GetCharIndexFromPosition(new Point((location.X - scroll.X) / twips, (location.Y - scroll.Y) / twips));
        }

        /// <summary>Puts the text and selection of the active part into the box.</summary>
        private void ShowActivePart()
        {
            var part = _document.Active;
            _syncing = true;
            try
            {
                base.Text = part.Text;
                base.Select(part.SelStart, part.SelLength);
            }
            finally
            {
                _syncing = false;
            }
            ShowStatus();
        }

        private void ShowFormatOfSelection()
        {
            var font = SelectionFont;
            var alignment = SelectionAlignment;
            int offset = SelectionCharOffset;
            InputFormat.FromView(
                font?.FontFamily.Name,
                font != null ? (int?)(int)Math.Round(font.SizeInPoints * 20) : null,
                font?.Bold, font?.Italic, font?.Underline, font?.Strikeout,
                offset < 0, offset > 0,
                alignment == System.Windows.Forms.HorizontalAlignment.Left,
                alignment == System.Windows.Forms.HorizontalAlignment.Center,
                alignment == System.Windows.Forms.HorizontalAlignment.Right,
                SelectionColor, SelectionBackColor);
        }

        /// <summary>Applies a value the code set on the input format to the selected text.</summary>
        private void ApplyInputFormat(InputFormat format, string name)
        {
            var font = SelectionFont ?? Font;
            switch (name)
            {
                case nameof(InputFormat.FontFamily):
                    if (!string.IsNullOrEmpty(format.FontFamily))
                        SelectionFont = new Font(format.FontFamily, font.SizeInPoints, font.Style, GraphicsUnit.Point);
                    break;
                case nameof(InputFormat.FontSize):
                    if (format.FontSize.HasValue && format.FontSize.Value > 0)
                        SelectionFont = new Font(font.FontFamily, format.FontSize.Value / 20f, font.Style, GraphicsUnit.Point);
                    break;
                case nameof(InputFormat.Bold):
                    SelectionFont = Styled(font, FontStyle.Bold, format.Bold);
                    break;
                case nameof(InputFormat.Italic):
                    SelectionFont = Styled(font, FontStyle.Italic, format.Italic);
                    break;
                case nameof(InputFormat.Underline):
                    SelectionFont = Styled(font, FontStyle.Underline, format.Underline);
                    break;
                case nameof(InputFormat.Strikeout):
                    SelectionFont = Styled(font, FontStyle.Strikeout, format.Strikeout);
                    break;
                case nameof(InputFormat.Subscript):
                    SelectionCharOffset = format.Subscript == true ? -4 : 0;
                    break;
                case nameof(InputFormat.Superscript):
                    SelectionCharOffset = format.Superscript == true ? 4 : 0;
                    break;
                case nameof(InputFormat.LeftAligned):
                case nameof(InputFormat.Justified):
                    if (format.LeftAligned == true || format.Justified == true)
                        SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
                    break;
                case nameof(InputFormat.Centered):
                    if (format.Centered == true)
                        SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Center;
                    break;
                case nameof(InputFormat.RightAligned):
                    if (format.RightAligned == true)
                        SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Right;
                    break;
                case nameof(InputFormat.TextColor):
                    if (format.TextColor.HasValue)
                        SelectionColor = format.TextColor.Value;
                    break;
                case nameof(InputFormat.TextBackColor):
                    if (format.TextBackColor.HasValue)
                        SelectionBackColor = format.TextBackColor.Value;
                    break;
            }
        }

        private static Font Styled(Font font, FontStyle style, bool? on)
        {
            var styles = on == true ? font.Style | style : font.Style & ~style;
            return new Font(font, styles);
        }

        private void ShowStatus()
        {
            if (_statusBar == null)
                return;
            var position = InputPosition;
            _statusBar.Text = $"Page {position.Page} of {Pages}";
        }

        object IDocumentHost.Sender => this;

        void IDocumentHost.TextReplaced(TextPart part, int start, int removed, string inserted)
        {
            if (part == _document.Active && !_syncing)
            {
                _syncing = true;
                try
                {
                    base.Select(start, removed);
                    SelectedText = inserted;
                    base.Select(part.SelStart, part.SelLength);
                }
                finally
                {
                    _syncing = false;
                }
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        void IDocumentHost.SelectionMoved(TextPart part)
        {
            if (part != _document.Active || _syncing)
                return;
            _syncing = true;
            try
            {
                base.Select(part.SelStart, part.SelLength);
            }
            finally
            {
                _syncing = false;
            }
            ShowFormatOfSelection();
            ShowStatus();
            TrackSubTextPart();
        }

        void IDocumentHost.ApplyFormat(TextPart part, int start, int length, bool? bold, Color? color, int? fontSize)
        {
            if (part != _document.Active)
                return;
            int selectionStart = SelectionStart;
            int selectionLength = SelectionLength;
            _syncing = true;
            try
            {
                base.Select(start, length);
                var font = SelectionFont ?? Font;
                if (bold.HasValue)
                    font = Styled(font, FontStyle.Bold, bold);
                if (fontSize.HasValue && fontSize.Value > 0)
                    font = new Font(font.FontFamily, fontSize.Value / 20f, font.Style, GraphicsUnit.Point);
                if (bold.HasValue || fontSize.HasValue)
                    SelectionFont = font;
                if (color.HasValue)
                    SelectionColor = color.Value;
                base.Select(selectionStart, selectionLength);
            }
            finally
            {
                _syncing = false;
            }
        }

        int? IDocumentHost.FontSizeAt(TextPart part, int position)
        {
            if (part != _document.Active || position != SelectionStart || SelectionFont == null)
                return null;
            return (int)Math.Round(SelectionFont.SizeInPoints * 20);
        }

        void IDocumentHost.ActivePartChanged(TextPart previous, TextPart active) => ShowActivePart();

        void IDocumentHost.ScrollToCaret(TextPart part)
        {
            if (part == _document.Active)
                ScrollToCaret();
        }

        void IDocumentHost.ImageDeleted(Image image) => ImageDeleted?.Invoke(this, new ImageEventArgs(image));

        void IDocumentHost.TableCreated(Table table) => TableCreated?.Invoke(this, new TableEventArgs(table));

        void IDocumentHost.TableDeleted(Table table) => TableDeleted?.Invoke(this, new TableEventArgs(table));

        void IDocumentHost.TextFieldCreated(TextField field) => TextFieldCreated?.Invoke(this, new TextFieldEventArgs(field));

        void IDocumentHost.HeaderFooterActivated(HeaderFooter headerFooter) => HeaderFooterActivated?.Invoke(this, new HeaderFooterEventArgs(headerFooter));

        void IDocumentHost.HeaderFooterDeactivated(HeaderFooter headerFooter) => HeaderFooterDeactivated?.Invoke(this, new HeaderFooterEventArgs(headerFooter));

        void IDocumentHost.PageFormatChanged()
        {
            PageFormatChanged?.Invoke(this, EventArgs.Empty);
            ShowStatus();
        }
    }

    /// <summary>A ruler along the text control (top, or left when vertical) marking inches.</summary>
    public class RulerBar : Control
    {
        private RulerBarAlignment _alignment = RulerBarAlignment.Top;

        public RulerBar()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SystemColors.Control;
        }

        public RulerBarAlignment Alignment
        {
            get => _alignment;
            set
            {
                _alignment = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool vertical = _alignment == RulerBarAlignment.Left;
            float inch = e.Graphics.DpiX;
            int length = vertical ? Height : Width;
            int depth = vertical ? Width : Height;
            for (int eighth = 0; eighth * inch / 8 < length; eighth++)
            {
                float at = eighth * inch / 8;
                int tick = eighth % 8 == 0 ? depth / 2 : eighth % 4 == 0 ? depth / 3 : depth / 5;
                if (vertical)
                    e.Graphics.DrawLine(SystemPens.ControlDark, depth - tick, at, depth, at);
                else
                    e.Graphics.DrawLine(SystemPens.ControlDark, at, depth - tick, at, depth);
            }
        }
    }

    /// <summary>Shows the page of the input position of the text control it is given to.</summary>
    public class StatusBar : Control
    {
        public StatusBar()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }
}
