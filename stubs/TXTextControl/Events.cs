// Stand-in for TXTextControl (TX Text Control, a word-processing control): the event arguments
// and handlers of the document objects.
using System;
using System.Windows.Forms;

namespace TXTextControl
{
    /// <summary>
    /// Each event argument class holds a single object, which is given to its constructor and
    /// exposed through a read-only property, and each class has a matching handler delegate.
    /// </summary>
    public class ImageEventArgs : EventArgs
    {
        public ImageEventArgs(Image image) => Image = image;
        public Image Image { get; }
    }

    public delegate void ImageEventHandler(object sender, ImageEventArgs e);

    public class TableEventArgs : EventArgs
    {
        public TableEventArgs(Table table) => Table = table;
        public Table Table { get; }
    }

    public delegate void TableEventHandler(object sender, TableEventArgs e);

    public class TextFieldEventArgs : EventArgs
    {
        public TextFieldEventArgs(TextField textField) => TextField = textField;
        public TextField TextField { get; }
    }

    public delegate void TextFieldEventHandler(object sender, TextFieldEventArgs e);

    public class HeaderFooterEventArgs : EventArgs
    {
        public HeaderFooterEventArgs(HeaderFooter headerFooter) => HeaderFooter = headerFooter;
        public HeaderFooter HeaderFooter { get; }
    }

    public delegate void HeaderFooterEventHandler(object sender, HeaderFooterEventArgs e);

    public class SubTextPartEventArgs : EventArgs
    {
        public SubTextPartEventArgs(SubTextPart subTextPart) => SubTextPart = subTextPart;
        public SubTextPart SubTextPart { get; }
    }

    public delegate void SubTextPartEventHandler(object sender, SubTextPartEventArgs e);

    public class TextFrameEventArgs : EventArgs
    {
        public TextFrameEventArgs(TextFrame textFrame) => TextFrame = textFrame;
        public TextFrame TextFrame { get; }
    }

    public delegate void TextFrameEventHandler(object sender, TextFrameEventArgs e);

    /// <summary>Raised before the text's context menu opens; the menu may be changed.</summary>
    public class TextContextMenuEventArgs : EventArgs
    {
        public TextContextMenuEventArgs(ContextMenuStrip textContextMenu) => TextContextMenu = textContextMenu;
        public ContextMenuStrip TextContextMenu { get; }
    }

    public delegate void TextContextMenuEventHandler(object sender, TextContextMenuEventArgs e);
}
