using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// A cell's formatted text and flags, kept so the grid does not format the value again each
    /// time the cell is drawn. A value is set once it has been cached, even when its text is
    /// empty.
    /// </summary>
    public class CachedValue
    {
        public CachedValue()
        {
            Text = string.Empty;
            IsValueSet = true;
        }

        public string Text { get; set; }

        public ResultsValueFlags Flags { get; set; }

        public bool IsValueSet { get; private set; }
    }

    /// <summary>
    /// The cached values of one row (data point), by column.
    /// </summary>
    public class CachedPoint
    {
        private readonly Dictionary<SpreadsheetColumn, CachedValue> _values = new Dictionary<SpreadsheetColumn, CachedValue>();

        /// <summary>
        /// Null when the column's value of this row is not cached.
        /// </summary>
        public CachedValue GetValue(SpreadsheetColumn column)
        {
            CachedValue value;
            return column != null && _values.TryGetValue(column, out value) ? value : null;
        }

        public void SetValue(SpreadsheetColumn column, CachedValue value)
        {
            if (column != null)
            {
                _values[column] = value;
            }
        }
    }

    /// <summary>
    /// The cached rows of the spreadsheet, by data row number.
    /// </summary>
    public class CachedPoints
    {
        private readonly Dictionary<int, CachedPoint> _points = new Dictionary<int, CachedPoint>();

        /// <summary>
        /// The first row the grid shows.
        /// </summary>
        public int FirstRowDisplayed { get; set; }

        /// <summary>
        /// Null when the row is not cached.
        /// </summary>
        public CachedPoint GetPoint(int rowIndex)
        {
            CachedPoint point;
            return _points.TryGetValue(rowIndex, out point) ? point : null;
        }

        public void SetPoint(int rowIndex, CachedPoint point)
        {
            _points[rowIndex] = point;
        }

        public void ClearPoint(int rowIndex)
        {
            _points.Remove(rowIndex);
        }

        public void Clear()
        {
            _points.Clear();
        }
    }
}
