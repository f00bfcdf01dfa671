// Stand-in for TXTextControl (TX Text Control, a word-processing control): tables. A table
// lies in the text row by row; each cell is its text followed by one separator character (a tab,
// or a line break after the last cell of a row), so Start and Length of a cell take in the
// separator. Rows, columns and cells are numbered from 1.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace TXTextControl
{
    public class TableCellFormat
    {
        public Color BackColor { get; set; } = Color.White;
        public int LeftTextDistance { get; set; }
        public int RightTextDistance { get; set; }
        public int TopTextDistance { get; set; }
        public int BottomTextDistance { get; set; }
        public int LeftBorderWidth { get; set; }
        public int TopBorderWidth { get; set; }
        public int RightBorderWidth { get; set; }
        public int BottomBorderWidth { get; set; }
        public Color LeftBorderColor { get; set; } = Color.Black;
        public Color TopBorderColor { get; set; } = Color.Black;
        public Color RightBorderColor { get; set; } = Color.Black;
        public Color BottomBorderColor { get; set; } = Color.Black;
    }

    public class TableCell
    {
        internal TableCell(Table table)
        {
            Table = table;
            Anchor = new Anchor(false, () => Table.Damaged(), true);
        }

        internal Table Table { get; }
        internal Anchor Anchor { get; }
        internal TableRow OwnerRow { get; set; }

        public int Row => Table.RowList.IndexOf(OwnerRow) + 1;
        public int Column => OwnerRow.Cells.IndexOf(this) + 1;

        /// <summary>1-based position of the first character.</summary>
        public int Start => Anchor.Start0 + 1;

        /// <summary>The characters of the cell, with its separator.</summary>
        public int Length => Anchor.End0 - Anchor.Start0;

        public string Text
        {
            get => Table.Part.GetText(Anchor.Start0, ContentLength);
            set => Table.Part.Replace(Anchor.Start0, ContentLength, value, Anchor);
        }

        private TableCellFormat _cellFormat;

        public TableCellFormat CellFormat
        {
            get => _cellFormat ?? (_cellFormat = new TableCellFormat());
            set => _cellFormat = value;
        }

        internal int ContentLength => Math.Max(0, Anchor.End0 - Anchor.Start0 - 1);

        /// <summary>Selects the text of the cell.</summary>
        public void Select() => Table.Part.SetSelection(Anchor.Start0, ContentLength);
    }

    public class TableRow
    {
        internal TableRow(Table table)
        {
            Table = table;
        }

        internal Table Table { get; }
        internal List<TableCell> Cells { get; } = new List<TableCell>();

        public int Row => Table.RowList.IndexOf(this) + 1;

        public bool IsHeader { get; set; }

        /// <summary>Setting it formats every cell of the row.</summary>
        public TableCellFormat CellFormat
        {
            get => Cells.Count > 0 ? Cells[0].CellFormat : new TableCellFormat();
            set
            {
                foreach (var cell in Cells)
                    cell.CellFormat = value;
            }
        }

        internal int Start0 => Cells[0].Anchor.Start0;
        internal int End0 => Cells[Cells.Count - 1].Anchor.End0;

        public void Select() => Table.Part.SetSelection(Start0, End0 - Start0);
    }

    public class TableColumn
    {
        internal TableColumn(Table table)
        {
            Table = table;
        }

        internal Table Table { get; }

        /// <summary>In twips.</summary>
        public int Width { get; set; } = 1440;

        private TableCellFormat _cellFormat;

        public TableCellFormat CellFormat
        {
            get => _cellFormat ?? (_cellFormat = new TableCellFormat());
            set => _cellFormat = value;
        }
    }

    public class Table
    {
        internal Table(TextPart part, int id)
        {
            Part = part;
            ID = id;
            Rows = new TableRowCollection(this);
            Columns = new TableColumnCollection(this);
            Cells = new TableCellCollection(this);
        }

        internal TextPart Part { get; }
        internal List<TableRow> RowList { get; } = new List<TableRow>();
        internal List<TableColumn> ColumnList { get; } = new List<TableColumn>();

        public int ID { get; set; }
        public TableRowCollection Rows { get; }
        public TableColumnCollection Columns { get; }
        public TableCellCollection Cells { get; }

        internal int Start0 => RowList[0].Start0;
        internal int End0 => RowList[RowList.Count - 1].End0;

        internal IEnumerable<TableCell> AllCells => RowList.SelectMany(r => r.Cells);

        /// <summary>Selects the whole table.</summary>
        public void Select() => Part.SetSelection(Start0, End0 - Start0);

        /// <summary>Selects the cells from the first to the last given one.</summary>
        public void Select(int startRow, int startColumn, int endRow, int endColumn)
        {
            var first = Cells.GetItem(startRow, startColumn) ?? throw new ArgumentOutOfRangeException(nameof(startRow));
            var last = Cells.GetItem(endRow, endColumn) ?? throw new ArgumentOutOfRangeException(nameof(endRow));
            Part.SetSelection(first.Anchor.Start0, last.Anchor.End0 - first.Anchor.Start0);
        }

        internal bool ContainsPosition(int position) => position >= Start0 && position < End0;

        /// <summary>The rows the selection touches, or the row of the input position.</summary>
        internal List<TableRow> SelectedRows()
        {
            int start = Part.SelStart;
            int end = start + Part.SelLength;
            return RowList.Where(r => Part.SelLength == 0
                ? start >= r.Start0 && start < r.End0
                : r.Start0 < end && r.End0 > start).ToList();
        }

        internal List<TableCell> SelectedCells()
        {
            int start = Part.SelStart;
            int end = start + Part.SelLength;
            return AllCells.Where(c => Part.SelLength == 0
                ? start >= c.Anchor.Start0 && start < c.Anchor.End0
                : c.Anchor.Start0 < end && c.Anchor.End0 > start).ToList();
        }

        /// <summary>The row of the input position, or the last row.</summary>
        internal TableRow CurrentRow => SelectedRows().LastOrDefault() ?? RowList[RowList.Count - 1];

        /// <summary>The 0-based column of the input position, or the last column.</summary>
        internal int CurrentColumn
        {
            get
            {
                var cell = SelectedCells().FirstOrDefault();
                return cell != null ? cell.Column - 1 : ColumnList.Count - 1;
            }
        }

        /// <summary>Builds a table of empty cells at the position.</summary>
        internal void Build(int position, int rows, int columns)
        {
            for (int c = 0; c < columns; c++)
                ColumnList.Add(new TableColumn(this));
            InsertRows(position, 0, rows);
        }

        internal void InsertRows(int position, int rowIndex, int count)
        {
            int columns = ColumnList.Count;
            var text = new StringBuilder();
            for (int r = 0; r < count; r++)
            {
                for (int c = 0; c < columns; c++)
                    text.Append(c == columns - 1 ? '\n' : '\t');
            }
            Part.Replace(position, 0, text.ToString(), standalone: true);
            int at = position;
            for (int r = 0; r < count; r++)
            {
                var row = new TableRow(this);
                for (int c = 0; c < columns; c++)
                {
                    var cell = new TableCell(this) { OwnerRow = row };
                    cell.Anchor.Start0 = at;
                    cell.Anchor.End0 = at + 1;
                    at++;
                    Part.Add(cell.Anchor);
                    row.Cells.Add(cell);
                }
                RowList.Insert(rowIndex + r, row);
            }
        }

        internal void RemoveRows(List<TableRow> rows)
        {
            if (rows.Count == RowList.Count)
            {
                Part.Tables.Delete(this);
                return;
            }
            foreach (var row in rows.OrderByDescending(r => r.Start0))
            {
                int start = row.Start0;
                int length = row.End0 - start;
                foreach (var cell in row.Cells)
                    Part.Remove(cell.Anchor);
                RowList.Remove(row);
                Part.Replace(start, length, string.Empty);
            }
        }

        /// <summary>An edit deleted all of a cell: the table is taken out and its text stays.</summary>
        internal void Damaged()
        {
            if (Part.Tables.Items.Contains(this))
                Part.Tables.Detach(this);
        }
    }

    public class TableRowCollection : IEnumerable
    {
        private readonly Table _table;

        internal TableRowCollection(Table table)
        {
            _table = table;
        }

        public int Count => _table.RowList.Count;
        public bool CanAdd => true;
        public bool CanRemove => _table.SelectedRows().Count > 0;

        public TableRow GetItem(int row) => row >= 1 && row <= Count ? _table.RowList[row - 1] : null;

        /// <summary>Adds empty rows after the row of the input position (or the last row).</summary>
        public bool Add(TableAddPosition position, int numberOfRows)
        {
            if (numberOfRows <= 0)
                return false;
            var current = _table.CurrentRow;
            _table.InsertRows(current.End0, _table.RowList.IndexOf(current) + 1, numberOfRows);
            return true;
        }

        /// <summary>Removes the selected rows, or the row of the input position.</summary>
        public bool Remove()
        {
            var rows = _table.SelectedRows();
            if (rows.Count == 0)
                return false;
            _table.RemoveRows(rows);
            return true;
        }

        public IEnumerator GetEnumerator() => _table.RowList.ToList().GetEnumerator();
    }

    public class TableColumnCollection : IEnumerable
    {
        private readonly Table _table;

        internal TableColumnCollection(Table table)
        {
            _table = table;
        }

        public int Count => _table.ColumnList.Count;
        public bool CanAdd => true;

        public TableColumn GetItem(int column) => column >= 1 && column <= Count ? _table.ColumnList[column - 1] : null;

        /// <summary>Adds an empty column after the column of the input position (or the last one).</summary>
        public bool Add(TableAddPosition position)
        {
            int after = _table.CurrentColumn;
            foreach (var row in _table.RowList)
            {
                var left = row.Cells[after];
                int separator = left.Anchor.End0 - 1;
                // A tab goes in before the old separator: it ends the left cell, and the old
                // separator becomes the new cell's.
                _table.Part.Replace(separator, 0, "\t", left.Anchor);
                left.Anchor.End0 = separator + 1;
                var cell = new TableCell(_table) { OwnerRow = row };
                cell.Anchor.Start0 = separator + 1;
                cell.Anchor.End0 = separator + 2;
                _table.Part.Add(cell.Anchor);
                row.Cells.Insert(after + 1, cell);
            }
            _table.ColumnList.Insert(after + 1, new TableColumn(_table));
            return true;
        }

        /// <summary>Removes the column of the input position; a table keeps at least one column.</summary>
        public bool Remove()
        {
            if (_table.ColumnList.Count <= 1)
                return false;
            int column = _table.CurrentColumn;
            bool last = column == _table.ColumnList.Count - 1;
            foreach (var row in _table.RowList)
            {
                var cell = row.Cells[column];
                _table.Part.Remove(cell.Anchor);
                row.Cells.RemoveAt(column);
                _table.Part.Replace(cell.Anchor.Start0, cell.Anchor.End0 - cell.Anchor.Start0, string.Empty);
                if (last)
                {
                    var left = row.Cells[column - 1];
                    _table.Part.Replace(left.Anchor.End0 - 1, 1, "\n", left.Anchor);
                }
            }
            _table.ColumnList.RemoveAt(column);
            return true;
        }

        public IEnumerator GetEnumerator() => _table.ColumnList.ToList().GetEnumerator();
    }

    public class TableCellCollection : IEnumerable
    {
        private readonly Table _table;

        internal TableCellCollection(Table table)
        {
            _table = table;
        }

        public TableCell GetItem(int row, int column)
        {
            var tableRow = _table.Rows.GetItem(row);
            return tableRow != null && column >= 1 && column <= tableRow.Cells.Count ? tableRow.Cells[column - 1] : null;
        }

        /// <summary>Removes the rows the selection covers whole, and empties the other selected cells.</summary>
        public bool Remove()
        {
            var cells = _table.SelectedCells();
            if (cells.Count == 0)
                return false;
            var wholeRows = _table.RowList.Where(r => r.Cells.All(cells.Contains)).ToList();
            foreach (var cell in cells.Where(c => !wholeRows.Contains(c.OwnerRow)))
                cell.Text = string.Empty;
            if (wholeRows.Count > 0)
                _table.RemoveRows(wholeRows);
            return true;
        }

        public IEnumerator GetEnumerator() => _table.AllCells.ToList().GetEnumerator();
    }

    public abstract class TableBaseCollection : IEnumerable
    {
        internal readonly List<Table> Items = new List<Table>();

        internal TableBaseCollection(TextPart part)
        {
            Part = part;
        }

        internal TextPart Part { get; }

        public int Count => Items.Count;

        public IEnumerator GetEnumerator() => Items.ToList().GetEnumerator();

        /// <summary>Takes the table out of the collection; its text stays.</summary>
        internal void Detach(Table table)
        {
            foreach (var cell in table.AllCells)
                Part.Remove(cell.Anchor);
            Items.Remove(table);
            Part.Host?.TableDeleted(table);
        }

        /// <summary>Takes the table out with its text.</summary>
        internal void Delete(Table table)
        {
            int start = table.Start0;
            int length = table.End0 - start;
            Detach(table);
            Part.Replace(start, length, string.Empty);
        }
    }

    public class TableCollection : TableBaseCollection
    {
        private const int DefaultRows = 3;
        private const int DefaultColumns = 3;

        internal TableCollection(TextPart part)
            : base(part)
        {
        }

        public Table GetItem(int id) => Items.FirstOrDefault(t => t.ID == id);

        /// <summary>The table at the input position, or null.</summary>
        public Table GetItem() => Items.FirstOrDefault(t => t.ContainsPosition(Part.Caret));

        /// <summary>Adds a table of three rows and three columns at the input position.</summary>
        public bool Add() => Add(DefaultRows, DefaultColumns, 0);

        /// <summary>Adds an empty table at the input position, which then goes to its first cell.</summary>
        public bool Add(int rows, int columns, int id)
        {
            if (rows <= 0 || columns <= 0)
                return false;
            int position = Part.Caret;
            if (GetItem() != null)
                return false;
            var table = new Table(Part, id);
            table.Build(position, rows, columns);
            Items.Add(table);
            Part.SetSelection(position, 0);
            Part.Host?.TableCreated(table);
            return true;
        }

        /// <summary>Removes the table with the id, and its text.</summary>
        public bool Remove(int id)
        {
            var table = GetItem(id);
            if (table == null)
                return false;
            Delete(table);
            return true;
        }
    }
}
