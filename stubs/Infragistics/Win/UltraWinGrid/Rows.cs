// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): rows, cells and
// the grid's selection. A row wraps one item of the data source's list; a cell reads and writes
// its column's property of that item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The rows of a band, in the order shown (sorted).</summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> _rows = new List<UltraGridRow>();

        internal RowsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count
        {
            get { return _rows.Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return _rows[index]; }
        }

        /// <summary>The rows no filter hides.</summary>
        public int FilteredInRowCount
        {
            get { return _rows.Count(r => !r.IsFilteredOut); }
        }

        /// <summary>The rows shown: neither hidden nor filtered out.</summary>
        public int VisibleRowCount
        {
            get { return _rows.Count(r => r.IsVisible); }
        }

        public ColumnFiltersCollection ColumnFilters
        {
            get { return Band.ColumnFilters; }
        }

        /// <summary>The band's summaries worked out over these rows.</summary>
        public IEnumerable<SummaryValue> SummaryValues
        {
            get { return Band.Summaries.Select(s => new SummaryValue(s, s.Calculate(this))).ToList(); }
        }

        /// <summary>All the rows, as an array of rows.</summary>
        public object[] All
        {
            get { return _rows.ToArray(); }
        }

        /// <summary>The first row shown.</summary>
        public UltraGridRow FirstVisibleCardRow
        {
            get { return _rows.FirstOrDefault(r => r.IsVisible); }
        }

        /// <summary>Moves <paramref name="row"/> to <paramref name="index"/> in the order shown.</summary>
        public void Move(UltraGridRow row, int index)
        {
            if (!_rows.Remove(row)) return;
            _rows.Insert(Math.Max(0, Math.Min(index, _rows.Count)), row);
            Renumber();
            Band.Layout.Grid?.OnRowsChanged();
        }

        internal List<UltraGridRow> List
        {
            get { return _rows; }
        }

        internal void Renumber()
        {
            for (int i = 0; i < _rows.Count; i++)
            {
                _rows[i].IndexValue = i;
            }
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }
    }

    /// <summary>A row of the grid: one item of the data source.</summary>
    public class UltraGridRow : ISelectableItem
    {
        private Appearance _appearance;
        private Appearance _rowSelectorAppearance;
        private CellsCollection _cells;
        private Activation _activation = Activation.AllowEdit;
        private bool _hidden;
        private int _height;

        internal UltraGridRow(UltraGridBand band, object listObject, int listIndex)
        {
            Band = band;
            ListObject = listObject;
            ListIndex = listIndex;
        }

        public UltraGridBand Band { get; private set; }
        internal object ListObject { get; set; }
        public int ListIndex { get; internal set; }
        public object Tag { get; set; }

        internal int IndexValue { get; set; } = -1;

        public int Index
        {
            get { return IndexValue; }
        }

        internal UltraGrid Grid
        {
            get { return Band.Layout.Grid; }
        }

        public CellsCollection Cells
        {
            get { return _cells ?? (_cells = new CellsCollection(this)); }
        }

        internal bool HasCells
        {
            get { return _cells != null; }
        }

        public Activation Activation
        {
            get { return _activation; }
            set { _activation = value; Grid?.InvalidateRow(this); }
        }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set { _appearance = value; Grid?.InvalidateRow(this); }
        }

        public Appearance RowSelectorAppearance
        {
            get { return _rowSelectorAppearance ?? (_rowSelectorAppearance = new Appearance()); }
            set { _rowSelectorAppearance = value; Grid?.InvalidateRow(this); }
        }

        internal bool HasAppearance
        {
            get { return _appearance != null; }
        }

        public bool Hidden
        {
            get { return _hidden; }
            set { if (_hidden != value) { _hidden = value; Grid?.OnRowsChanged(); } }
        }

        /// <summary>Always false: the stand-in sets no row filters.</summary>
        internal bool IsFilteredOut
        {
            get { return false; }
        }

        internal bool IsVisible
        {
            get { return !_hidden && !IsFilteredOut; }
        }

        public int Height
        {
            get
            {
                if (_height > 0) return _height;
                UltraGrid grid = Grid;
                return grid != null ? grid.RowTemplate.Height : 20;
            }
            set { _height = value; Grid?.OnRowHeightSet(this); }
        }

        public bool Selected
        {
            get { return Grid != null && Grid.Selected.Rows.Contains(this); }
            set
            {
                UltraGrid grid = Grid;
                if (grid == null || Selected == value) return;
                if (value) grid.Selected.Rows.Add(this);
                else grid.Selected.Rows.Remove(this);
            }
        }

        /// <summary>The number of the row among the rows shown, from 1 (0 when it is not shown).</summary>
        public int RowSelectorNumber
        {
            get
            {
                UltraGrid grid = Grid;
                return grid != null ? grid.VisibleIndexOf(this) + 1 : 0;
            }
        }

        public bool IsActiveRow
        {
            get { return Grid != null && Grid.ActiveRow == this; }
        }

        /// <summary>Whether the row is the active row; setting it activates (or deactivates) the row.</summary>
        public bool Activated
        {
            get { return IsActiveRow; }
            set
            {
                if (value) Activate();
                else if (IsActiveRow) Grid.SetActiveRow(null);
            }
        }

        /// <summary>The stand-in shows one band, so rows have no child rows.</summary>
        public bool HasChild()
        {
            return false;
        }

        public IEnumerable<UltraGridChildBand> ChildBands
        {
            get { return Enumerable.Empty<UltraGridChildBand>(); }
        }

        public void Activate()
        {
            Grid?.SetActiveRow(this);
        }

        /// <summary>Removes the row's item from the data source.</summary>
        public bool Delete()
        {
            return Grid != null && Grid.DeleteRows(new[] { this });
        }

        public void Refresh()
        {
            Grid?.InvalidateRow(this);
        }

        public UIElement GetUIElement()
        {
            return Grid?.CreateRowElement(this);
        }

        public void ResolveAppearance(ref AppearanceData appearance, AppearancePropFlags flags)
        {
            UltraGridLayout layout = Band.Layout;
            if (Selected) appearance.Merge(layout.Override.SelectedRowAppearance, flags);
            if (HasAppearance) appearance.Merge(_appearance, flags);
            if (Index % 2 == 1) appearance.Merge(layout.Override.RowAlternateAppearance, flags);
            if (Band.HasOverride) appearance.Merge(Band.Override.RowAppearance, flags);
            appearance.Merge(layout.Override.RowAppearance, flags);
            layout.ResolveDefaults(ref appearance, flags, false);
        }

        public void ResolveCellAppearance(UltraGridColumn column, ref AppearanceData appearance, AppearancePropFlags flags)
        {
            UltraGridCell cell = Cells[column];
            UltraGridLayout layout = Band.Layout;
            if (cell.Selected) appearance.Merge(layout.Override.SelectedCellAppearance, flags);
            if (cell.HasAppearance) appearance.Merge(cell.Appearance, flags);
            if (Selected) appearance.Merge(layout.Override.SelectedRowAppearance, flags);
            if (HasAppearance) appearance.Merge(_appearance, flags);
            if (column.HasCellAppearance) appearance.Merge(column.CellAppearance, flags);
            if (Index % 2 == 1) appearance.Merge(layout.Override.RowAlternateAppearance, flags);
            appearance.Merge(layout.Override.CellAppearance, flags);
            if (Band.HasOverride) appearance.Merge(Band.Override.RowAppearance, flags);
            appearance.Merge(layout.Override.RowAppearance, flags);
            layout.ResolveDefaults(ref appearance, flags, false);
        }
    }

    /// <summary>The filter row; the stand-in shows none, so no row is one.</summary>
    public class UltraGridFilterRow : UltraGridRow
    {
        private UltraGridFilterRow(UltraGridBand band) : base(band, null, -1)
        {
        }
    }

    /// <summary>A group-by row; the stand-in does not group, so no row is one.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        private UltraGridGroupByRow(UltraGridBand band) : base(band, null, -1)
        {
        }
    }

    /// <summary>The child rows of a row in one child band (the stand-in has none).</summary>
    public class UltraGridChildBand
    {
        private UltraGridChildBand()
        {
        }

        public RowsCollection Rows { get; private set; }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly Dictionary<UltraGridColumn, UltraGridCell> _cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }

        public int Count
        {
            get { return Row.Band.Columns.Count; }
        }

        public UltraGridCell this[int index]
        {
            get { return this[Row.Band.Columns[index]]; }
        }

        public UltraGridCell this[string key]
        {
            get { return this[Row.Band.Columns[key]]; }
        }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!_cells.TryGetValue(column, out cell))
                {
                    cell = new UltraGridCell(Row, column);
                    _cells.Add(column, cell);
                }
                return cell;
            }
        }

        internal bool TryGet(UltraGridColumn column, out UltraGridCell cell)
        {
            return _cells.TryGetValue(column, out cell);
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (UltraGridColumn column in Row.Band.Columns.ToList())
            {
                yield return this[column];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A cell: one column of one row.</summary>
    public class UltraGridCell : ISelectableItem
    {
        private Appearance _appearance;
        private Activation _activation = Activation.AllowEdit;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
        public object Tag { get; set; }

        private UltraGrid Grid
        {
            get { return Row.Grid; }
        }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set { _appearance = value; Grid?.InvalidateCell(this); }
        }

        internal bool HasAppearance
        {
            get { return _appearance != null; }
        }

        public Activation Activation
        {
            get { return _activation; }
            set { _activation = value; }
        }

        /// <summary>The strictest of the cell's, row's and column's activation.</summary>
        internal Activation ActivationResolved
        {
            get { return (Activation)Math.Max(Math.Max((int)_activation, (int)Row.Activation), (int)Column.CellActivation); }
        }

        private IValueList _valueList;

        /// <summary>The cell's own value list, else its column's.</summary>
        public IValueList ValueList
        {
            get { return _valueList ?? Column.ValueList; }
            set { _valueList = value; }
        }

        public int Width
        {
            get { return Column.Width; }
        }

        public ColumnStyle StyleResolved
        {
            get
            {
                if (Column.Style != ColumnStyle.Default) return Column.Style;
                if (Column.DataType == typeof(bool)) return ColumnStyle.CheckBox;
                return ValueList != null ? ColumnStyle.DropDownList : ColumnStyle.Edit;
            }
        }

        /// <summary>The value of the column's property of the row's item.</summary>
        public object Value
        {
            get
            {
                // A column with no Property reads as null here, and WriteValue then writes
                // nothing. In Infragistics, an unbound column keeps its cell values in the grid
                // itself.
                PropertyDescriptor property = Column.Property;
                return property != null && Row.ListObject != null ? property.GetValue(Row.ListObject) : null;
            }
            set
            {
                SetValue(value, false);
            }
        }

        /// <summary>The value as shown: through the value list or the column's format.</summary>
        public string Text
        {
            get
            {
                if (IsInEditMode && Grid.EditingControl != null) return Grid.EditingControl.Text;
                return FormatValue(Value);
            }
        }

        internal string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            ValueList list = ValueList as ValueList;
            if (list != null)
            {
                string text = list.GetText(value);
                if (text != null) return text;
            }
            var formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(Column.Format))
            {
                return formattable.ToString(Column.Format, CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public bool Selected
        {
            get { return Grid != null && Grid.Selected.Cells.Contains(this); }
            set
            {
                UltraGrid grid = Grid;
                if (grid == null || Selected == value) return;
                if (value) grid.Selected.Cells.Add(this);
                else grid.Selected.Cells.Remove(this);
            }
        }

        public bool IsInEditMode
        {
            get
            {
                UltraGrid grid = Grid;
                return grid != null && grid.ActiveCell == this && grid.IsCurrentCellInEditMode;
            }
        }

        /// <summary>The selected part of the text being edited.</summary>
        public string SelText
        {
            get
            {
                var textBox = IsInEditMode ? Grid.EditingControl as System.Windows.Forms.TextBoxBase : null;
                return textBox != null ? textBox.SelectedText : string.Empty;
            }
            set
            {
                var textBox = IsInEditMode ? Grid.EditingControl as System.Windows.Forms.TextBoxBase : null;
                if (textBox != null) textBox.SelectedText = value;
            }
        }

        /// <summary>Whether the cell's value-list drop-down is open.</summary>
        public bool DroppedDown
        {
            get { return Grid != null && Grid.IsDroppedDown(this); }
            set { Grid?.SetDroppedDown(this, value); }
        }

        /// <summary>Writes <paramref name="value"/> into the row's item, raising BeforeCellUpdate and AfterCellUpdate.</summary>
        public bool SetValue(object value, bool storeInUndo)
        {
            UltraGrid grid = Grid;
            // The storeInUndo argument is ignored, and the stub keeps no undo history. In
            // Infragistics, this flag decides whether the change is recorded so that it can be
            // undone.
            return grid != null ? grid.UpdateCell(this, value) : WriteValue(value);
        }

        /// <summary>Writes <paramref name="value"/> into the row's item; raises the update events only when <paramref name="raiseEvents"/> is set.</summary>
        public bool SetValue(object value, bool storeInUndo, bool raiseEvents)
        {
            if (raiseEvents) return SetValue(value, storeInUndo);
            bool written = WriteValue(value);
            Grid?.InvalidateCell(this);
            return written;
        }

        internal bool WriteValue(object value)
        {
            PropertyDescriptor property = Column.Property;
            if (property == null || property.IsReadOnly || Row.ListObject == null) return false;
            property.SetValue(Row.ListObject, ConvertValue(value, property.PropertyType));
            var editable = Row.ListObject as IEditableObject;
            if (editable != null) editable.EndEdit();
            return true;
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(object) || target.IsInstanceOfType(value)) return value;
            if (value is string && ((string)value).Length == 0 && target != typeof(string)) return DBNull.Value;
            TypeConverter converter = TypeDescriptor.GetConverter(target);
            if (converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        public void Activate()
        {
            Grid?.SetActiveCell(this);
        }

        public UIElement GetUIElement()
        {
            return Grid?.CreateCellElement(this);
        }

        public UIElement GetUIElement(RowScrollRegion rowScrollRegion, ColScrollRegion colScrollRegion)
        {
            // Both scroll regions are ignored, and the element is built for the grid's single
            // view. In Infragistics, the element returned is the one inside the given row and
            // column scroll regions.
            return GetUIElement();
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>The filter row's cell; the stand-in shows no filter row, so no cell is one.</summary>
    public class UltraGridFilterCell : UltraGridCell
    {
        private UltraGridFilterCell(UltraGridRow row, UltraGridColumn column) : base(row, column)
        {
        }
    }

    /// <summary>A list of selected items kept in step with the grid's view.</summary>
    public abstract class SelectedItemsCollection<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> _items = new List<T>();

        internal SelectedItemsCollection(UltraGrid grid)
        {
            Grid = grid;
        }

        internal UltraGrid Grid { get; private set; }

        /// <summary>The selected items, as an array of the item type.</summary>
        public object[] All
        {
            get { return _items.ToArray(); }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(T item)
        {
            if (item == null || _items.Contains(item)) return;
            _items.Add(item);
            Grid.OnSelectionChangedInCode(typeof(T));
        }

        public void AddRange(T[] items)
        {
            bool changed = false;
            foreach (T item in items)
            {
                if (item != null && !_items.Contains(item))
                {
                    _items.Add(item);
                    changed = true;
                }
            }
            if (changed) Grid.OnSelectionChangedInCode(typeof(T));
        }

        public void Remove(T item)
        {
            if (_items.Remove(item)) Grid.OnSelectionChangedInCode(typeof(T));
        }

        public void Clear()
        {
            if (_items.Count == 0) return;
            _items.Clear();
            Grid.OnSelectionChangedInCode(typeof(T));
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(T[] array, int index)
        {
            _items.CopyTo(array, index);
        }

        /// <summary>Replaces the items without telling the grid (the grid's view changed them).</summary>
        internal bool SetFromView(IEnumerable<T> items)
        {
            List<T> list = items.ToList();
            if (list.Count == _items.Count && list.All(_items.Contains)) return false;
            _items.Clear();
            _items.AddRange(list);
            return true;
        }

        internal void RemoveWhere(Predicate<T> match)
        {
            _items.RemoveAll(match);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class SelectedRowsCollection : SelectedItemsCollection<UltraGridRow>
    {
        internal SelectedRowsCollection(UltraGrid grid) : base(grid)
        {
        }
    }

    public class SelectedCellsCollection : SelectedItemsCollection<UltraGridCell>
    {
        internal SelectedCellsCollection(UltraGrid grid) : base(grid)
        {
        }
    }

    public class SelectedColsCollection : SelectedItemsCollection<ColumnHeader>
    {
        internal SelectedColsCollection(UltraGrid grid) : base(grid)
        {
        }
    }

    /// <summary>What the grid has selected: rows, cells and columns (by header).</summary>
    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Rows = new SelectedRowsCollection(grid);
            Cells = new SelectedCellsCollection(grid);
            Columns = new SelectedColsCollection(grid);
        }

        public SelectedRowsCollection Rows { get; private set; }
        public SelectedCellsCollection Cells { get; private set; }
        public SelectedColsCollection Columns { get; private set; }
    }
}
