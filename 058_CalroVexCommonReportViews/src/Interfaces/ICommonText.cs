/*
 * Abstracts a TX Text Control text buffer so the same code can drive the front and back buffers
 * that BufferType names. It exposes creation, page layout, sections and text parts, selection and
 * clipboard, grouped undo, loading and saving as strings, files or byte arrays, printing, zoom,
 * drag and drop, and change events for images, tables, text fields and page format.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using CalroVex.Common.ReportViews.Enums;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ICommonText
    {
        bool IsCreated { get; }
        BufferType BufferType { get; }

        /// <summary>
        /// ScrollLocation together with PointToClient and PointToScreen lets callers map between
        /// screen and buffer coordinates.
        /// </summary>
        Point ScrollLocation { get; set; }

        InputPosition InputPosition { get; set; }
        InputFormat InputFormat { get; }

        PageMargins PageMargins { get; set; }
        PageSize PageSize { get; set; }
        int Pages { get; }
        MeasuringUnit PageUnit { get; set; }
        SectionCollection Sections { get; }

        SubTextPartCollection SubTextParts { get; }
        TextPartCollection TextParts { get; }
        LineCollection Lines { get; }

        Point PointToClient(Point p);
        Point PointToScreen(Point p);

        /// <summary>
        /// Used as a bracketing pair: BeginUndoAction with a name, then the edits, then
        /// EndUndoAction.
        /// </summary>
        void BeginUndoAction(string actionName);
        void EndUndoAction();

        void ClearUndo();

        void Redo();

        void Focus();
        void Select(int start, int length);
        void SelectAll();

        void Copy();
        void Cut();
        void Paste();

        void Create();

        /// <summary>
        /// Binary saves and loads use BinaryStreamType, while file and string ones use StreamType;
        /// data loads only with the format type it was saved in.
        /// </summary>
        void Save(out byte[] binaryData, BinaryStreamType binaryStreamType);
        void Save(string path, StreamType streamType);
        
        void Load(string stringData, StreamType streamType);
        void Load(byte[] binaryData, BinaryStreamType binaryStreamType);
        
        void ResetContents();
        void Refresh();

#pragma warning disable CA1040, RCS1163 // Avoid empty interfaces
        event ImageEventHandler ImageSized;
        event ImageEventHandler ImageDeleted;
        event TableEventHandler TableCreated;
        event TableEventHandler TableDeleted;
        event TextFieldEventHandler TextFieldCreated;
        event EventHandler PageFormatChanged;
#pragma warning restore CA1040, RCS1163 // Avoid empty interfaces


        void Print(PrintDocument printDocument);


        bool Landscape
        { get; set; }

        Control TopLevelControl { get; }
        bool Enabled
        { get; set; }
        int ZoomFactor
        { get; set; }

        TextFrameCollection TextFrames
        { get; }

        DialogResult SectionFormatDialog(int activeTab);

        event HeaderFooterEventHandler HeaderFooterActivated;
        event HeaderFooterEventHandler HeaderFooterDeactivated;

        bool AllowDrag
        { get; set; }
        bool AllowDrop
        { get; set; }

        DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects);

        event DragEventHandler DragDrop;
        event DragEventHandler DragEnter;
        event EventHandler DragLeave;
        event DragEventHandler DragOver;

        /// <summary>
        /// The returned Graphics object is disposed by the caller after use.
        /// </summary>
        Graphics CreateGraphics();
    }
}
