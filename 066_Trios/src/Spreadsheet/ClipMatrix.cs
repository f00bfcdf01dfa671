using System;
using Infragistics.Win.UltraWinGrid;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// The numbers of a block of spreadsheet cells, put on the clipboard beside the text when
    /// cells are copied, so a paste into a spreadsheet takes the full values instead of the
    /// formatted text. Cells that hold no number are NaN.
    /// </summary>
    [Serializable]
    internal class ClipMatrix
    {
        /// <summary>
        /// The clipboard format the matrix is stored under.
        /// </summary>
        public const string ClipboardFormat = "Trios.Spreadsheet.ClipMatrix";

        private readonly double[,] _values;

        public ClipMatrix(int rowCount, int columnCount)
        {
            _values = new double[rowCount, columnCount];
        }

        public int RowCount
        {
            get { return _values.GetLength(0); }
        }

        public int ColumnCount
        {
            get { return _values.GetLength(1); }
        }

        public double this[int row, int column]
        {
            get { return _values[row, column]; }
            set { _values[row, column] = value; }
        }

        /// <summary>
        /// Whether the clipboard holds a matrix.
        /// </summary>
        public static bool HasClipMatrix
        {
            get { return System.Windows.Clipboard.ContainsData(ClipboardFormat); }
        }

        /// <summary>
        /// The matrix on the clipboard, or null when there is none.
        /// </summary>
        public static ClipMatrix GetClipMatrix()
        {
            return System.Windows.Clipboard.GetData(ClipboardFormat) as ClipMatrix;
        }

        /// <summary>
        /// The values of the selected cells, a row for each selected row and a column for each
        /// selected grid column.
        /// </summary>
        public static ClipMatrix BuildMatrix(SelectedCells selectedCells, UltraGrid grid, TASpreadsheetTextData gridData)
        {
            ClipMatrix matrix = new ClipMatrix(selectedCells.RowCount, selectedCells.ColumnCount);
            for (int iCol = 0; iCol < selectedCells.ColumnCount; iCol++)
            {
                SpreadsheetColumn column = grid.DisplayLayout.Bands[0].Columns[selectedCells.GetColumn(iCol)].Tag as SpreadsheetColumn;
                bool numeric = column != null && gridData.Results != null && gridData.IsColumnNumeric(column);
                for (int iRow = 0; iRow < selectedCells.RowCount; iRow++)
                {
                    matrix[iRow, iCol] = numeric
                        ? gridData.Results.GetDouble(column.VariableIndex, selectedCells.GetRow(iRow))
                        : double.NaN;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Adds the matrix to data that is about to be put on the clipboard.
        /// </summary>
        public void CopyToClipboard(System.Windows.DataObject dataObject)
        {
            dataObject.SetData(ClipboardFormat, this);
        }
    }
}
