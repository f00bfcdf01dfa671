using System;

namespace Trios.DocTabs
{
    /// <summary>
    /// One entry of a view's selection, passed between the graph and spreadsheet views of a
    /// document so each can show what the other selected: what kind of thing is selected, the
    /// variable, the first and last row (point) and the results matrix it belongs to.
    /// </summary>
    public class ViewSelectionData
    {
        /// <summary>
        /// What a selection entry selects. AxisIndex (a range of rows) and Cells (a range of
        /// rows in one variable's column) are next to each other: both select points.
        /// </summary>
        public enum SelectionType
        {
            None,
            Curve,
            Data,
            Points,
            Axis,
            AxisVariable,
            AxisIndex,
            Cells
        }

        public ViewSelectionData()
        {
            Type = SelectionType.None;
            Variable = Guid.Empty;
        }

        /// <summary>
        /// A selection of a single row.
        /// </summary>
        public ViewSelectionData(SelectionType type, Guid variable, int row, object matrixSelection)
            : this(type, variable, row, row, matrixSelection)
        {
        }

        public ViewSelectionData(SelectionType type, Guid variable, int startRow, int endRow, object matrixSelection)
        {
            Type = type;
            Variable = variable;
            StartRow = startRow;
            EndRow = endRow;
            MatrixSelection = matrixSelection;
        }

        public SelectionType Type { get; set; }

        public Guid Variable { get; set; }

        public int StartRow { get; set; }

        public int EndRow { get; set; }

        /// <summary>
        /// The results matrix the selection is in; null when there is none.
        /// </summary>
        public object MatrixSelection { get; set; }
    }
}
