// Stand-in for the Infragistics WinForms grid control (Infragistics.Win.UltraWinGrid.UltraGrid).
// It is a DataGridView in virtual mode: the rows and columns come from the data source (a
// DataTable/DataView/DataSet member, a list or an UltraDataSource), cells show their values
// through the layout's appearances, edits are written back to the data source, and the grid's own
// events (cell updates, clicks, selection, activation, scrolling, column moves) are raised.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : DataGridView, ISelectionManager
    {
        private readonly UltraGridLayout _layout;
        private readonly RowsCollection _rows;
        private readonly Selected _selected;
        private readonly List<UltraGridRow> _visibleRows = new List<UltraGridRow>();
        private readonly Dictionary<UltraGridRow, int> _viewIndex = new Dictionary<UltraGridRow, int>();
        private object _dataSource;
        private string _dataMember = string.Empty;
        private IList _list;
        private IBindingList _bindingList;
        private bool _structureDirty;
        private bool _rebuildQueued;
        private bool _syncing;
        private bool _syncingSelection;
        private UltraGridRow _activeRow;
        private UltraGridCell _activeCell;
        private UIElement _lastElement;
        private object _lastElementContext;
        private Point _mouseDownPoint;
        private bool _selectionDragPending;
        private ContextMenuStrip _dropDown;
        private UltraGridCell _dropDownCell;
        private RowScrollRegion _rowScrollRegion;
        private ColScrollRegion _colScrollRegion;

        public UltraGrid()
        {
            VirtualMode = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AutoGenerateColumns = false;
            EnableHeadersVisualStyles = false;
            BackgroundColor = SystemColors.Window;
            _layout = new UltraGridLayout(this);
            _rows = new RowsCollection(_layout.Bands[0]);
            _selected = new Selected(this);
            KeyActionMappings = new GridKeyActionMappings();
        }

        #region Public members

        public UltraGridLayout DisplayLayout
        {
            get { return _layout; }
        }

        /// <summary>The rows of the first band, in the order shown.</summary>
        public new RowsCollection Rows
        {
            get { return _rows; }
        }

        public Selected Selected
        {
            get { return _selected; }
        }

        public GridKeyActionMappings KeyActionMappings { get; private set; }

        public IUIElementCreationFilter CreationFilter { get; set; }

        public IUIElementDrawFilter DrawFilter { get; set; }

        public ISelectionStrategyFilter SelectionStrategyFilter { get; set; }

        /// <summary>
        /// The stub stores this value but never reads it. In Infragistics, it controls how alpha
        /// levels are applied when the grid is drawn.
        /// </summary>
        public AlphaBlendMode AlphaBlendMode { get; set; }

        [DefaultValue(null)]
        public new object DataSource
        {
            get { return _dataSource; }
            set { SetDataBinding(value, _dataMember); }
        }

        [DefaultValue("")]
        public new string DataMember
        {
            get { return _dataMember; }
            set
            {
                value = value ?? string.Empty;
                if (_dataMember == value) return;
                if (_dataSource == null) _dataMember = value;
                else SetDataBinding(_dataSource, value);
            }
        }

        public UltraGridRow ActiveRow
        {
            get { return _activeRow; }
            set { SetActiveRow(value); }
        }

        public UltraGridCell ActiveCell
        {
            get { return _activeCell; }
            set { SetActiveCell(value); }
        }

        public UltraGridState CurrentState
        {
            // Only the InEdit flag is ever reported here. In Infragistics, the state also carries
            // flags such as whether there is an active row or cell, and key action mappings test
            // those flags.
            get { return IsCurrentCellInEditMode ? UltraGridState.InEdit : UltraGridState.None; }
        }

        public RowScrollRegion ActiveRowScrollRegion
        {
            get { return _rowScrollRegion ?? (_rowScrollRegion = new RowScrollRegion(this)); }
        }

        public ColScrollRegion ActiveColScrollRegion
        {
            get { return _colScrollRegion ?? (_colScrollRegion = new ColScrollRegion(this)); }
        }

        public event EventHandler AfterCellActivate;
        public event CellEventHandler AfterCellListCloseUp;
        public event CellEventHandler AfterCellUpdate;
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        public event AfterUltraGridPerformActionEventHandler AfterPerformAction;
        public event EventHandler AfterRowActivate;
        public event AfterRowFilterChangedEventHandler AfterRowFilterChanged;
        public event RowScrollRegionEventHandler AfterRowRegionScroll;
        public event RowEventHandler AfterRowResize;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event CancelableCellEventHandler BeforeCellActivate;
        public event CancelableCellEventHandler BeforeCellListDropDown;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event BeforeColPosChangedEventHandler BeforeColPosChanged;
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public event RowEventHandler BeforeRowActivate;
        public event ClickCellEventHandler ClickCell;
        public event DoubleClickHeaderEventHandler DoubleClickHeader;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializePrintEventHandler InitializePrint;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;
        public event CancelEventHandler SelectionDrag;

        /// <summary>Binds the grid to <paramref name="dataSource"/> (and its list <paramref name="dataMember"/>).</summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            _dataSource = dataSource;
            _dataMember = dataMember ?? string.Empty;
            Bind();
        }

        public bool PerformAction(UltraGridAction action)
        {
            return PerformAction(action, false, false);
        }

        /// <summary>
        /// The shift and control arguments are ignored in this stub. In Infragistics, they make the
        /// action behave as if those modifier keys were held, for example to extend a selection.
        /// </summary>
        public bool PerformAction(UltraGridAction action, bool shift, bool control)
        {
            bool done = DoAction(action);
            AfterPerformAction?.Invoke(this, new AfterUltraGridPerformActionEventArgs(action));
            return done;
        }

        /// <summary>Removes the selected rows' items from the data source (unless deleting is off).</summary>
        public void DeleteSelectedRows()
        {
            // This stub raises no BeforeRowsDeleted event and shows no confirmation. In
            // Infragistics, deleting the selected rows raises BeforeRowsDeleted, and by default a
            // prompt asks the user to confirm.
            if (_layout.Override.AllowDelete == DefaultableBoolean.False) return;
            DeleteRows(_selected.Rows.ToArray());
        }

        #endregion

        #region Data binding

        private void Bind()
        {
            if (_bindingList != null) _bindingList.ListChanged -= OnListChanged;
            _bindingList = null;
            _list = null;
            PropertyDescriptorCollection properties = PropertyDescriptorCollection.Empty;
            if (_dataSource != null)
            {
                try
                {
                    _list = ListBindingHelper.GetList(_dataSource, _dataMember) as IList;
                }
                catch (ArgumentException)
                {
                    // A member the source does not have: the source's own list is bound below.
                }
                if (_list == null) _list = ListBindingHelper.GetList(_dataSource) as IList;
                properties = ListBindingHelper.GetListItemProperties((object)_list ?? _dataSource);
            }
            _bindingList = _list as IBindingList;
            if (_bindingList != null) _bindingList.ListChanged += OnListChanged;

            _syncing = true;
            try
            {
                _selected.Rows.RemoveWhere(r => true);
                _selected.Cells.RemoveWhere(c => true);
                _selected.Columns.RemoveWhere(c => true);
                _activeRow = null;
                _activeCell = null;
                _layout.Bands[0].Columns.SetBoundColumns(properties);
                RebuildRows();
            }
            finally
            {
                _syncing = false;
            }
            if (_dataSource != null) InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(_layout));
            _structureDirty = true;
            EnsureView();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                    if (e.NewIndex >= 0 && e.NewIndex < _rows.Count)
                    {
                        UltraGridRow row = _rows.List.Find(r => r.ListIndex == e.NewIndex);
                        if (row != null) InvalidateRow(row);
                    }
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    _layout.Bands[0].Columns.SetBoundColumns(ListBindingHelper.GetListItemProperties(_list));
                    RebuildRows();
                    OnStructureChanged();
                    break;
                default:
                    RebuildRows();
                    OnRowsChanged();
                    break;
            }
        }

        /// <summary>What identifies a list item across list changes.</summary>
        private static object KeyOf(object item)
        {
            var rowView = item as DataRowView;
            return rowView != null ? rowView.Row : item;
        }

        /// <summary>Makes a row for each list item, keeping the rows (and their settings) of items that stay.</summary>
        private void RebuildRows()
        {
            var old = new Dictionary<object, UltraGridRow>();
            foreach (UltraGridRow row in _rows.List)
            {
                object key = row.ListObject != null ? KeyOf(row.ListObject) : null;
                if (key != null && !old.ContainsKey(key)) old.Add(key, row);
            }
            _rows.List.Clear();
            if (_list != null)
            {
                for (int i = 0; i < _list.Count; i++)
                {
                    object item = _list[i];
                    UltraGridRow row;
                    object key = item != null ? KeyOf(item) : null;
                    if (key != null && old.TryGetValue(key, out row))
                    {
                        old.Remove(key);
                        row.ListObject = item;
                        row.ListIndex = i;
                    }
                    else
                    {
                        row = new UltraGridRow(_layout.Bands[0], item, i);
                    }
                    _rows.List.Add(row);
                }
            }
            foreach (UltraGridRow gone in old.Values)
            {
                gone.IndexValue = -1;
            }
            _selected.Rows.RemoveWhere(r => r.Index < 0 && !_rows.List.Contains(r));
            _selected.Cells.RemoveWhere(c => !_rows.List.Contains(c.Row));
            if (_activeRow != null && !_rows.List.Contains(_activeRow))
            {
                _activeRow = null;
                _activeCell = null;
            }
            SortRows();
        }

        private void SortRows()
        {
            List<UltraGridColumn> sorted = _layout.Bands[0].SortedColumns.ToList();
            if (sorted.Count > 0)
            {
                IOrderedEnumerable<UltraGridRow> ordered = null;
                foreach (UltraGridColumn column in sorted)
                {
                    UltraGridColumn c = column;
                    Func<UltraGridRow, object> key = r => r.Cells[c].Value;
                    bool descending = c.SortIndicator == SortIndicator.Descending;
                    if (ordered == null) ordered = descending ? _rows.List.OrderByDescending(key, ValueComparer.Instance) : _rows.List.OrderBy(key, ValueComparer.Instance);
                    else ordered = descending ? ordered.ThenByDescending(key, ValueComparer.Instance) : ordered.ThenBy(key, ValueComparer.Instance);
                }
                List<UltraGridRow> result = ordered.ToList();
                _rows.List.Clear();
                _rows.List.AddRange(result);
            }
            else
            {
                _rows.List.Sort((a, b) => a.ListIndex.CompareTo(b.ListIndex));
            }
            _rows.Renumber();
        }

        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                bool xNull = x == null || x == DBNull.Value, yNull = y == null || y == DBNull.Value;
                if (xNull || yNull) return xNull == yNull ? 0 : xNull ? -1 : 1;
                if (x.GetType() == y.GetType() && x is IComparable) return ((IComparable)x).CompareTo(y);
                return string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCulture);
            }
        }

        internal bool DeleteRows(IEnumerable<UltraGridRow> rows)
        {
            if (_list == null) return false;
            bool deleted = false;
            foreach (UltraGridRow row in rows.Where(r => r.Index >= 0).OrderByDescending(r => r.ListIndex).ToList())
            {
                var rowView = row.ListObject as DataRowView;
                if (rowView != null)
                {
                    rowView.Delete();
                    deleted = true;
                }
                else if (!_list.IsFixedSize && !_list.IsReadOnly && row.ListIndex < _list.Count)
                {
                    _list.RemoveAt(row.ListIndex);
                    deleted = true;
                }
            }
            if (deleted && _bindingList == null)
            {
                RebuildRows();
                OnRowsChanged();
            }
            return deleted;
        }

        #endregion

        #region Keeping the view in step

        /// <summary>Columns, their look or the layout's rules changed: the view's columns are built again
        /// once the current work is done (or at once when something needs the view).</summary>
        internal void OnStructureChanged()
        {
            if (_layout == null || _rows == null) return;
            _structureDirty = true;
            if (_rebuildQueued || !IsHandleCreated || IsDisposed) return;
            _rebuildQueued = true;
            BeginInvoke(new Action(EnsureView));
        }

        /// <summary>Builds the view's columns and rows again if the layout changed since the last build.</summary>
        internal void EnsureView()
        {
            _rebuildQueued = false;
            if (!_structureDirty || _syncing || IsDisposed) return;
            _structureDirty = false;
            _syncing = true;
            try
            {
                // The columns go first: a selection mode can clash with the old columns' sort modes.
                RowCount = 0;
                base.Columns.Clear();
                ApplyOverride();
                BuildViewColumns();
                BuildVisibleRows();
            }
            finally
            {
                _syncing = false;
            }
            RestoreCurrentCell();
            PushSelectionToView();
            Invalidate();
        }

        /// <summary>Rows were added, removed, hidden or sorted: show them again.</summary>
        internal void OnRowsChanged()
        {
            if (_layout == null || _rows == null) return;
            if (_syncing)
            {
                _structureDirty = true;
                return;
            }
            _syncing = true;
            try
            {
                BuildVisibleRows();
            }
            finally
            {
                _syncing = false;
            }
            RestoreCurrentCell();
            PushSelectionToView();
            Invalidate();
        }

        /// <summary>Puts the view's current cell back on the active cell (or row) after a rebuild.</summary>
        private void RestoreCurrentCell()
        {
            UltraGridRow row = _activeCell != null ? _activeCell.Row : _activeRow;
            int index;
            if (row == null || !_viewIndex.TryGetValue(row, out index) || index >= RowCount) return;
            DataGridViewColumn column = _activeCell != null ? ViewColumnOf(_activeCell.Column) : null;
            int columnIndex = column != null ? column.Index : FirstDisplayedColumnIndex();
            if (columnIndex < 0) return;
            _syncing = true;
            try
            {
                CurrentCell = base[columnIndex, index];
            }
            catch (InvalidOperationException)
            {
                // The view is busy (editing or laying out); the current cell stays where it is.
            }
            finally
            {
                _syncing = false;
            }
        }

        internal void OnSortChanged()
        {
            if (_rows == null) return;
            SortRows();
            OnStructureChanged();
        }

        internal void OnColumnWidthChanged(UltraGridColumn column)
        {
            if (_syncing) return;
            DataGridViewColumn viewColumn = ViewColumnOf(column);
            if (viewColumn != null && viewColumn.Width != column.Width)
            {
                _syncing = true;
                try
                {
                    viewColumn.Width = column.Width;
                }
                finally
                {
                    _syncing = false;
                }
            }
        }

        internal void OnRowHeightSet(UltraGridRow row)
        {
            int index;
            if (_syncing || !_viewIndex.TryGetValue(row, out index)) return;
            _syncing = true;
            try
            {
                base.Rows[index].Height = Math.Max(base.Rows[index].MinimumHeight, row.Height);
            }
            finally
            {
                _syncing = false;
            }
        }

        internal void OnItemSelectedChanged(ColumnHeader header)
        {
            if (header.Selected) _selected.Columns.Add(header);
            else _selected.Columns.Remove(header);
        }

        private void ApplyOverride()
        {
            UltraGridOverride o = _layout.Override;
            ReadOnly = o.AllowUpdate == DefaultableBoolean.False;
            RowHeadersVisible = o.RowSelectors != DefaultableBoolean.False;
            if (o.RowSelectorWidth > 0) RowHeadersWidth = Math.Max(4, o.RowSelectorWidth);
            AllowUserToOrderColumns = o.AllowColMoving != AllowColMoving.NotAllowed;
            AllowUserToResizeRows = o.RowSizing != RowSizing.Fixed && o.RowSizing != RowSizing.AutoFixed;
            if (o.DefaultRowHeight > 0) RowTemplate.Height = o.DefaultRowHeight;

            DataGridViewSelectionMode mode;
            if (o.HeaderClickAction == HeaderClickAction.Select) mode = DataGridViewSelectionMode.ColumnHeaderSelect;
            else if (o.CellClickAction == CellClickAction.RowSelect) mode = DataGridViewSelectionMode.FullRowSelect;
            else mode = DataGridViewSelectionMode.RowHeaderSelect;
            SelectionMode = mode;
            SelectType type = mode == DataGridViewSelectionMode.FullRowSelect ? o.SelectTypeRow : o.SelectTypeCell;
            MultiSelect = type != SelectType.Single && type != SelectType.SingleAutoDrag && type != SelectType.None;

            ClipboardCopyMode = (o.AllowMultiCellOperations & AllowMultiCellOperation.CopyWithHeaders) != 0
                ? DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText
                : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

            DataGridViewCellStyle headerStyle = ColumnHeadersDefaultCellStyle;
            var header = new AppearanceData();
            header.Merge(o.HeaderAppearance, AppearancePropFlags.AllRender);
            _layout.ResolveDefaults(ref header, AppearancePropFlags.AllRender, true);
            headerStyle.BackColor = header.BackColor;
            headerStyle.ForeColor = header.ForeColor;
            headerStyle.Font = header.FontData.CreateFont(Font);
            headerStyle.WrapMode = o.WrapHeaderText == DefaultableBoolean.True ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
            ColumnHeadersHeightSizeMode = o.WrapHeaderText == DefaultableBoolean.True
                ? DataGridViewColumnHeadersHeightSizeMode.AutoSize
                : DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            RowHeadersDefaultCellStyle.BackColor = o.RowSelectorAppearance.BackColor.IsEmpty ? SystemColors.Control : o.RowSelectorAppearance.BackColor;
            BackgroundColor = _layout.Appearance.BackColor.IsEmpty || _layout.Appearance.BackColor.A < 255 ? SystemColors.Window : _layout.Appearance.BackColor;
        }

        private void BuildViewColumns()
        {
            UltraGridOverride o = _layout.Override;
            bool sortOnClick = o.HeaderClickAction == HeaderClickAction.SortMulti || o.HeaderClickAction == HeaderClickAction.SortSingle;
            IEnumerable<UltraGridColumn> shown = _layout.Bands[0].Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePositionValue).ThenBy(c => c.Index).ToList();
            var viewColumns = new List<DataGridViewColumn>();
            foreach (UltraGridColumn column in shown)
            {
                DataGridViewColumn viewColumn;
                ColumnStyle style = column.Style != ColumnStyle.Default ? column.Style : column.DataType == typeof(bool) ? ColumnStyle.CheckBox : ColumnStyle.Default;
                if (style == ColumnStyle.CheckBox || style == ColumnStyle.TriStateCheckBox)
                {
                    viewColumn = new DataGridViewCheckBoxColumn { ThreeState = style == ColumnStyle.TriStateCheckBox };
                }
                else
                {
                    viewColumn = new DataGridViewTextBoxColumn();
                }
                viewColumn.Name = column.Key;
                viewColumn.HeaderText = column.Header.Caption ?? column.Key;
                viewColumn.Width = column.Width;
                viewColumn.Tag = column;
                viewColumn.SortMode = sortOnClick ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
                viewColumn.ReadOnly = column.CellActivation != Activation.AllowEdit;
                if (column.Header.HasAppearance)
                {
                    Appearance a = column.Header.Appearance;
                    if (!a.BackColor.IsEmpty) viewColumn.HeaderCell.Style.BackColor = a.BackColor;
                    if (!a.ForeColor.IsEmpty) viewColumn.HeaderCell.Style.ForeColor = a.ForeColor;
                }
                viewColumns.Add(viewColumn);
            }
            base.Columns.AddRange(viewColumns.ToArray());
            foreach (DataGridViewColumn viewColumn in viewColumns)
            {
                var column = (UltraGridColumn)viewColumn.Tag;
                if (viewColumn.SortMode == DataGridViewColumnSortMode.Programmatic)
                {
                    viewColumn.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
                        : column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
                }
            }
        }

        private void BuildVisibleRows()
        {
            _visibleRows.Clear();
            _viewIndex.Clear();
            foreach (UltraGridRow row in _rows)
            {
                if (!row.IsVisible) continue;
                _viewIndex[row] = _visibleRows.Count;
                _visibleRows.Add(row);
            }
            if (base.Columns.Count == 0)
            {
                RowCount = 0;
                return;
            }
            RowCount = _visibleRows.Count;
        }

        private DataGridViewColumn ViewColumnOf(UltraGridColumn column)
        {
            foreach (DataGridViewColumn viewColumn in base.Columns)
            {
                if (viewColumn.Tag == column) return viewColumn;
            }
            return null;
        }

        private UltraGridColumn ColumnAt(int viewColumnIndex)
        {
            return viewColumnIndex >= 0 && viewColumnIndex < base.Columns.Count ? base.Columns[viewColumnIndex].Tag as UltraGridColumn : null;
        }

        private UltraGridRow RowAt(int viewRowIndex)
        {
            return viewRowIndex >= 0 && viewRowIndex < _visibleRows.Count ? _visibleRows[viewRowIndex] : null;
        }

        private UltraGridCell CellAt(int viewColumnIndex, int viewRowIndex)
        {
            UltraGridRow row = RowAt(viewRowIndex);
            UltraGridColumn column = ColumnAt(viewColumnIndex);
            return row != null && column != null ? row.Cells[column] : null;
        }

        /// <summary>The row's position among the rows shown, or -1.</summary>
        internal int VisibleIndexOf(UltraGridRow row)
        {
            EnsureView();
            int index;
            return _viewIndex.TryGetValue(row, out index) ? index : -1;
        }

        internal void InvalidateRow(UltraGridRow row)
        {
            int index;
            if (_viewIndex.TryGetValue(row, out index) && index < RowCount) InvalidateRow(index);
        }

        internal void InvalidateCell(UltraGridCell cell)
        {
            int index;
            DataGridViewColumn viewColumn = ViewColumnOf(cell.Column);
            if (viewColumn != null && _viewIndex.TryGetValue(cell.Row, out index) && index < RowCount) InvalidateCell(viewColumn.Index, index);
        }

        #endregion

        #region Activation, selection and scrolling

        internal void SetActiveRow(UltraGridRow row)
        {
            EnsureView();
            if (row == null)
            {
                CurrentCell = null;
                UpdateActive(null, null);
                return;
            }
            int index;
            if (_viewIndex.TryGetValue(row, out index))
            {
                int column = CurrentCell != null ? CurrentCell.ColumnIndex : FirstDisplayedColumnIndex();
                if (column >= 0) CurrentCell = base[column, index];
            }
            UpdateActive(row, _activeCell != null && _activeCell.Row == row ? _activeCell : null);
        }

        internal void SetActiveCell(UltraGridCell cell)
        {
            EnsureView();
            if (cell == null)
            {
                CurrentCell = null;
                UpdateActive(_activeRow, null);
                return;
            }
            int index;
            DataGridViewColumn viewColumn = ViewColumnOf(cell.Column);
            if (viewColumn != null && _viewIndex.TryGetValue(cell.Row, out index)) CurrentCell = base[viewColumn.Index, index];
            UpdateActive(cell.Row, cell);
        }

        private int FirstDisplayedColumnIndex()
        {
            DataGridViewColumn first = base.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return first != null ? first.Index : -1;
        }

        private void UpdateActive(UltraGridRow row, UltraGridCell cell)
        {
            bool rowChanged = row != _activeRow;
            bool cellChanged = cell != _activeCell;
            if (rowChanged && row != null) BeforeRowActivate?.Invoke(this, new RowEventArgs(row));
            _activeRow = row;
            _activeCell = cell;
            if (rowChanged) AfterRowActivate?.Invoke(this, EventArgs.Empty);
            if (cellChanged && cell != null) AfterCellActivate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The project changed the selection: show it.</summary>
        internal void OnSelectionChangedInCode(Type type)
        {
            PushSelectionToView();
        }

        private void PushSelectionToView()
        {
            if (_syncingSelection || _syncing) return;
            _syncingSelection = true;
            try
            {
                ClearSelection();
                int index;
                foreach (UltraGridRow row in _selected.Rows)
                {
                    if (_viewIndex.TryGetValue(row, out index) && index < RowCount) base.Rows[index].Selected = true;
                }
                foreach (UltraGridCell cell in _selected.Cells)
                {
                    DataGridViewColumn viewColumn = ViewColumnOf(cell.Column);
                    if (viewColumn != null && _viewIndex.TryGetValue(cell.Row, out index) && index < RowCount) base[viewColumn.Index, index].Selected = true;
                }
                if (SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect || SelectionMode == DataGridViewSelectionMode.FullColumnSelect)
                {
                    foreach (ColumnHeader header in _selected.Columns)
                    {
                        DataGridViewColumn viewColumn = ViewColumnOf(header.Column);
                        if (viewColumn != null) viewColumn.Selected = true;
                    }
                }
                foreach (ColumnHeader header in _layout.Bands[0].Columns.Select(c => c.Header))
                {
                    header.SetSelectedValue(_selected.Columns.Contains(header));
                }
            }
            catch (InvalidOperationException)
            {
                // The view's selection mode cannot show this kind of item.
            }
            finally
            {
                _syncingSelection = false;
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_syncingSelection || _syncing) return;
            var rows = new List<UltraGridRow>();
            foreach (DataGridViewRow viewRow in SelectedRows)
            {
                UltraGridRow row = RowAt(viewRow.Index);
                if (row != null) rows.Add(row);
            }
            var headers = new List<ColumnHeader>();
            foreach (DataGridViewColumn viewColumn in SelectedColumns)
            {
                UltraGridColumn column = viewColumn.Tag as UltraGridColumn;
                if (column != null) headers.Add(column.Header);
            }
            var cells = new List<UltraGridCell>();
            foreach (DataGridViewCell viewCell in SelectedCells)
            {
                if (viewCell.OwningRow.Selected || viewCell.OwningColumn.Selected) continue;
                UltraGridCell cell = CellAt(viewCell.ColumnIndex, viewCell.RowIndex);
                if (cell != null) cells.Add(cell);
            }
            if (!MultiSelect || !AllowsDiscontiguous())
            {
                // A strategy without gaps keeps only the last run of rows.
                rows = ContiguousTail(rows);
            }
            bool rowsChanged = _selected.Rows.SetFromView(rows);
            bool cellsChanged = _selected.Cells.SetFromView(cells);
            bool columnsChanged = _selected.Columns.SetFromView(headers);
            foreach (ColumnHeader header in _layout.Bands[0].Columns.Select(c => c.Header))
            {
                header.SetSelectedValue(headers.Contains(header));
            }
            if (rowsChanged) AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
            if (cellsChanged) AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(UltraGridCell)));
            if (columnsChanged) AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(ColumnHeader)));
        }

        private bool AllowsDiscontiguous()
        {
            if (SelectionStrategyFilter == null || _visibleRows.Count == 0) return true;
            ISelectionStrategy strategy = SelectionStrategyFilter.GetSelectionStrategy(_visibleRows[0]);
            return strategy == null || strategy.IsDiscontiguousAllowed;
        }

        private List<UltraGridRow> ContiguousTail(List<UltraGridRow> rows)
        {
            if (rows.Count < 2) return rows;
            List<UltraGridRow> ordered = rows.OrderBy(r => _viewIndex[r]).ToList();
            int end = ordered.Count - 1;
            int start = end;
            while (start > 0 && _viewIndex[ordered[start - 1]] == _viewIndex[ordered[start]] - 1) start--;
            if (start == 0) return rows;
            List<UltraGridRow> kept = ordered.GetRange(start, end - start + 1);
            _syncingSelection = true;
            try
            {
                foreach (UltraGridRow dropped in ordered.Take(start))
                {
                    base.Rows[_viewIndex[dropped]].Selected = false;
                }
            }
            finally
            {
                _syncingSelection = false;
            }
            return kept;
        }

        internal UltraGridRow FirstDisplayedRow
        {
            get
            {
                EnsureView();
                return RowAt(FirstDisplayedScrollingRowIndex);
            }
        }

        /// <summary>The rows on screen, top to bottom.</summary>
        internal IEnumerable<UltraGridRow> DisplayedRows()
        {
            EnsureView();
            int first = FirstDisplayedScrollingRowIndex;
            if (first < 0) return Enumerable.Empty<UltraGridRow>();
            int count = DisplayedRowCount(true);
            return _visibleRows.Skip(first).Take(count).ToList();
        }

        internal void ScrollRowIntoView(UltraGridRow row)
        {
            EnsureView();
            int index;
            if (row == null || !_viewIndex.TryGetValue(row, out index) || index >= RowCount) return;
            int first = FirstDisplayedScrollingRowIndex;
            int count = DisplayedRowCount(false);
            if (first < 0 || index < first) FirstDisplayedScrollingRowIndex = index;
            else if (index >= first + count) FirstDisplayedScrollingRowIndex = Math.Max(0, index - Math.Max(1, count) + 1);
        }

        internal void ScrollRowToTop(UltraGridRow row)
        {
            EnsureView();
            int index;
            if (_viewIndex.TryGetValue(row, out index) && index < RowCount) FirstDisplayedScrollingRowIndex = index;
        }

        internal void ScrollRows(RowScrollAction action)
        {
            EnsureView();
            if (RowCount == 0) return;
            int first = Math.Max(0, FirstDisplayedScrollingRowIndex);
            int page = Math.Max(1, DisplayedRowCount(false));
            switch (action)
            {
                case RowScrollAction.LineUp: first--; break;
                case RowScrollAction.LineDown: first++; break;
                case RowScrollAction.PageUp: first -= page; break;
                case RowScrollAction.PageDown: first += page; break;
                case RowScrollAction.Top: first = 0; break;
                default: first = RowCount - 1; break;
            }
            FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(RowCount - 1, first));
        }

        internal void ScrollColumnIntoView(UltraGridColumn column)
        {
            EnsureView();
            DataGridViewColumn viewColumn = column != null ? ViewColumnOf(column) : null;
            if (viewColumn == null || viewColumn.Displayed) return;
            FirstDisplayedScrollingColumnIndex = viewColumn.Index;
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                AfterRowRegionScroll?.Invoke(this, new RowScrollRegionEventArgs(ActiveRowScrollRegion));
            }
        }

        #endregion

        #region Cells: values, look and editing

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            UltraGridCell cell = CellAt(e.ColumnIndex, e.RowIndex);
            if (cell == null) return;
            if (base.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                object value = cell.Value;
                e.Value = value == null || value == DBNull.Value ? (object)false : value;
            }
            else
            {
                e.Value = cell.Text;
            }
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            UltraGridCell cell = CellAt(e.ColumnIndex, e.RowIndex);
            if (cell != null) UpdateCell(cell, e.Value);
        }

        /// <summary>Writes a new value into a cell, raising BeforeCellUpdate (which may refuse it) and AfterCellUpdate.</summary>
        internal bool UpdateCell(UltraGridCell cell, object value)
        {
            var before = new BeforeCellUpdateEventArgs(cell, value);
            BeforeCellUpdate?.Invoke(this, before);
            if (before.Cancel) return false;
            bool written = cell.WriteValue(value);
            if (written) AfterCellUpdate?.Invoke(this, new CellEventArgs(cell));
            InvalidateCell(cell);
            return written;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            UltraGridRow row = RowAt(e.RowIndex);
            UltraGridColumn column = ColumnAt(e.ColumnIndex);
            if (row == null || column == null) return;
            var appearance = new AppearanceData();
            row.ResolveCellAppearance(column, ref appearance, AppearancePropFlags.AllRender);
            e.CellStyle.BackColor = appearance.BackColor;
            e.CellStyle.ForeColor = appearance.ForeColor;
            e.CellStyle.Font = appearance.FontData.CreateFont(e.CellStyle.Font ?? Font);
            Appearance selected = _layout.Override.SelectedRowAppearance;
            if (!selected.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = selected.BackColor;
            if (!selected.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = selected.ForeColor;
            HAlign align = HAlign.Default;
            UltraGridCell cell;
            if (row.HasCells && row.Cells.TryGet(column, out cell) && cell.HasAppearance) align = cell.Appearance.TextHAlign;
            if (align == HAlign.Default && column.HasCellAppearance) align = column.CellAppearance.TextHAlign;
            if (align == HAlign.Default) align = _layout.Override.CellAppearance.TextHAlign;
            if (align == HAlign.Right) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            else if (align == HAlign.Center) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            else if (align == HAlign.Left) e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            UltraGridCell cell = CellAt(e.ColumnIndex, e.RowIndex);
            if (cell != null && (cell.ActivationResolved != Activation.AllowEdit || _layout.Override.AllowUpdate == DefaultableBoolean.False))
            {
                e.Cancel = true;
            }
            else if (cell != null && cell.ValueList != null)
            {
                // Value-list cells are edited by picking from their list.
                e.Cancel = true;
                ShowValueList(cell);
            }
            base.OnCellBeginEdit(e);
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            if (!IsCurrentCellInEditMode) return;
            var args = new BeforeExitEditModeEventArgs();
            BeforeExitEditMode?.Invoke(this, args);
            if (args.Cancel) e.Cancel = true;
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            base.OnDataError(false, e);
        }

        private void ShowValueList(UltraGridCell cell)
        {
            var list = cell.ValueList as ValueList;
            if (list == null) return;
            var before = new CancelableCellEventArgs(cell);
            BeforeCellListDropDown?.Invoke(this, before);
            if (before.Cancel) return;
            DataGridViewColumn viewColumn = ViewColumnOf(cell.Column);
            int index;
            if (viewColumn == null || !_viewIndex.TryGetValue(cell.Row, out index)) return;
            Rectangle bounds = GetCellDisplayRectangle(viewColumn.Index, index, false);
            _dropDown?.Close();
            var menu = new ContextMenuStrip();
            object current = cell.Value;
            for (int i = 0; i < list.ItemCount; i++)
            {
                ValueListItem item = list.ValueListItems[i];
                int itemIndex = i;
                var menuItem = new ToolStripMenuItem(item.ToString()) { Checked = Equals(item.DataValue, current) };
                menuItem.Click += (s, a) =>
                {
                    list.SelectedIndex = itemIndex;
                    UpdateCell(cell, item.DataValue);
                };
                menu.Items.Add(menuItem);
            }
            menu.MinimumSize = new Size(bounds.Width, 0);
            menu.Closed += (s, a) =>
            {
                if (_dropDown == menu)
                {
                    _dropDown = null;
                    _dropDownCell = null;
                }
                AfterCellListCloseUp?.Invoke(this, new CellEventArgs(cell));
                BeginInvoke(new Action(menu.Dispose));
            };
            _dropDown = menu;
            _dropDownCell = cell;
            menu.Show(this, new Point(bounds.Left, bounds.Bottom));
        }

        internal bool IsDroppedDown(UltraGridCell cell)
        {
            return _dropDown != null && _dropDownCell == cell;
        }

        internal void SetDroppedDown(UltraGridCell cell, bool droppedDown)
        {
            if (droppedDown && !IsDroppedDown(cell)) ShowValueList(cell);
            else if (!droppedDown && IsDroppedDown(cell)) _dropDown.Close();
        }

        #endregion

        #region Mouse, keys and view events

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (_syncing) return;
            DataGridViewCell current = CurrentCell;
            UltraGridCell cell = current != null ? CellAt(current.ColumnIndex, current.RowIndex) : null;
            if (cell != null && cell != _activeCell)
            {
                var before = new CancelableCellEventArgs(cell);
                BeforeCellActivate?.Invoke(this, before);
                if (before.Cancel)
                {
                    UltraGridCell previous = _activeCell;
                    BeginInvoke(new Action(() => SetActiveCell(previous)));
                    return;
                }
            }
            UpdateActive(cell != null ? cell.Row : current != null ? RowAt(current.RowIndex) : null, cell);
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            UltraGridCell cell = CellAt(e.ColumnIndex, e.RowIndex);
            if (cell != null) ClickCell?.Invoke(this, new ClickCellEventArgs(cell));
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            UltraGridRow row = RowAt(e.RowIndex);
            if (row != null) DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(row));
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            UltraGridColumn column = ColumnAt(e.ColumnIndex);
            HeaderClickAction action = _layout.Override.HeaderClickAction;
            if (column == null || e.Button != MouseButtons.Left || (action != HeaderClickAction.SortSingle && action != HeaderClickAction.SortMulti)) return;
            SortIndicator next = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            if (action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) != 0) column.SortIndicator = next;
            else _layout.Bands[0].SortedColumns.SetSingle(column, next);
        }

        protected override void OnColumnHeaderMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseDoubleClick(e);
            UltraGridColumn column = ColumnAt(e.ColumnIndex);
            if (column != null) DoubleClickHeader?.Invoke(this, new DoubleClickHeaderEventArgs(column.Header));
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            UltraGridColumn column = e.Column.Tag as UltraGridColumn;
            if (_syncing || column == null || column.Width == e.Column.Width) return;
            _syncing = true;
            try
            {
                column.Width = e.Column.Width;
            }
            finally
            {
                _syncing = false;
            }
            AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.Sized));
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            UltraGridColumn column = e.Column.Tag as UltraGridColumn;
            if (_syncing || column == null) return;
            BeginInvoke(new Action(() => OnUserMovedColumn(column)));
        }

        /// <summary>After the user dragged a column: take the view's order as the columns' positions.</summary>
        private void OnUserMovedColumn(UltraGridColumn column)
        {
            var before = new BeforeColPosChangedEventArgs(PosChanged.Moved);
            BeforeColPosChanged?.Invoke(this, before);
            if (before.Cancel)
            {
                OnStructureChanged();
                return;
            }
            // The shown columns take the view's order; hidden columns keep their places between them.
            List<UltraGridColumn> shown = base.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => (UltraGridColumn)c.Tag).ToList();
            List<UltraGridColumn> all = _layout.Bands[0].Columns.OrderBy(c => c.Header.VisiblePositionValue).ThenBy(c => c.Index).ToList();
            int next = 0;
            for (int i = 0; i < all.Count; i++)
            {
                if (!all[i].Hidden && next < shown.Count) all[i] = shown[next++];
                all[i].Header.VisiblePositionValue = i;
            }
            AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.Moved));
        }

        protected override void OnRowHeightChanged(DataGridViewRowEventArgs e)
        {
            base.OnRowHeightChanged(e);
            UltraGridRow row = RowAt(e.Row.Index);
            if (_syncing || row == null) return;
            _syncing = true;
            try
            {
                row.Height = e.Row.Height;
            }
            finally
            {
                _syncing = false;
            }
            AfterRowResize?.Invoke(this, new RowEventArgs(row));
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            UltraGridRow row = RowAt(e.RowIndex);
            if (row == null || !RowHeadersVisible) return;
            Rectangle bounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth, e.RowBounds.Height);
            string number = RowSelectorNumber(row);
            if (number != null)
            {
                TextRenderer.DrawText(e.Graphics, number, Font, bounds, SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
            }
            // Only row selectors are passed to DrawFilter in this stub, and only for these two
            // phases, whatever else the filter asks for. Infragistics passes every element it
            // draws through each phase that GetPhasesToFilter returns.
            if (DrawFilter != null)
            {
                var element = new RowSelectorUIElement(new RowUIElement(_layout.UIElement, row) { Rect = e.RowBounds }, row) { Rect = bounds };
                var drawParams = new UIElementDrawParams { Graphics = e.Graphics, Font = Font };
                drawParams.Element = element;
                DrawPhase phases = DrawFilter.GetPhasesToFilter(ref drawParams);
                if ((phases & DrawPhase.BeforeDrawForeground) != 0) DrawFilter.DrawElement(DrawPhase.BeforeDrawForeground, ref drawParams);
                if ((phases & DrawPhase.AfterDrawElement) != 0) DrawFilter.DrawElement(DrawPhase.AfterDrawElement, ref drawParams);
            }
        }

        private string RowSelectorNumber(UltraGridRow row)
        {
            int index;
            switch (_layout.Override.RowSelectorNumberStyle)
            {
                case RowSelectorNumberStyle.RowIndex: return row.Index.ToString();
                case RowSelectorNumberStyle.ListIndex: return row.ListIndex.ToString();
                case RowSelectorNumberStyle.VisibleIndex: return _viewIndex.TryGetValue(row, out index) ? index.ToString() : null;
                case RowSelectorNumberStyle.RowNumbers: return _viewIndex.TryGetValue(row, out index) ? (index + 1).ToString() : null;
                default: return null;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseDownPoint = e.Location;
            HitTestInfo hit = HitTest(e.X, e.Y);
            _selectionDragPending = e.Button == MouseButtons.Left && hit.RowIndex >= 0
                && (RowAt(hit.RowIndex)?.Selected == true || CellAt(hit.ColumnIndex, hit.RowIndex)?.Selected == true);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _selectionDragPending = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_selectionDragPending && e.Button == MouseButtons.Left)
            {
                Size drag = SystemInformation.DragSize;
                if (Math.Abs(e.X - _mouseDownPoint.X) > drag.Width / 2 || Math.Abs(e.Y - _mouseDownPoint.Y) > drag.Height / 2)
                {
                    _selectionDragPending = false;
                    SelectionDrag?.Invoke(this, new CancelEventArgs());
                }
            }
            base.OnMouseMove(e);
            UIElement element = _layout.UIElement.ElementFromPoint(e.Location);
            object context = element?.GetContext();
            if (element?.GetType() == _lastElement?.GetType() && Equals(context, _lastElementContext)) return;
            if (_lastElement != null) MouseLeaveElement?.Invoke(this, new UIElementEventArgs(_lastElement));
            _lastElement = element;
            _lastElementContext = context;
            if (element != null) MouseEnterElement?.Invoke(this, new UIElementEventArgs(element));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_lastElement != null) MouseLeaveElement?.Invoke(this, new UIElementEventArgs(_lastElement));
            _lastElement = null;
            _lastElementContext = null;
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            SpecialKeys special = SpecialKeys.None;
            if (e.Shift) special |= SpecialKeys.Shift;
            if (e.Control) special |= SpecialKeys.Ctrl;
            if (e.Alt) special |= SpecialKeys.Alt;
            KeyActionMappingBase[] mappings = KeyActionMappings.GetActionMappings(e.KeyCode, (long)CurrentState, special);
            if (mappings != null)
            {
                PerformAction(mappings[0].ActionCode);
                return true;
            }
            return base.ProcessDataGridViewKey(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) EnsureView();
        }

        #endregion

        #region Actions

        private bool DoAction(UltraGridAction action)
        {
            EnsureView();
            DataGridViewCell current = CurrentCell;
            int column = current != null ? current.ColumnIndex : FirstDisplayedColumnIndex();
            int row = current != null ? current.RowIndex : 0;
            switch (action)
            {
                case UltraGridAction.AboveCell: return MoveTo(column, row - 1);
                case UltraGridAction.BelowCell: return MoveTo(column, row + 1);
                case UltraGridAction.FirstRowInGrid: return MoveTo(column, 0);
                case UltraGridAction.LastRowInGrid: return MoveTo(column, RowCount - 1);
                case UltraGridAction.LastCellInGrid: return MoveTo(base.Columns.Count - 1, RowCount - 1);
                case UltraGridAction.SelectFirstCellInRow: return MoveTo(0, row);
                case UltraGridAction.SelectLastCellInRow: return MoveTo(base.Columns.Count - 1, row);
                case UltraGridAction.NextCellByTab:
                    return column + 1 < base.Columns.Count ? MoveTo(column + 1, row) : MoveTo(0, row + 1);
                case UltraGridAction.PrevCellByTab:
                    return column > 0 ? MoveTo(column - 1, row) : MoveTo(base.Columns.Count - 1, row - 1);
                case UltraGridAction.EnterEditMode:
                    return CurrentCell != null && BeginEdit(true);
                case UltraGridAction.Copy:
                    return CopySelection();
                case UltraGridAction.CutCells:
                    return CopySelection() && ClearSelectedCells();
                case UltraGridAction.DeleteCells:
                    return ClearSelectedCells();
                // Any action not listed above does nothing here and returns false. Infragistics
                // carries out many more UltraGridAction values.
                default:
                    return false;
            }
        }

        private bool MoveTo(int column, int row)
        {
            if (column < 0 || column >= base.Columns.Count || row < 0 || row >= RowCount) return false;
            if (IsCurrentCellInEditMode && !EndEdit()) return false;
            CurrentCell = base[column, row];
            return true;
        }

        private bool CopySelection()
        {
            DataObject data = GetClipboardContent();
            if (data == null) return false;
            Clipboard.SetDataObject(data);
            return true;
        }

        /// <summary>Empties the selected cells that may be edited.</summary>
        private bool ClearSelectedCells()
        {
            var cells = new List<UltraGridCell>(_selected.Cells);
            foreach (UltraGridRow row in _selected.Rows)
            {
                cells.AddRange(row.Cells.Where(c => !c.Column.Hidden));
            }
            foreach (ColumnHeader header in _selected.Columns)
            {
                cells.AddRange(_visibleRows.Select(r => r.Cells[header.Column]));
            }
            if (cells.Count == 0 && _activeCell != null) cells.Add(_activeCell);
            bool cleared = false;
            foreach (UltraGridCell cell in cells.Distinct())
            {
                if (cell.ActivationResolved == Activation.AllowEdit && _layout.Override.AllowUpdate != DefaultableBoolean.False)
                {
                    cleared |= UpdateCell(cell, DBNull.Value);
                }
            }
            return cleared;
        }

        internal void RaiseInitializePrint(CancelablePrintEventArgs e)
        {
            InitializePrint?.Invoke(this, e);
        }

        #endregion

        #region Elements

        /// <summary>The element under a client point: a header, a row selector, a cell or the top-left corner.</summary>
        internal UIElement HitTestElement(Point point)
        {
            EnsureView();
            HitTestInfo hit = HitTest(point.X, point.Y);
            UIElement element = null;
            switch (hit.Type)
            {
                case DataGridViewHitTestType.ColumnHeader:
                    UltraGridColumn column = ColumnAt(hit.ColumnIndex);
                    if (column != null) element = CreateHeaderElement(column);
                    break;
                case DataGridViewHitTestType.RowHeader:
                    UltraGridRow row = RowAt(hit.RowIndex);
                    if (row != null) element = CreateRowElement(row);
                    break;
                case DataGridViewHitTestType.Cell:
                    UltraGridCell cell = CellAt(hit.ColumnIndex, hit.RowIndex);
                    if (cell != null) element = CreateCellElement(cell)?.Parent;
                    break;
                case DataGridViewHitTestType.TopLeftHeader:
                    element = new RowSelectorHeaderUIElement(_layout.UIElement) { Rect = new Rectangle(0, 0, RowHeadersWidth, ColumnHeadersHeight) };
                    break;
            }
            return element?.ElementFromPoint(point) ?? element;
        }

        internal HeaderUIElement CreateHeaderElement(UltraGridColumn column)
        {
            EnsureView();
            DataGridViewColumn viewColumn = ViewColumnOf(column);
            if (viewColumn == null || !viewColumn.Displayed) return null;
            var element = new HeaderUIElement(_layout.UIElement, column.Header) { Rect = GetCellDisplayRectangle(viewColumn.Index, -1, false) };
            // These elements are built only when code asks for them, and painting is left to
            // DataGridView. Changes a CreationFilter makes here therefore do not alter what
            // appears on screen. In Infragistics, the filter shapes the very elements the grid
            // draws.
            if (CreationFilter == null || !CreationFilter.BeforeCreateChildElements(element))
            {
                Rectangle inside = element.RectInsideBorders;
                Image image = column.Header.HasAppearance ? column.Header.Appearance.Image as Image : null;
                if (image != null)
                {
                    element.ChildElements.Add(new ImageUIElement(element, image) { Rect = new Rectangle(inside.Location, image.Size) });
                    inside = new Rectangle(inside.Left + image.Width, inside.Top, Math.Max(0, inside.Width - image.Width), inside.Height);
                }
                element.ChildElements.Add(new TextUIElement(element, column.Header.Caption ?? column.Key) { Rect = inside });
            }
            CreationFilter?.AfterCreateChildElements(element);
            return element;
        }

        internal RowUIElement CreateRowElement(UltraGridRow row)
        {
            EnsureView();
            int index;
            if (!_viewIndex.TryGetValue(row, out index) || index >= RowCount || !base.Rows[index].Displayed) return null;
            var rowElement = new RowUIElement(_layout.UIElement, row) { Rect = GetRowDisplayRectangle(index, false) };
            if (RowHeadersVisible)
            {
                var selector = new RowSelectorUIElement(rowElement, row) { Rect = new Rectangle(rowElement.Rect.Left, rowElement.Rect.Top, RowHeadersWidth, rowElement.Rect.Height) };
                if (CreationFilter == null || !CreationFilter.BeforeCreateChildElements(selector))
                {
                    selector.ChildElements.Add(new TextUIElement(selector, RowSelectorNumber(row) ?? string.Empty) { Rect = selector.RectInsideBorders });
                }
                CreationFilter?.AfterCreateChildElements(selector);
                rowElement.ChildElements.Add(selector);
            }
            foreach (DataGridViewColumn viewColumn in base.Columns)
            {
                if (!viewColumn.Displayed) continue;
                rowElement.ChildElements.Add(CreateCellElement(rowElement, row.Cells[(UltraGridColumn)viewColumn.Tag], viewColumn.Index, index));
            }
            return rowElement;
        }

        internal CellUIElement CreateCellElement(UltraGridCell cell)
        {
            RowUIElement rowElement = CreateRowElement(cell.Row);
            return rowElement?.ChildElements.OfType<CellUIElement>().FirstOrDefault(c => c.Cell == cell);
        }

        private CellUIElement CreateCellElement(RowUIElement rowElement, UltraGridCell cell, int viewColumn, int viewRow)
        {
            var element = new CellUIElement(rowElement, cell) { Rect = GetCellDisplayRectangle(viewColumn, viewRow, false) };
            if (CreationFilter == null || !CreationFilter.BeforeCreateChildElements(element))
            {
                var editor = new EditorWithTextUIElement(element) { Rect = element.RectInsideBorders };
                Rectangle inside = editor.Rect;
                Image image = cell.HasAppearance ? cell.Appearance.Image as Image : null;
                if (image != null)
                {
                    editor.ChildElements.Add(new ImageUIElement(editor, image) { Rect = new Rectangle(inside.Location, image.Size) });
                    inside = new Rectangle(inside.Left + image.Width, inside.Top, Math.Max(0, inside.Width - image.Width), inside.Height);
                }
                editor.ChildElements.Add(new TextUIElement(editor, cell.Text) { Rect = inside });
                element.ChildElements.Add(editor);
            }
            CreationFilter?.AfterCreateChildElements(element);
            return element;
        }

        /// <summary>The accessible object at a screen point, naming the scroll bars.</summary>
        internal AccessibleObject AccessibleObjectAt(Point screenPoint)
        {
            ScrollBar bar = HorizontalScrollBar;
            if (bar != null && bar.Visible && bar.RectangleToScreen(bar.ClientRectangle).Contains(screenPoint))
            {
                return new ScrollBarAccessibleObject(this, "Horizontal scrollbar", bar.RectangleToScreen(bar.ClientRectangle));
            }
            bar = VerticalScrollBar;
            if (bar != null && bar.Visible && bar.RectangleToScreen(bar.ClientRectangle).Contains(screenPoint))
            {
                return new ScrollBarAccessibleObject(this, "Vertical scrollbar", bar.RectangleToScreen(bar.ClientRectangle));
            }
            return RectangleToScreen(ClientRectangle).Contains(screenPoint) ? AccessibilityObject : null;
        }

        private sealed class ScrollBarAccessibleObject : AccessibleObject
        {
            private readonly UltraGrid _grid;
            private readonly string _name;
            private readonly Rectangle _bounds;

            public ScrollBarAccessibleObject(UltraGrid grid, string name, Rectangle bounds)
            {
                _grid = grid;
                _name = name;
                _bounds = bounds;
            }

            public override string Name
            {
                get { return _name; }
                set { }
            }

            public override Rectangle Bounds
            {
                get { return _bounds; }
            }

            public override AccessibleRole Role
            {
                get { return AccessibleRole.ScrollBar; }
            }

            public override AccessibleObject Parent
            {
                get { return _grid.AccessibilityObject; }
            }
        }

        #endregion

        #region Initialisation

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            EnsureView();
        }

        #endregion
    }
}
