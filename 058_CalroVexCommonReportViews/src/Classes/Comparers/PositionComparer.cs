/*
 * Orders report objects by their position in the text. Tables and text fields are mapped to float
 * start and end positions, each shifted half a position back. Compare then sorts by start alone.
 * Any other object type, null included, makes GetStart or GetEnd throw NotImplementedException.
 */
using TXTextControl;

using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Comparers {
    internal class PositionComparer : System.Collections.Generic.Comparer<object>, IPositionComparer {
        public float GetStart(object obj) {
            if (obj is Table) {
                // A table starts at its top-left cell, so a cell starting at 10 gives 9.5.
                return (obj as Table).Cells.GetItem(1, 1).Start - 0.5f;
            } else if (obj is TextField) {
                return (obj as TextField).Start - 0.5f;
            }

            throw new System.NotImplementedException();
        }

        public float GetEnd(object obj) {
            if (obj is Table) {
                var table = obj as Table;
                var cell = table.Cells.GetItem(table.Rows.Count, table.Columns.Count);
                // The end is the last character of the bottom-right cell: a cell starting at 40
                // with length 5 gives 40 + 5 - 1 - 0.5 = 43.5.
                return cell.Start + cell.Length - 1 - 0.5f;
            } else if (obj is TextField) {
                return (obj as TextField).Start + (obj as TextField).Length - 1 - 0.5f;
            }

            throw new System.NotImplementedException();
        }

        public override int Compare(object x, object y) {
            var xStart = GetStart(x);
            var yStart = GetStart(y);

            // Returns 1 when x starts later, -1 when it starts earlier and 0 otherwise.
            return xStart.CompareTo(yStart);
        }
    }
}
