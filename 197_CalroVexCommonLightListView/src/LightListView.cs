using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CalroVex.Common.LightListView
{
    // Custom drawing of single cells
    public interface ICellDrawFilter
    {
        bool PaintCell(Graphics g, Point cell, Point startingPoint, int width, string dataString, int imageIndex, Color backgroundColor, StringAlignment columnAlignment);
        /// <summary>
        /// When selectionBorder is true, the cell is drawn with the selection border.
        /// </summary>
        bool PaintSpecialCell(Graphics g, Point cell, Point startingPoint, bool selectionBorder);
    }

    // Supplies the default result of the print dialog
    public interface ICommon_LightListView_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Provides the result used in place of the print dialog's answer; Print continues only
        /// when this result is OK.
        /// </summary>
        DialogResult Common_LightListView_PrintableLightListView(PrinterSettings printerSettings);
    }

    // Editor shown in place of a cell
    public interface IInplaceEditor
    {
        bool Initialized { get; set; }
        object Value { get; set; }
        /// <summary>
        /// When true, the editor takes the column's text format.
        /// </summary>
        bool UsesColumnTextFormat { get; }
        Size Size { get; set; }
        Point Location { get; set; }
        bool Visible { get; set; }
        Control Control { get; }
        event KeyEventHandler EditComplete;
        event KeyEventHandler EditStart;
        bool CanEdit { get; }
    }

    // Notified when a row is double clicked
    public interface INotifiableRowDoubleClicked
    {
        void RowDoubleClicked(int rowClicked);
    }

    // Data associated with each row
    public interface IObjectList
    {
        /// <summary>
        /// The index i is a data column number, the same value passed as dataColumnNumber to
        /// AddColumn.
        /// </summary>
        object GetColumnObjectData(int i);
        bool SetColumnObjectData(int i, object newValue);
        Color BackgroundColor { get; set; }
        /// <summary>
        /// A value of -1 means no icon; MakeOnlyIconRowsVisible hides rows that have it.
        /// </summary>
        int ImageIndex { get; set; }
        bool Visible { get; set; }
    }

    // Formats a cell value for display
    public interface IStringFormatter
    {
        string GetString(object x);
    }

    public enum RowEditPermissions
    {
        NotSet = 0,
        NoEdit = 1,
        EditValue = 2,
        FullEdit = 3,
    }
}
