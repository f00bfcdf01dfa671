/*
 * Exposes the windowed text control through the common text interface and the display-only
 * interface, so the same calling code can work with either this control or the server-side
 * adapter. Almost every member is an explicit interface implementation that forwards to the
 * matching member of the base control, which leaves the control's own public members unchanged.
 * IsCreated and BufferType are fixed values, Create does nothing, and Focus forwards to the base.
 * Events pass through by adding and removing handlers on the base events, so a handler attached
 * through an interface is the same delegate the control invokes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;


namespace CalroVex.Common.ReportViews.Classes.Adapters
{
    class TextControlAdapter : TextControl, ICommonText, ICommonTextDisplay
    {
        /// <summary>
        /// Reports true unconditionally, matching the empty Create below; the server adapter
        /// instead reads its base IsCreated.
        /// </summary>
        public bool IsCreated { get{ return true; } } // Always true
        /// <summary>
        /// Front marks this as the displayed buffer; the server adapter reports Back.
        /// </summary>
        public BufferType BufferType { get { return BufferType.Front; }}

        /// <summary>
        /// Public and hiding the inherited Focus; the bool that base.Focus returns is discarded to
        /// fit the void interface signature.
        /// </summary>
        public void Focus()
        {
            base.Focus();
        }

        public void Create()
        {
            // Function was put on the interface in case Create was useful to a non-existent control.
            // For TextControl, do nothing.
        }


    /// <summary>
    /// Unlike the server adapter, which keeps ScrollLocation as a local value, this reads and
    /// writes the control's real scroll position.
    /// </summary>
    Point ICommonText.ScrollLocation { get => base.ScrollLocation; set => base.ScrollLocation = value; }

        InputPosition ICommonText.InputPosition { get => base.InputPosition; set => base.InputPosition = value; }

        /// <summary>
        /// Returns the control's live input format, where the server adapter returns null.
        /// </summary>
        InputFormat ICommonText.InputFormat => base.InputFormat;

        PageMargins ICommonText.PageMargins { get => base.PageMargins; set => base.PageMargins = value; }

        PageSize ICommonText.PageSize { get => base.PageSize; set => base.PageSize = value; }

        int ICommonText.Pages => base.Pages;

        MeasuringUnit ICommonText.PageUnit { get => base.PageUnit; set => base.PageUnit = value; }

        SectionCollection ICommonText.Sections => base.Sections;

        TextPartCollection ICommonText.TextParts => base.TextParts;

        /// <summary>
        /// Coordinate conversion uses the control's real window position, unlike the server adapter
        /// which returns Point.Empty.
        /// </summary>
        Point ICommonText.PointToClient(Point p) => base.PointToClient(p);

        Point ICommonText.PointToScreen(Point p) => base.PointToScreen(p);

        /// <summary>
        /// Undo grouping, redo and clipboard calls reach the base control here; on the server
        /// adapter the same calls are empty.
        /// </summary>
        void ICommonText.BeginUndoAction(string actionName) => base.BeginUndoAction(actionName);

        void ICommonText.EndUndoAction() => base.EndUndoAction();

        void ICommonText.ClearUndo() => base.ClearUndo();

        void ICommonText.Redo() => base.Redo();

        void ICommonText.Select(int start, int length) => base.Select(start, length);

        void ICommonText.SelectAll() => base.SelectAll();

        void ICommonText.Copy() => base.Copy();

        void ICommonText.Cut() => base.Cut();

        void ICommonText.Paste() => base.Paste();

        /// <summary>
        /// Save and Load pass the out array, path, string and stream type through unchanged, so
        /// format handling and any errors come from the base control.
        /// </summary>
        void ICommonText.Save(out byte[] binaryData, BinaryStreamType binaryStreamType) => base.Save(out binaryData, binaryStreamType);

        void ICommonText.Save(string path, StreamType streamType) => base.Save(path, streamType);

        void ICommonText.Load(string stringData, StreamType streamType) => base.Load(stringData, streamType);

        void ICommonText.Load(byte[] binaryData, BinaryStreamType binaryStreamType) => base.Load(binaryData, binaryStreamType);

        void ICommonText.ResetContents() => base.ResetContents();

        /// <summary>
        /// ImageSized is forwarded here, whereas the server adapter declares its own event that is
        /// never raised.
        /// </summary>
        event ImageEventHandler ICommonText.ImageSized
        {
            add { base.ImageSized += value; }
            remove { base.ImageSized -= value; }
        }

        event ImageEventHandler ICommonText.ImageDeleted
        {
            add { base.ImageDeleted += value; }
            remove { base.ImageDeleted -= value; }
        }

        event TableEventHandler ICommonText.TableCreated
        {
            add { base.TableCreated += value; }
            remove { base.TableCreated -= value; }
        }

        event TableEventHandler ICommonText.TableDeleted
        {
            add { base.TableDeleted += value; }
            remove { base.TableDeleted -= value; }
        }

        event TextFieldEventHandler ICommonText.TextFieldCreated
        {
            add { base.TextFieldCreated += value; }
            remove { base.TextFieldCreated -= value; }
        }

        event EventHandler ICommonText.PageFormatChanged
        {
            add { base.PageFormatChanged += value; }
            remove { base.PageFormatChanged -= value; }
        }

        /// <summary>
        /// Printing goes straight to the base control with the caller's document.
        /// </summary>
        void ICommonText.Print(PrintDocument printDocument) => base.Print(printDocument);

        bool ICommonText.Landscape { get => base.Landscape; set => base.Landscape = value; }

        /// <summary>
        /// TopLevelControl, Enabled and ZoomFactor map to the live control, not to stored values as
        /// in the server adapter.
        /// </summary>
        Control ICommonText.TopLevelControl => base.TopLevelControl;

        bool ICommonText.Enabled { get => base.Enabled; set => base.Enabled = value; }

        int ICommonText.ZoomFactor { get => base.ZoomFactor; set => base.ZoomFactor = value; }

        TextFrameCollection ICommonText.TextFrames => base.TextFrames;

        /// <summary>
        /// Shows the base section format dialog on the given tab and returns the user's choice.
        /// </summary>
        DialogResult ICommonText.SectionFormatDialog(int activeTab) => base.SectionFormatDialog(activeTab);

        /// <summary>
        /// ICommonText and ICommonTextDisplay both declare header/footer events and both
        /// implementations attach to the same base events, so a handler added through both
        /// interfaces is invoked twice.
        /// </summary>
        event HeaderFooterEventHandler ICommonText.HeaderFooterActivated
        {
            add { base.HeaderFooterActivated += value; }
            remove { base.HeaderFooterActivated -= value; }
        }

        event HeaderFooterEventHandler ICommonText.HeaderFooterDeactivated
        {
            add { base.HeaderFooterDeactivated += value; }
            remove { base.HeaderFooterDeactivated -= value; }
        }

        bool ICommonText.AllowDrag { get => base.AllowDrag; set => base.AllowDrag = value; }

        DragDropEffects ICommonText.DoDragDrop(object data, DragDropEffects allowedEffects) => base.DoDragDrop(data, allowedEffects);

        /// <summary>
        /// this.DragDrop binds to the inherited public event rather than this explicit
        /// implementation, so the add does not recurse; going through an ICommonText reference here
        /// would call this accessor again.
        /// </summary>
        event DragEventHandler ICommonText.DragDrop
        {
            add { this.DragDrop += value; }
            remove { this.DragDrop -= value; }
        }

        event DragEventHandler ICommonText.DragEnter
        {
            add { this.DragEnter += value; }
            remove { this.DragEnter -= value; }
        }

        event EventHandler ICommonText.DragLeave
        {
            add { this.DragLeave += value; }
            remove { this.DragLeave -= value; }
        }

        event DragEventHandler ICommonText.DragOver
        {
            add { this.DragOver += value; }
            remove { this.DragOver -= value; }
        }

        Graphics ICommonText.CreateGraphics() => base.CreateGraphics();

        /// <summary>
        /// Members from here on implement the display-only interface, which the server adapter does
        /// not implement, so only this control supplies click, key, frame and change events through
        /// it.
        /// </summary>
        event ImageEventHandler ICommonTextDisplay.ImageCreated
        {
            add { base.ImageCreated += value; }
            remove { base.ImageCreated -= value; }
        }

        event ImageEventHandler ICommonTextDisplay.ImageDoubleClicked
        {
            add { base.ImageDoubleClicked += value; }
            remove { base.ImageDoubleClicked -= value; }
        }

        event SubTextPartEventHandler ICommonTextDisplay.SubTextPartClicked
        {
            add { base.SubTextPartClicked += value; }
            remove { base.SubTextPartClicked -= value; }
        }

        event SubTextPartEventHandler ICommonTextDisplay.SubTextPartDoubleClicked
        {
            add { base.SubTextPartDoubleClicked += value; }
            remove { base.SubTextPartDoubleClicked -= value; }
        }

        event SubTextPartEventHandler ICommonTextDisplay.SubTextPartEntered
        {
            add { base.SubTextPartEntered += value; }
            remove { base.SubTextPartEntered -= value; }
        }

        event SubTextPartEventHandler ICommonTextDisplay.SubTextPartLeft
        {
            add { base.SubTextPartLeft += value; }
            remove { base.SubTextPartLeft -= value; }
        }

        EditMode ICommonTextDisplay.EditMode { get => base.EditMode; set => base.EditMode = value; }

        /// <summary>
        /// Key, Enter and Leave events bind to the inherited Control events through this, with the
        /// same non-recursive binding as the drag events.
        /// </summary>
        event KeyPressEventHandler ICommonTextDisplay.KeyPress
        {
            add { this.KeyPress += value; }
            remove { this.KeyPress -= value; }
        }

        event KeyEventHandler ICommonTextDisplay.KeyDown
        {
            add { this.KeyDown += value; }
            remove { this.KeyDown -= value; }
        }

        event KeyEventHandler ICommonTextDisplay.KeyUp
        {
            add { this.KeyUp += value; }
            remove { this.KeyUp -= value; }
        }

        event TextContextMenuEventHandler ICommonTextDisplay.TextContextMenuOpening
        {
            add { base.TextContextMenuOpening += value; }
            remove { base.TextContextMenuOpening -= value; }
        }

        event ImageEventHandler ICommonTextDisplay.ImageMoved
        {
            add { base.ImageMoved += value; }
            remove { base.ImageMoved -= value; }
        }

        event HeaderFooterEventHandler ICommonTextDisplay.HeaderFooterActivated
        {
            add { base.HeaderFooterActivated += value; }
            remove { base.HeaderFooterActivated -= value; }
        }

        event HeaderFooterEventHandler ICommonTextDisplay.HeaderFooterDeactivated
        {
            add { base.HeaderFooterDeactivated += value; }
            remove { base.HeaderFooterDeactivated -= value; }
        }

        event TextFrameEventHandler ICommonTextDisplay.TextFrameDeselected
        {
            add { base.TextFrameDeselected += value; }
            remove { base.TextFrameDeselected -= value; }
        }

        event TextFrameEventHandler ICommonTextDisplay.TextFrameSelected
        {
            add { base.TextFrameSelected += value; }
            remove { base.TextFrameSelected -= value; }
        }

        event TextFrameEventHandler ICommonTextDisplay.TextFrameDeactivated
        {
            add { base.TextFrameDeactivated += value; }
            remove { base.TextFrameDeactivated -= value; }
        }

        event TextFrameEventHandler ICommonTextDisplay.TextFrameActivated
        {
            add { base.TextFrameActivated += value; }
            remove { base.TextFrameActivated -= value; }
        }

        event EventHandler ICommonTextDisplay.Enter
        {
            add { this.Enter += value; }
            remove { this.Enter -= value; }
        }

        event EventHandler ICommonTextDisplay.Leave
        {
            add { this.Leave += value; }
            remove { this.Leave -= value; }
        }

        /// <summary>
        /// Changed forwards to the base control's own Changed event.
        /// </summary>
        event EventHandler ICommonTextDisplay.Changed
        {
            add { base.Changed += value; }
            remove { base.Changed -= value; }
        }

    }
}
