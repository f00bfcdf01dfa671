/*
 * Wraps the server-side text control behind the common text interface so code written against that
 * interface can also drive a control with no window. Members that load, save, select, print,
 * create or read sections, parts, frames, pages and margins pass straight to the base control.
 * Members tied to screen positions, clipboard, undo, focus, drag and drop or dialogs do nothing or
 * return fixed defaults. Plain auto-properties such as ScrollLocation, Enabled and ZoomFactor only
 * store values in the adapter and never reach the base control.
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
    
    /// <summary>
    /// Looks like ServerTextControl is hard coded with locks to prevent usage of the server side text control markers.
    /// It also does not expose the intended interface.  We aren't trying to change the top level intent so that 
    /// it still works "as before" but we can add  a facade that pretends to implement the desired interface. 
    /// The only things we really want are the interface to be implemented so that it can be found and any 
    /// calls that deal with positions are ignored  Simple getters will return default values.
    /// </summary>
    class ServerTextControlAdapter : ServerTextControl, ICommonText
    {
        /// <summary>
        /// Reports the back buffer, which tells callers this is not the displayed control; the
        /// windowed adapter reports Front.
        /// </summary>
        public BufferType BufferType { get { return BufferType.Back; } }
        public Point ScrollLocation { get; set; }
        /// <summary>
        /// Always null, so callers reading input formatting through this adapter must handle null.
        /// </summary>
        public InputFormat InputFormat { get { return null; } }

        public void BeginUndoAction(string actionName)
        {
        }

        
        public void EndUndoAction()
        {
        }

        public void ClearUndo()
        {
        }

        public void Redo()
        {
        }

        public void Focus()
        {
        }

        public void Copy()
        {
        }

        public void Cut()
        {
        }

        public void Paste()
        {
        }

        /// <summary>
        /// This method hides the base Create; forwarding to base keeps the underlying server
        /// control really created when called through ICommonText.
        /// </summary>
        public void Create()
        {
            base.Create();
        }

        public void Refresh()
        {
        }

        

        /// <summary>
        /// Declared only to satisfy the interface; nothing in this class raises them.
        /// </summary>
        public event ImageEventHandler ImageSized;
        public event EventHandler PageFormatChanged;

        public void Print(PrintDocument printDocument)
        {
            base.Print(printDocument);
        }

        /// <summary>
        /// Position conversions ignore p and always return Point.Empty.
        /// </summary>
        public Point PointToClient(Point p)
        {
            return Point.Empty;
        }

        public Point PointToScreen(Point p)
        {
            return Point.Empty;
        }

        /// <summary>
        /// No setter or initializer, so this is always null.
        /// </summary>
        public Control TopLevelControl { get; }
        public bool Enabled { get; set; }
        public int ZoomFactor { get; set; }
        /// <summary>
        /// Returns null; callers must not draw with the result.
        /// </summary>
        public Graphics CreateGraphics() { return null; }
        public bool AllowDrag { get; set; }
        public bool AllowDrop { get; set; }
        /// <summary>
        /// Drag and drop is refused by returning None without looking at data.
        /// </summary>
        public DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects) { return DragDropEffects.None; }

        /// <summary>
        /// Always reports Cancel, so callers treat the dialog as dismissed with no change.
        /// </summary>
        public DialogResult SectionFormatDialog(int activeTab)
        {
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Like ImageSized, these drag and header/footer events are never raised by this class, so
        /// handlers attached through ICommonText never run here.
        /// </summary>
        public event DragEventHandler DragDrop;
        public event DragEventHandler DragEnter;
        public event EventHandler DragLeave;
        public event DragEventHandler DragOver;
        public event HeaderFooterEventHandler HeaderFooterActivated;
        public event HeaderFooterEventHandler HeaderFooterDeactivated;

        /// <summary>
        /// Explicit implementations from here down forward to the base control, so these members
        /// behave exactly as they do on ServerTextControl.
        /// </summary>
        bool ICommonText.IsCreated => base.IsCreated;

        InputPosition ICommonText.InputPosition { get => base.InputPosition; set => base.InputPosition = value; }

        PageMargins ICommonText.PageMargins { get => base.PageMargins; set => base.PageMargins = value; }

        PageSize ICommonText.PageSize { get => base.PageSize; set => base.PageSize = value; }

        int ICommonText.Pages => base.Pages;

        MeasuringUnit ICommonText.PageUnit { get => base.PageUnit; set => base.PageUnit = value; }

        SectionCollection ICommonText.Sections => base.Sections;

        TextPartCollection ICommonText.TextParts => base.TextParts;

        void ICommonText.Select(int start, int length) => base.Select(start, length);
        
        void ICommonText.SelectAll() => base.SelectAll();
        
        void ICommonText.Save(out byte[] binaryData, BinaryStreamType binaryStreamType) => base.Save(out binaryData, binaryStreamType);
        
        void ICommonText.Save(string path, StreamType streamType) => base.Save(path, streamType);
        
        void ICommonText.Load(string stringData, StreamType streamType) => base.Load(stringData, streamType);
        
        void ICommonText.Load(byte[] binaryData, BinaryStreamType binaryStreamType) => base.Load(binaryData, binaryStreamType);
        
        void ICommonText.ResetContents() => base.ResetContents();
        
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
        bool ICommonText.Landscape { get => base.Landscape; set => base.Landscape = value; }

        TextFrameCollection ICommonText.TextFrames => base.TextFrames;
    }
}
