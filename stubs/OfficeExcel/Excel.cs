// Stand-in for Microsoft.Office.Interop.Excel (the COM interop of the Microsoft Excel host
// program), for the Excel export of the results manager. No Excel is started: the application,
// workbooks, worksheets and ranges keep cell values in memory, and SaveAs writes every worksheet
// to the file as tab-separated text (a line "[sheet name]" before each sheet's rows); it writes
// no Office Open XML. Each application starts the stand-in's Excel host process (ExcelHost.exe,
// beside this assembly), whose own window is the application's window: Hwnd is its handle, and
// Visible shows or hides it. Ending that process, as the program does after a hidden export,
// ends the application.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATWorksheet,
    }

    public enum XlFileFormat
    {
        xlOpenXMLWorkbook,
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange,
    }

    public class Application
    {
        private readonly Workbooks _workbooks = new Workbooks();
        private readonly Process _host;
        private readonly int _hwnd;
        private bool _visible;

        /// <summary>Starts the host process and takes its window handle from its first line.</summary>
        public Application()
        {
            _host = Process.Start(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "ExcelHost.exe"))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            });
            _hwnd = (int)long.Parse(_host.StandardOutput.ReadLine(), CultureInfo.InvariantCulture);
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (!_host.HasExited)
                    _host.StandardInput.WriteLine(value ? "1" : "0");
            }
        }

        public Workbooks Workbooks
        {
            get { return _workbooks; }
        }

        /// <summary>The handle of the application's window, which the host process owns.</summary>
        public int Hwnd
        {
            get { return _hwnd; }
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private readonly List<Workbook> _items = new List<Workbook>();

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>Adds a workbook holding one empty worksheet.</summary>
        public Workbook Add(object template)
        {
            var wb = new Workbook();
            wb.Worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            _items.Add(wb);
            return wb;
        }
    }

    public class Workbook
    {
        private readonly Sheets _worksheets = new Sheets();

        public Sheets Worksheets
        {
            get { return _worksheets; }
        }

        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword,
            object readOnlyRecommended, object createBackup, object accessMode, object conflictResolution,
            object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            var sb = new StringBuilder();
            for (int i = 1; i <= _worksheets.Count; i++)
            {
                var sheet = (Worksheet)_worksheets[i];
                sb.Append('[').Append(sheet.Name).Append(']').Append("\r\n");
                sheet.WriteText(sb);
            }
            File.WriteAllText((string)filename, sb.ToString(), Encoding.UTF8);
        }
    }

    /// <summary>The worksheets of a workbook, numbered from 1.</summary>
    public class Sheets
    {
        private readonly List<Worksheet> _items = new List<Worksheet>();

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>A 1-based position or a sheet name.</summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                if (name != null)
                    return _items.Find(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
                return _items[Convert.ToInt32(index, CultureInfo.InvariantCulture) - 1];
            }
        }

        /// <summary>
        /// Adds a worksheet before the sheet given as before, else after the sheet given as after,
        /// else at the front.
        /// </summary>
        public object Add(object before, object after, object count, object type)
        {
            var sheet = new Worksheet("Sheet" + (_items.Count + 1));
            int at = 0;
            if (before is Worksheet)
                at = _items.IndexOf((Worksheet)before);
            else if (after is Worksheet)
                at = _items.IndexOf((Worksheet)after) + 1;
            _items.Insert(Math.Max(0, at), sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<long, object> _cells = new Dictionary<long, object>();

        internal Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>All cells of the sheet, indexed [row, column] from 1.</summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, 1, 1); }
        }

        /// <summary>The cell at an A1-style address such as "A1" or "BC12".</summary>
        public Range get_Range(object cell1, object cell2 = null)
        {
            string address = ((string)cell1).Trim().ToUpperInvariant();
            int pos = 0;
            int col = 0;
            while (pos < address.Length && char.IsLetter(address[pos]))
            {
                col = col * 26 + (address[pos] - 'A' + 1);
                pos++;
            }
            int row = int.Parse(address.Substring(pos), CultureInfo.InvariantCulture);
            return new Range(this, row, col, 1, 1);
        }

        internal object GetCell(int row, int col)
        {
            object value;
            return _cells.TryGetValue(Key(row, col), out value) ? value : null;
        }

        internal void SetCell(int row, int col, object value)
        {
            if (value == null)
                _cells.Remove(Key(row, col));
            else
                _cells[Key(row, col)] = value;
        }

        internal void WriteText(StringBuilder sb)
        {
            int maxRow = 0;
            int maxCol = 0;
            foreach (long key in _cells.Keys)
            {
                maxRow = Math.Max(maxRow, (int)(key >> 32));
                maxCol = Math.Max(maxCol, (int)(key & 0xFFFFFFFF));
            }
            for (int r = 1; r <= maxRow; r++)
            {
                for (int c = 1; c <= maxCol; c++)
                {
                    if (c > 1)
                        sb.Append('\t');
                    object value = GetCell(r, c);
                    if (value != null)
                        sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                sb.Append("\r\n");
            }
        }

        private static long Key(int row, int col)
        {
            return ((long)row << 32) | (uint)col;
        }
    }

    /// <summary>A block of cells: top-left row and column (from 1) and its size.</summary>
    public class Range
    {
        private readonly Worksheet _sheet;
        private readonly int _row;
        private readonly int _col;
        private readonly int _rows;
        private readonly int _cols;

        internal Range(Worksheet sheet, int row, int col, int rows, int cols)
        {
            _sheet = sheet;
            _row = row;
            _col = col;
            _rows = rows;
            _cols = cols;
        }

        /// <summary>
        /// Get: the cell at [row, column] counted from this range's top-left cell (1 is the first).
        /// Set: stores the value in that cell.
        /// </summary>
        public object this[object rowIndex, object columnIndex]
        {
            get
            {
                return new Range(_sheet, _row + Convert.ToInt32(rowIndex, CultureInfo.InvariantCulture) - 1,
                    _col + Convert.ToInt32(columnIndex, CultureInfo.InvariantCulture) - 1, 1, 1);
            }
            set
            {
                _sheet.SetCell(_row + Convert.ToInt32(rowIndex, CultureInfo.InvariantCulture) - 1,
                    _col + Convert.ToInt32(columnIndex, CultureInfo.InvariantCulture) - 1, value);
            }
        }

        /// <summary>The cell to the right of this range's top-left cell.</summary>
        public Range Next
        {
            get { return new Range(_sheet, _row, _col + 1, 1, 1); }
        }

        /// <summary>The same top-left cell with rows by columns size.</summary>
        public Range get_Resize(object rowSize, object columnSize)
        {
            return new Range(_sheet, _row, _col,
                Convert.ToInt32(rowSize, CultureInfo.InvariantCulture), Convert.ToInt32(columnSize, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A two-dimensional array fills the range cell by cell (as far as both reach); any other
        /// value is put in every cell of the range.
        /// </summary>
        public void set_Value(object rangeValueDataType, object value)
        {
            var block = value as object[,];
            for (int r = 0; r < _rows; r++)
            {
                for (int c = 0; c < _cols; c++)
                {
                    if (block != null)
                    {
                        if (r < block.GetLength(0) && c < block.GetLength(1))
                            _sheet.SetCell(_row + r, _col + c, block[r, c]);
                    }
                    else
                    {
                        _sheet.SetCell(_row + r, _col + c, value);
                    }
                }
            }
        }
    }
}
