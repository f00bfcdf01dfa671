using System.Collections.Generic;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Orders columns by visible position; empty (null) entries come last.
    /// </summary>
    internal class VisiblePositionComparer : IComparer<ColumnDataPersist>
    {
        public int Compare(ColumnDataPersist x, ColumnDataPersist y)
        {
            if (x == null)
            {
                return y == null ? 0 : 1;
            }
            if (y == null)
            {
                return -1;
            }
            return x.VisiblePosition.CompareTo(y.VisiblePosition);
        }
    }
}
