/*
 * Records a grid cell selection as a list of column indices plus rows. Rows are held either as a
 * StartRow..EndRow range or as an explicit list built by AddRow. Once any row has been added,
 * RowCount and GetRow use the list and ignore the range.
 */
using System.Collections.Generic;               // List

namespace Trios.Spreadsheet
{
    class SelectedCells
    {
        private readonly List<int> _selectedColumns = new List<int>();
        private List<int> _selectedRows;
        private int _startRow = -1;
        private int _endRow = -1;
        private bool _contiguousRows = true;

        public SelectedCells() { }

        public bool AnySelected
        {
            get
            {
                // True only with at least one column and at least one row, which is either a
                // non-negative StartRow or a listed row.
                return ((_startRow >= 0 || (_selectedRows != null && _selectedRows.Count > 0)) && _selectedColumns.Count > 0);
            }
        }

        public bool ContiguousRows
        {
            get { return _contiguousRows; }
        }

        public int ColumnCount
        {
            get { return _selectedColumns.Count; }
        }

        public int RowCount
        {
            get
            {
                if (_selectedRows != null)
                {
                    return _selectedRows.Count;
                }

                if (_startRow < 0 || _endRow < 0)
                {
                    return 0;
                }
                // In range mode the count is inclusive: StartRow 3 and EndRow 7 give 5 rows.
                return EndRow - StartRow + 1;
            }
        }

        public int GetColumn(int index)
        {
            return _selectedColumns[index];
        }

        public int GetRow(int index)
        {
            if (_selectedRows != null)
            {
                return _selectedRows[index];
            }

            // In range mode, index 0 maps to StartRow.
            return _startRow + index;
        }

        public int StartRow
        {
            get { return _startRow; }
            set { _startRow = value; }
        }

        public int EndRow
        {
            get { return _endRow; }
            set { _endRow = value; }
        }

        public void AddColumn(int columnIndex)
        {
            _selectedColumns.Add(columnIndex);
        }

        public void AddRow(int rowIndex)
        {
            if (_selectedRows == null)
            {
                _selectedRows = new List<int>();
            }
            _selectedRows.Add(rowIndex);

            // track continuatiy
            List<int> list = new List<int>();
            // Sorting a copy keeps _selectedRows in insertion order for GetRow.
            for (int i = 0; i < _selectedRows.Count; i++)
            {
                list.Add(_selectedRows[i]);
            }
            list.Sort();
            // Sorted rows 4,5,6 give 4+3-1=6, which is contiguous. Rows 4,6,7 give 4+2=6≠7, which
            // is not. A repeated row also clears the flag.
            _contiguousRows = (list[0] + list.Count - 1 == list[list.Count - 1]);
            for (int i = 1; i < list.Count; i++)
            {
                if (list[i] == list[i - 1])
                {
                    _contiguousRows = false;
                }
            }
        }
    }
}
