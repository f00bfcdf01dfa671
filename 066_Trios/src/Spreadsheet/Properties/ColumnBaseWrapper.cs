namespace Trios.Spreadsheet.Properties
{
    /// <summary>
    /// Base of the values a spreadsheet column shows in the property grid: the column they
    /// belong to. A copy keeps the source's column.
    /// </summary>
    public class ColumnBaseWrapper
    {
        public ColumnBaseWrapper()
        {
        }

        public ColumnBaseWrapper(SpreadsheetColumn column)
        {
            Column = column;
        }

        public ColumnBaseWrapper(ColumnBaseWrapper source)
        {
            Column = source == null ? null : source.Column;
        }

        public SpreadsheetColumn Column { get; private set; }
    }
}
