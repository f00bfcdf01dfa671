namespace CalroVex.PublicInterfaces.Reports.Model.Enums
{
    /// <summary>
    /// Specifies the drag event type.
    /// </summary>
    public enum DragEventTypes
    {
        /// <summary>
        /// The order matches the usual drag sequence of enter, over and drop.
        /// </summary>
        DragEnter,
        DragOver,
        DragDrop
    }

    /// <summary>
    /// Specifies the format to export.
    /// </summary>
    public enum ExportType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a valid export type. Members after it take 2, 3, 4
        /// and 5 in order, so reordering changes the stored values.
        /// </summary>
        ExportDocx = 1,
        ExportDoc,
        ExportTxt,
        Native,
        ExportPdf
    }

    /// <summary>
    /// Specifies the insert or paste mode of data.
    /// </summary>
    public enum InsertionMode
    {
        /// <summary>
        /// Other is the first member, so it is the default value of 0.
        /// </summary>
        Other,
        SquareAnchored,
        TopAndBottomAnchored
    }
}
