using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.ReportViews.Interfaces;

namespace CalroVex.Common.ReportViews.Classes.Views
{
    /// <summary>
    /// Selects the rows of a table to insert: the first and the last row (1-based) of a table of
    /// NumRows rows and NumCols columns. The host's OK is enabled only while the selected rows
    /// hold no more than MaxCells cells.
    /// </summary>
    public class TableSelectionView : UserControl
    {
        private readonly NumericUpDown _start;
        private readonly NumericUpDown _end;
        private readonly Label _cells;
        private int _numRows;
        private int _numCols;
        private ITADialogHost _host;

        public TableSelectionView()
        {
            var startLabel = new Label { Text = "First row:", AutoSize = true, Location = new Point(0, 4) };
            _start = new NumericUpDown { Location = new Point(90, 0), Width = 80, Minimum = 1, Maximum = 1 };
            var endLabel = new Label { Text = "Last row:", AutoSize = true, Location = new Point(0, 34) };
            _end = new NumericUpDown { Location = new Point(90, 30), Width = 80, Minimum = 1, Maximum = 1 };
            _cells = new Label { AutoSize = true, Location = new Point(0, 64) };
            _start.ValueChanged += (s, e) => OnSelectionChanged();
            _end.ValueChanged += (s, e) => OnSelectionChanged();
            Controls.Add(startLabel);
            Controls.Add(_start);
            Controls.Add(endLabel);
            Controls.Add(_end);
            Controls.Add(_cells);
            Size = new Size(300, 90);
        }

        /// <summary>
        /// The most cells the selected rows may hold.
        /// </summary>
        public int MaxCells { get; set; }

        /// <summary>
        /// Rows of the table; the selection starts as all of them.
        /// </summary>
        public int NumRows
        {
            get { return _numRows; }
            set
            {
                _numRows = Math.Max(1, value);
                _start.Maximum = _numRows;
                _end.Maximum = _numRows;
                _start.Value = 1;
                _end.Value = _numRows;
                OnSelectionChanged();
            }
        }

        public int NumCols
        {
            get { return _numCols; }
            set
            {
                _numCols = value;
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// The dialog hosting the view, whose OK follows the selection.
        /// </summary>
        public ITADialogHost Host
        {
            get { return _host; }
            set
            {
                _host = value;
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// First selected row, 1-based.
        /// </summary>
        public int Start
        {
            get { return (int)_start.Value; }
        }

        /// <summary>
        /// Last selected row, 1-based.
        /// </summary>
        public int End
        {
            get { return (int)_end.Value; }
        }

        private void OnSelectionChanged()
        {
            int rows = End - Start + 1;
            int cells = rows * _numCols;
            _cells.Text = string.Format("{0} rows, {1} cells", Math.Max(rows, 0), Math.Max(cells, 0));
            _host?.EnableOk(rows > 0 && cells <= MaxCells);
        }
    }
}
