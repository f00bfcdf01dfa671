/*
 * Shows parsed text rows in a DataGridView and lets the user map each column to a variable and a
 * unit. The grid has three fixed rows: variable drop-downs, unit drop-downs and the header text.
 * Up to 100 data rows follow. LoadData rebuilds the whole grid and resets every mapping to the
 * dummy entry, while UpdateView only swaps the header text and data rows and keeps the mappings.
 * Every variable drop-down binds to one shared table that SetHeaderDataSource fills. Choosing a
 * variable refills that column's unit drop-down and raises VariableChange. The _suppressEvents
 * flag makes the grid handlers ignore changes the code makes itself, and _committedVariables holds
 * each column's last accepted variable, which CellEndEdit restores. Callers read the import
 * mapping back through GetColumnGuid, the unit getters and the duplicate-mapping checks, all of
 * which read the grid's variable row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using Res = CalroVex.TextImport.Properties.Resources;

namespace CalroVex.TextImport
{
    public class CsvMappingPreviewControl : UserControl
    {
        /// <summary>
        /// Helpers for detecting when the same variable is assigned to more than one preview column.
        /// </summary>
        public static class DuplicateVariableMappingHelper
        {
            /// <summary>
            /// Groups data columns by mapped variable GUID when the variable appears on two or more columns.
            /// </summary>
            public static bool TryCollectDuplicateMappings(
                int columnCount,
                Func<int, bool> isValidForImport,
                Func<int, Guid> getColumnGuid,
                Guid dummyGuid,
                Func<Guid, string> getVariableDisplayName,
                out List<DuplicateMappingGroup> duplicateGroups)
            {
                // The out list is assigned before any early return, so callers always get a
                // non-null, possibly empty list.
                duplicateGroups = new List<DuplicateMappingGroup>();
                // A missing column count or missing callbacks yield false with no groups; a null
                // display-name callback is allowed and handled below.
                if (columnCount <= 0 || isValidForImport == null || getColumnGuid == null)
                {
                    return false;
                }

                // Maps each variable GUID to the one-based numbers of the columns that use it.
                Dictionary<Guid, List<int>> columnsByVariableId = new Dictionary<Guid, List<int>>();
                for (int col = 0; col < columnCount; col++)
                {
                    if (!isValidForImport(col))
                    {
                        continue;
                    }

                    Guid guid = getColumnGuid(col);
                    // Columns still on the dummy entry are never reported, even if
                    // isValidForImport accepted them.
                    if (guid == dummyGuid)
                    {
                        continue;
                    }

                    if (!columnsByVariableId.TryGetValue(guid, out List<int> list))
                    {
                        list = new List<int>();
                        columnsByVariableId.Add(guid, list);
                    }

                    // Stored one-based for display, e.g. column index 2 is recorded as 3.
                    list.Add(col + 1);
                }

                foreach (var pair in columnsByVariableId)
                {
                    // A variable used by only one column is not a duplicate.
                    if (pair.Value.Count <= 1)
                    {
                        continue;
                    }

                    // Ascending order puts the lowest column first, which the ordering below uses,
                    // and the highest column last, which BuildWarningMessage uses.
                    pair.Value.Sort();
                    // Falls back to the GUID text when no callback is given or it returns a blank
                    // name.
                    string displayName = getVariableDisplayName != null ? getVariableDisplayName(pair.Key) : null;
                    if (string.IsNullOrWhiteSpace(displayName))
                    {
                        displayName = pair.Key.ToString();
                    }

                    duplicateGroups.Add(new DuplicateMappingGroup
                    {
                        VariableId = pair.Key,
                        DisplayName = displayName,
                        OneBasedColumnNumbers = pair.Value
                    });
                }

                // Dictionary enumeration order is not a stable contract, so groups are ordered by
                // their first column; e.g. groups {2, 5} and {1, 4} come out as {1, 4} then {2,
                // 5}.
                duplicateGroups = duplicateGroups.OrderBy(g => g.OneBasedColumnNumbers[0]).ToList();
                return duplicateGroups.Count > 0;
            }

            /// <summary>
            /// Joins numbers with ", ", e.g. [1, 4, 7] becomes "1, 4, 7"; null or empty input gives
            /// an empty string.
            /// </summary>
            public static string FormatColumnList(IReadOnlyList<int> oneBasedColumnNumbers)
            {
                if (oneBasedColumnNumbers == null || oneBasedColumnNumbers.Count == 0)
                {
                    return string.Empty;
                }

                return string.Join(", ", oneBasedColumnNumbers);
            }

            /// <summary>
            /// Builds a localized warning body. The single-variable format receives the variable name,
            /// the column list and the highest column index among those assigned to that variable.
            /// </summary>
            public static string BuildWarningMessage(
                IReadOnlyList<DuplicateMappingGroup> duplicateGroups,
                string singleVariableFormat,
                string listHeader,
                string listLineFormat,
                string listFooter)
            {
                // With no groups there is nothing to warn about, so the result is an empty string.
                if (duplicateGroups == null || duplicateGroups.Count == 0)
                {
                    return string.Empty;
                }

                // With exactly one group, placeholder {0} is the name, {1} the column list and {2}
                // the last column; for columns [2, 5] these are "2, 5" and 5.
                if (duplicateGroups.Count == 1)
                {
                    DuplicateMappingGroup g = duplicateGroups[0];
                    // The list is sorted ascending, so the last element is the highest column
                    // number.
                    int lastCol = g.OneBasedColumnNumbers[g.OneBasedColumnNumbers.Count - 1];
                    return string.Format(
                        singleVariableFormat,
                        g.DisplayName,
                        FormatColumnList(g.OneBasedColumnNumbers),
                        lastCol);
                }

                // Several groups produce the header, a blank line, one line per group (with {0} as
                // the name and {1} as the list), then the footer; TrimEnd drops trailing
                // whitespace such as an empty footer's line break.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine(listHeader);
                sb.AppendLine();
                foreach (DuplicateMappingGroup g in duplicateGroups)
                {
                    sb.AppendLine(string.Format(listLineFormat, g.DisplayName, FormatColumnList(g.OneBasedColumnNumbers)));
                }

                sb.Append(listFooter);
                return sb.ToString().TrimEnd();
            }

            /// <summary>
            /// One duplicate result: the shared variable, the name to show and the columns that use
            /// it.
            /// </summary>
            public sealed class DuplicateMappingGroup
            {
                public Guid VariableId { get; set; }
                public string DisplayName { get; set; }

                /// <summary>
                /// Preview columns (1-based) that share the same variable, ascending.
                /// </summary>
                public List<int> OneBasedColumnNumbers { get; set; }
            }
        }

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check. It is raised
        /// after SetColumnVariable or after a user picks a variable, but not for unit changes or
        /// LoadData.
        /// </summary>
        public event EventHandler VariableChange = (c, e) => { };

        /// <summary>
        /// Shared data source of every variable drop-down: "Guid" is the stored value and "Name"
        /// the shown text, both as strings so they match the cell values.
        /// </summary>
        private readonly DataTable _variableTable = new DataTable();
        /// <summary>
        /// GUIDs the caller allows for mapping; SetColumnVariable rejects any GUID that is not in
        /// this list.
        /// </summary>
        private List<Guid> _variableGuidList = new List<Guid>();
        /// <summary>
        /// Marks a column with no variable; such columns are excluded from import and from
        /// duplicate checks.
        /// </summary>
        private static readonly Guid DummyGuid = Guid.Empty;
        /// <summary>
        /// Grid row indexes for the fixed rows and the first preview data row; these are not
        /// indexes into _allRows.
        /// </summary>
        private const int ROW_VARIABLE = 0;
        private const int ROW_UNIT = 1;
        private const int ROW_HEADER = 2;
        private const int DATA_START_ROW = 3;
        /// <summary>
        /// Caps only the rows shown in the grid; HasDataInColumn, GetDataValue and the record
        /// counts use every row in _allRows.
        /// </summary>
        private const int MaxDataPreviewRows = 100;

        // Default column width for columns without user-defined width
        private const int DefaultColumnWidth = 120;

        /// <summary>
        /// Column count supplied by the caller; shorter rows are padded with empty cells and extra
        /// fields in longer rows are ignored.
        /// </summary>
        private int _numberOfColumns;
        /// <summary>
        /// Zero-based index of the header row in _allRows; _dataStartIndex is always one more than
        /// this.
        /// </summary>
        private int _headerRowIndex;
        private int _dataStartIndex;
        /// <summary>
        /// Raw parsed rows, including any rows above the header; never null after LoadData.
        /// </summary>
        private List<string[]> _allRows = new List<string[]>();
        private string[] _csvHeaders = Array.Empty<string>();

        /// <summary>
        /// Last accepted variable per column, used by CellEndEdit to undo uncommitted edits in the
        /// variable row.
        /// </summary>
        private readonly Dictionary<int, Guid> _committedVariables = new Dictionary<int, Guid>();
        /// <summary>
        /// Widths set by the caller; they survive BuildGrid and are applied to the rebuilt columns.
        /// </summary>
        private readonly Dictionary<int, int> _columnWidths = new Dictionary<int, int>();

        // Store unit options per column (populated when variable is selected)
        private readonly Dictionary<int, List<AlternativeUnit>> _unitOptionsByColumn = new Dictionary<int, List<AlternativeUnit>>();

        // Flag to suppress events during any programmatic changes
        private bool _suppressEvents;

        // Cached font for header row bold text
        private Font _headerBoldFont;

        public CsvMappingPreviewControl()
        {
            InitializeComponent();

            // Both columns are untyped, so GUIDs are stored as strings to match what the combo
            // cells hold as their Value.
            _variableTable.Columns.Add("Guid");
            _variableTable.Columns.Add("Name");

            dgGrid.CellClick += DgGrid_CellClick;
            dgGrid.CellBeginEdit += DgGrid_CellBeginEdit;
            dgGrid.EditingControlShowing += DgGrid_EditingControlShowing;
            dgGrid.CurrentCellDirtyStateChanged += DgGrid_CurrentCellDirtyStateChanged;
            dgGrid.CellEndEdit += DgGrid_CellEndEdit;
            dgGrid.RowPostPaint += DgGrid_RowPostPaint;
            dgGrid.Paint += DgGrid_Paint;
            // An empty DataError handler stops the grid from showing its default error dialog when
            // a combo cell value does not match its items.
            dgGrid.DataError += (s, e) => { };
        }

        /// <summary>
        /// Rebuilds the variable table: the dummy row first, then one row per GUID the variable
        /// manager knows. A null list is treated as empty. Names fall back from the trimmed Name to
        /// the English name, then to the dummy label.
        /// </summary>
        public void SetHeaderDataSource(List<Guid> list)
        {
            _variableGuidList = list ?? new List<Guid>();

            // BeginLoadData pauses notifications during the bulk refill, and the finally block
            // ensures EndLoadData runs even if a variable lookup throws.
            _variableTable.BeginLoadData();
            try
            {
                _variableTable.Rows.Clear();

                _variableTable.Rows.Add(DummyGuid.ToString(), Res.DummyVariable);

                foreach (Guid g in _variableGuidList)
                {
                    IVariableDisplay v = VariablesManager.Instance.FindVariable(g);
                    // Unknown GUIDs get no row, but they stay in _variableGuidList;
                    // SetColumnVariable catches them through its own FindVariable check.
                    if (v == null)
                        continue;

                    string display = (v.Name ?? string.Empty).Trim();

                    if (string.IsNullOrEmpty(display))
                    {
                        display = v.GetEnglishName() ?? string.Empty;
                    }

                    if (string.IsNullOrEmpty(display))
                    {
                        display = Res.DummyVariable;
                    }

                    _variableTable.Rows.Add(g.ToString(), display);
                }
            }
            finally
            {
                _variableTable.EndLoadData();
            }

            // Drop-downs bound to the table read its DefaultView, so all names, the dummy label
            // included, appear sorted alphabetically.
            _variableTable.DefaultView.Sort = "Name ASC";
        }

        /// <summary>
        /// Full reload that discards every mapping and unit cache; column widths set earlier are
        /// kept.
        /// </summary>
        public void LoadData(int numberOfColumns, List<string[]> allRows, int headerRow)
        {
            _numberOfColumns = numberOfColumns;
            _allRows = allRows ?? new List<string[]>();

            // The indices must be set before ExtractHeaders and BuildGrid read them.
            SetHeaderAndDataIndices(headerRow);

            _committedVariables.Clear();

            ExtractHeaders();
            BuildGrid();
        }

        /// <summary>
        /// Updates the preview view based on a new header row selection.
        /// </summary>
        public void UpdateView(int headerRow)
        {
            // Unlike LoadData, this keeps the columns, variable choices, unit choices and
            // committed mappings, and replaces only the header text and data rows.
            SetHeaderAndDataIndices(headerRow);
            ExtractHeaders();

            _suppressEvents = true;
            dgGrid.SuspendLayout();
            try
            {
                // When BuildGrid returned early for zero columns, the grid has no rows, so there
                // is no header row to write.
                if (dgGrid.RowCount > ROW_HEADER)
                {
                    for (int c = 0; c < _numberOfColumns && c < dgGrid.ColumnCount; c++)
                    {
                        dgGrid[c, ROW_HEADER].Value = _csvHeaders[c];
                    }
                }

                // Removes rows from the bottom until only the three fixed rows remain.
                while (dgGrid.RowCount > DATA_START_ROW)
                {
                    dgGrid.Rows.RemoveAt(dgGrid.RowCount - 1);
                }

                AddDataRows();
            }
            finally
            {
                dgGrid.ResumeLayout(true);
                _suppressEvents = false;
            }
        }

        /// <summary>
        /// Sets a column's variable from code. It is ignored for an out-of-range column or an empty
        /// grid. Unparseable or disallowed values become the dummy. The unit list is refilled and
        /// its first unit is selected. VariableChange is raised even when the resulting value is
        /// the dummy or has not changed.
        /// </summary>
        public void SetColumnVariable(int columnIndex, string value)
        {
            if (columnIndex < 0 || columnIndex >= dgGrid.ColumnCount || dgGrid.RowCount <= 0)
            {
                return;
            }

            Guid valueGuid;

            if (string.IsNullOrEmpty(value) || !Guid.TryParse(value, out valueGuid))
            {
                valueGuid = DummyGuid;
            }

            // A GUID not in the list passed to SetHeaderDataSource, or unknown to the variable
            // manager, has no row in the drop-down's data table, so it is stored as the dummy
            // instead.
            if (valueGuid != DummyGuid &&
                (!_variableGuidList.Contains(valueGuid) || VariablesManager.Instance.FindVariable(valueGuid) == null))
            {
                valueGuid = DummyGuid;
            }

            // Suppression makes the grid's edit and dirty-state handlers ignore this programmatic
            // change.
            _suppressEvents = true;
            try
            {
                dgGrid[columnIndex, ROW_VARIABLE].Value = valueGuid.ToString();
                _committedVariables[columnIndex] = valueGuid;
                UpdateUnitForColumn(columnIndex, valueGuid);
            }
            finally
            {
                _suppressEvents = false;
            }

            // Raised after suppression ends so subscribers see the finished state.
            OnVariableChange();
        }

        /// <summary>
        /// Only accepts a value already in the unit cell's items, which UpdateUnitForColumn fills,
        /// so the column's variable must be set first; otherwise the call does nothing. The match
        /// is exact string equality.
        /// </summary>
        public void SetColumnUnit(int columnIndex, string value)
        {
            if (columnIndex < 0 || columnIndex >= dgGrid.ColumnCount || dgGrid.RowCount <= ROW_UNIT)
            {
                return;
            }

            DataGridViewComboBoxCell cell = dgGrid[columnIndex, ROW_UNIT] as DataGridViewComboBoxCell;

            if (cell != null && cell.Items.Contains(value))
            {
                cell.Value = value;
            }
        }

        /// <summary>
        /// The width is stored even for columns that do not exist yet, so the next BuildGrid
        /// applies it.
        /// </summary>
        public void SetColumnWidth(int columnIndex, int width)
        {
            _columnWidths[columnIndex] = width;

            if (columnIndex >= 0 && columnIndex < dgGrid.ColumnCount)
            {
                dgGrid.Columns[columnIndex].Width = width;
            }
        }

        /// <summary>
        /// Reads the variable row cell, not _committedVariables; a missing, null or unparseable
        /// value is reported as the dummy.
        /// </summary>
        public Guid GetColumnGuid(int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= dgGrid.ColumnCount || dgGrid.RowCount <= 0)
            {
                return DummyGuid;
            }

            object value = dgGrid[columnIndex, ROW_VARIABLE].Value;

            if (value == null)
            {
                return DummyGuid;
            }

            Guid result;

            if (!Guid.TryParse(value.ToString(), out result))
            {
                return DummyGuid;
            }

            return result;
        }

        /// <summary>
        /// Text of the unit currently shown in the column's unit drop-down, or null when there is
        /// none or the column is out of range.
        /// </summary>
        public string UnitOfVariable(int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= dgGrid.ColumnCount || dgGrid.RowCount <= ROW_UNIT)
            {
                return null;
            }

            return dgGrid[columnIndex, ROW_UNIT].Value?.ToString();
        }

        /// <summary>
        /// Value settings for the unit chosen in the preview for this column,
        /// matched against the unit options cached for that column.
        /// </summary>
        public ValueSettings GetColumnUnitValueSettings(int columnIndex, Variable variable)
        {
            // A missing variable or an empty unit both produce the same ValueSettings(-1) result.
            if (variable == null)
            {
                return new ValueSettings(-1);
            }

            string unitText = UnitOfVariable(columnIndex);

            if (string.IsNullOrEmpty(unitText))
            {
                return new ValueSettings(-1);
            }

            // Prefers the unit options cached for this column, matching their Units text against
            // the shown unit in the current culture, case-insensitively. Without a cache entry or
            // a match, it asks the variable directly.
            if (_unitOptionsByColumn.TryGetValue(columnIndex, out var cachedList) &&
                cachedList != null &&
                cachedList.Count > 0)
            {
                foreach (AlternativeUnit alt in cachedList)
                {
                    if (string.Compare(alt.Units, unitText, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        return alt.UnitSettings;
                    }
                }
            }

            return variable.GetUnitsSettings(unitText);
        }

        /// <summary>
        /// Uses the live column width first, then a stored width, then the 120-pixel default.
        /// </summary>
        public int GetColumnWidth(int columnIndex)
        {
            if (columnIndex >= 0 && columnIndex < dgGrid.ColumnCount)
            {
                return dgGrid.Columns[columnIndex].Width;
            }

            if (_columnWidths.TryGetValue(columnIndex, out int width))
            {
                return width;
            }

            return DefaultColumnWidth;
        }

        /// <summary>
        /// A column counts for import only inside the declared column range and when mapped to a
        /// variable other than the dummy.
        /// </summary>
        public bool IsColumnValidForImport(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < _numberOfColumns && GetColumnGuid(columnIndex) != DummyGuid;
        }

        /// <summary>
        /// Visible here means the column has non-blank text in at least one row below the header,
        /// across all rows and not only the previewed ones.
        /// </summary>
        public bool IsColumnVisible(int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < _numberOfColumns && HasDataInColumn(columnIndex);
        }

        /// <summary>
        /// Only a null cell value counts as null; BuildGrid gives every column the dummy string, so
        /// an unmapped column normally returns false.
        /// </summary>
        public bool IsColumnNull(int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= dgGrid.ColumnCount || dgGrid.RowCount <= 0)
            {
                return true;
            }

            object value = dgGrid[columnIndex, ROW_VARIABLE].Value;

            return value == null;
        }

        /// <summary>
        /// True when any column that is not mapped for import still has data below the header;
        /// empty input returns false.
        /// </summary>
        public bool AnyColumnLeftBehind()
        {
            if (_numberOfColumns == 0 || _allRows.Count == 0)
            {
                return false;
            }

            for (int c = 0; c < _numberOfColumns; c++)
            {
                if (IsColumnValidForImport(c))
                {
                    continue;
                }

                if (HasDataInColumn(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Discards the groups and keeps only whether any exist.
        /// </summary>
        public bool HasDuplicateVariableMappings()
        {
            return TryCollectDuplicateMappings(out _);
        }

        /// <summary>
        /// Returns an empty string when no variable is mapped to more than one column, otherwise
        /// the warning built from the localized formats.
        /// </summary>
        public string BuildDuplicateVariableMappingsMessage()
        {
            List<DuplicateVariableMappingHelper.DuplicateMappingGroup> groups;
            if (!TryCollectDuplicateMappings(out groups))
            {
                return string.Empty;
            }

            return DuplicateVariableMappingHelper.BuildWarningMessage(
                groups,
                Res.DuplicateVariableMappingsSingleWarning,
                Res.DuplicateVariableMappingsListHeader,
                Res.DuplicateVariableMappingLineFormat,
                Res.DuplicateVariableMappingsListFooter);
        }

        /// <summary>
        /// Resolves names like SetHeaderDataSource, but its last fallback is the GUID text instead
        /// of the dummy label.
        /// </summary>
        private string GetVariableDisplayNameForMessage(Guid guid)
        {
            IVariableDisplay v = VariablesManager.Instance.FindVariable(guid);
            if (v == null)
            {
                return guid.ToString();
            }

            string name = (v.Name ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }

            name = v.GetEnglishName();
            return !string.IsNullOrEmpty(name) ? name : guid.ToString();
        }

        /// <summary>
        /// Feeds the helper this control's column count, import check, grid GUIDs and name lookup.
        /// </summary>
        private bool TryCollectDuplicateMappings(out List<DuplicateVariableMappingHelper.DuplicateMappingGroup> duplicateGroups)
        {
            return DuplicateVariableMappingHelper.TryCollectDuplicateMappings(
                _numberOfColumns,
                IsColumnValidForImport,
                GetColumnGuid,
                DummyGuid,
                GetVariableDisplayNameForMessage,
                out duplicateGroups);
        }

        /// <summary>
        /// True when rows are loaded and at least one column is mapped to a variable.
        /// </summary>
        public bool OneColumnSelected
        {
            get
            {
                if (_allRows.Count == 0)
                {
                    return false;
                }

                for (int c = 0; c < _numberOfColumns; c++)
                {
                    if (IsColumnValidForImport(c))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public int ColumnCount
        {
            get { return _numberOfColumns; }
        }

        /// <summary>
        /// Counts rows from the header row onward, the header included; e.g. 10 rows with header
        /// row 2 (index 1) give 9.
        /// </summary>
        public int RowCount
        {
            get { return Math.Max(0, _allRows.Count - _headerRowIndex); }
        }

        /// <summary>
        /// All parsed rows, including the header and any rows above it.
        /// </summary>
        public int NumberOfTotalRecords()
        {
            return _allRows.Count;
        }

        /// <summary>
        /// Rows after the header only; with 10 rows and header row 2 this is 8.
        /// </summary>
        public int NumberOfFilteredRecords()
        {
            return Math.Max(0, _allRows.Count - _dataStartIndex);
        }

        /// <summary>
        /// rowIndex counts data rows from zero after the header. Parsing uses double.TryParse's
        /// defaults, so the current culture applies and surrounding whitespace is allowed.
        /// Out-of-range positions or unparseable text give NaN.
        /// </summary>
        public double GetDataValue(int columnIndex, int rowIndex)
        {
            int actualRowIndex = _dataStartIndex + rowIndex;

            if (actualRowIndex < 0 || actualRowIndex >= _allRows.Count)
            {
                return double.NaN;
            }

            string[] rowData = _allRows[actualRowIndex];

            if (columnIndex < 0 || columnIndex >= rowData.Length)
            {
                return double.NaN;
            }

            double parsed;

            if (!double.TryParse(rowData[columnIndex], out parsed))
            {
                return double.NaN;
            }

            return parsed;
        }

        /// <summary>First data row value for the given preview column, trimmed.</summary>
        public string GetFirstRowValueForColumn(int columnIndex)
        {
            return GetValueForColumnAndRow(columnIndex, 0);
        }

        /// <summary>Value at a data row (0-based after header) for the given preview column, trimmed.</summary>
        public string GetValueForColumnAndRow(int columnIndex, int dataRowIndex)
        {
            int actualRowIndex = _dataStartIndex + dataRowIndex;

            if (actualRowIndex < 0 || actualRowIndex >= _allRows.Count)
            {
                return string.Empty;
            }

            string[] rowData = _allRows[actualRowIndex];

            if (columnIndex < 0 || columnIndex >= rowData.Length)
            {
                return string.Empty;
            }

            return rowData[columnIndex]?.Trim() ?? string.Empty;
        }

        private void OnVariableChange()
        {
            VariableChange(this, EventArgs.Empty);
        }

        private void SetHeaderAndDataIndices(int headerRow)
        {
            // headerRow is one-based and clamped; e.g. 1 gives header index 0 and data from index
            // 1, and 0 or a negative value also gives index 0.
            _headerRowIndex = Math.Max(0, headerRow - 1);
            _dataStartIndex = _headerRowIndex + 1;
        }

        /// <summary>
        /// The header index is never negative after clamping, so the generic "Column n" names
        /// appear only when the header row lies past the last row, e.g. when there are no rows.
        /// </summary>
        private void ExtractHeaders()
        {
            _csvHeaders = new string[_numberOfColumns];

            if (_headerRowIndex >= 0 && _headerRowIndex < _allRows.Count)
            {
                string[] rowData = _allRows[_headerRowIndex];

                for (int c = 0; c < _numberOfColumns; c++)
                {
                    // Header rows shorter than the column count are padded with empty names.
                    _csvHeaders[c] = c < rowData.Length ? (rowData[c] ?? string.Empty).Trim() : string.Empty;
                }
            }
            else
            {
                for (int c = 0; c < _numberOfColumns; c++)
                {
                    _csvHeaders[c] = "Column " + (c + 1);
                }
            }
        }

        /// <summary>
        /// Discards all columns, rows and cached unit options and rebuilds them from the current
        /// state. With zero columns the grid is left empty and the finally block still restores
        /// layout and events.
        /// </summary>
        private void BuildGrid()
        {
            _suppressEvents = true;
            dgGrid.SuspendLayout();
            try
            {
                dgGrid.Rows.Clear();
                dgGrid.Columns.Clear();

                _unitOptionsByColumn.Clear();

                if (_numberOfColumns == 0)
                {
                    return;
                }

                // Each column takes its stored width or the default, and cannot be narrowed below
                // 60 pixels.
                for (int c = 0; c < _numberOfColumns; c++)
                {
                    var col = new DataGridViewTextBoxColumn
                    {
                        SortMode = DataGridViewColumnSortMode.NotSortable,
                        Width = _columnWidths.TryGetValue(c, out int w) ? w : DefaultColumnWidth,
                        MinimumWidth = 60
                    };

                    dgGrid.Columns.Add(col);
                }

                // Add Row: ROW_VARIABLE
                dgGrid.Rows.Add();
                for (int c = 0; c < _numberOfColumns; c++)
                {
                    var c1 = new DataGridViewComboBoxCell()
                    {
                        DataSource = _variableTable,
                        DisplayMember = "Name",
                        ValueMember = "Guid",
                        FlatStyle = FlatStyle.Flat,
                        Value = DummyGuid.ToString()
                    };

                    // Each cell binds to the same table and starts on the dummy GUID string, so
                    // GetColumnGuid reports the dummy until a variable is chosen.
                    dgGrid.Rows[ROW_VARIABLE].Cells[c] = c1;

                    // The committed value starts as the dummy so CellEndEdit has a value to
                    // restore.
                    _committedVariables[c] = DummyGuid;
                }

                // Add Row: ROW_UNIT
                dgGrid.Rows.Add();
                // Unit cells start with no items; UpdateUnitForColumn fills them once a variable
                // is chosen.
                for (int c = 0; c < _numberOfColumns; c++)
                {
                    var c1 = new DataGridViewComboBoxCell
                    {
                        FlatStyle = FlatStyle.Flat
                    };

                    dgGrid.Rows[ROW_UNIT].Cells[c] = c1;
                }

                // Add Row: ROW_HEADER
                dgGrid.Rows.Add();
                for (int c = 0; c < _numberOfColumns; c++)
                {
                    dgGrid[c, ROW_HEADER].Value = _csvHeaders[c];
                }

                dgGrid.Rows[ROW_HEADER].DefaultCellStyle.BackColor = SystemColors.Control;
                dgGrid.Rows[ROW_HEADER].DefaultCellStyle.ForeColor = SystemColors.ControlText;

                // The bold font is reused across rebuilds and replaced, with the old one disposed,
                // only when the grid font's family or size changes.
                if (_headerBoldFont == null ||
                    _headerBoldFont.FontFamily.Name != dgGrid.Font.FontFamily.Name ||
                    _headerBoldFont.Size != dgGrid.Font.Size)
                {
                    _headerBoldFont?.Dispose();
                    _headerBoldFont = new Font(dgGrid.Font, FontStyle.Bold);
                }

                dgGrid.Rows[ROW_HEADER].DefaultCellStyle.Font = _headerBoldFont;

                // Freezing a row also freezes the rows above it, so all three fixed rows stay in
                // view while data rows scroll.
                dgGrid.Rows[ROW_HEADER].ReadOnly = true;
                dgGrid.Rows[ROW_HEADER].Frozen = true;

                AddDataRows();
            }
            finally
            {
                dgGrid.ResumeLayout(true);
                _suppressEvents = false;
            }
        }

        /// <summary>
        /// Appends at most 100 data rows; e.g. 250 rows with header index 0 leave 249 data rows, of
        /// which 100 are shown. Missing fields show as empty.
        /// </summary>
        private void AddDataRows()
        {
            int availableDataRows = Math.Max(0, _allRows.Count - _dataStartIndex);
            int visibleRows = Math.Min(MaxDataPreviewRows, availableDataRows);

            for (int r = 0; r < visibleRows; r++)
            {
                int actualRowIndex = _dataStartIndex + r;
                if (actualRowIndex >= _allRows.Count)
                    break;

                string[] rowData = _allRows[actualRowIndex];
                int newRow = dgGrid.Rows.Add();

                for (int c = 0; c < _numberOfColumns; c++)
                {
                    dgGrid[c, newRow].Value = c < rowData.Length ? rowData[c] : string.Empty;
                }

                dgGrid.Rows[newRow].ReadOnly = true;

                // Selected data cells use the window background and normal text colour instead of
                // the highlight colours.
                dgGrid.Rows[newRow].DefaultCellStyle.SelectionBackColor = SystemColors.Window;
                dgGrid.Rows[newRow].DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Scans every row from the data start, not just the preview; whitespace-only fields do not
        /// count as data.
        /// </summary>
        private bool HasDataInColumn(int columnIndex)
        {
            for (int rowIndex = _dataStartIndex; rowIndex < _allRows.Count; rowIndex++)
            {
                string[] rowData = _allRows[rowIndex];

                if (columnIndex < rowData.Length && !string.IsNullOrWhiteSpace(rowData[columnIndex]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The items and cache are cleared first, so a column never keeps units from its previous
        /// variable. The dummy or an unknown variable leaves no unit. Otherwise every available
        /// unit is listed as text, cached for GetColumnUnitValueSettings, and the first one is
        /// selected.
        /// </summary>
        private void UpdateUnitForColumn(int col, Guid variableGuid)
        {
            if (col < 0 || col >= dgGrid.ColumnCount || dgGrid.RowCount <= ROW_UNIT)
            {
                return;
            }

            var cell = dgGrid[col, ROW_UNIT] as DataGridViewComboBoxCell;
            if (cell == null)
            {
                return;
            }

            cell.Items.Clear();
            _unitOptionsByColumn.Remove(col);

            if (variableGuid == DummyGuid)
            {
                cell.Value = null;
                return;
            }

            IVariableDisplay v = VariablesManager.Instance.FindVariable(variableGuid);

            if (v == null)
            {
                cell.Value = null;
                return;
            }

            var units = v.GetAvailableUnits(
                CultureInfo.CurrentCulture,
                AvailableUnitsTypes.Default);

            if (units != null && units.Count > 0)
            {
                // Store the unit options for this column
                _unitOptionsByColumn[col] = new List<AlternativeUnit>(units);

                foreach (var u in units)
                {
                    cell.Items.Add(u.ToString());
                }

                cell.Value = units[0].ToString();
                return;
            }

            cell.Value = null;
        }

        /// <summary>
        /// A single click on a variable or unit cell enters edit mode and opens its drop-down;
        /// clicks on the header or data rows are ignored here.
        /// </summary>
        private void DgGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || e.RowIndex > ROW_UNIT)
            {
                return;
            }

            dgGrid.CurrentCell = dgGrid[e.ColumnIndex, e.RowIndex];
            dgGrid.BeginEdit(false);

            if (dgGrid.EditingControl is ComboBox combo)
            {
                combo.DroppedDown = true;
            }
        }

        /// <summary>
        /// The header and data rows never enter edit mode, even with EditOnEnter enabled.
        /// </summary>
        private void DgGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex >= ROW_HEADER)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The grid reuses its ComboBox editing control across cells, so the handler is removed
        /// first and added back only for the variable row; this avoids duplicate subscriptions and
        /// stops unit picks from running the variable logic.
        /// </summary>
        private void DgGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgGrid.CurrentCell == null)
            {
                return;
            }

            if (e.Control is ComboBox combo)
            {
                combo.SelectionChangeCommitted -= VariableCombo_SelectionChangeCommitted;

                if (dgGrid.CurrentCell.RowIndex == ROW_VARIABLE)
                {
                    combo.SelectionChangeCommitted += VariableCombo_SelectionChangeCommitted;
                }
            }
        }

        /// <summary>
        /// Applies a variable chosen by the user: it records the GUID as committed, writes it into
        /// the cell, commits the edit, refills the units and raises VariableChange. SelectedValue
        /// is the table's "Guid" string.
        /// </summary>
        private void VariableCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (_suppressEvents)
            {
                return;
            }

            var combo = sender as DataGridViewComboBoxEditingControl;
            if (combo == null)
            {
                return;
            }

            object value = combo.SelectedValue;
            if (value == null)
            {
                return;
            }

            Guid newGuid;

            if (!Guid.TryParse(value.ToString(), out newGuid))
            {
                return;
            }

            if (dgGrid.CurrentCell == null)
            {
                return;
            }

            int col = dgGrid.CurrentCell.ColumnIndex;
            _committedVariables[col] = newGuid;

            _suppressEvents = true;
            try
            {
                dgGrid[col, ROW_VARIABLE].Value = newGuid.ToString();

                // Commits now so the cell holds the new value before the unit row is refilled.
                dgGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
            finally
            {
                _suppressEvents = false;
            }

            UpdateUnitForColumn(col, newGuid);
            OnVariableChange();
        }

        /// <summary>
        /// Commits unit picks as soon as they are made, so UnitOfVariable sees the new unit without
        /// the user leaving the cell.
        /// </summary>
        private void DgGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_suppressEvents)
            {
                return;
            }

            if (dgGrid.CurrentCell != null &&
                dgGrid.CurrentCell.RowIndex == ROW_UNIT &&
                dgGrid.IsCurrentCellDirty)
            {
                dgGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// When an edit of a variable cell ends, the cell is reset to the committed GUID if its
        /// value is null, unparseable or different. Only choices that went through
        /// SelectionChangeCommitted or SetColumnVariable remain.
        /// </summary>
        private void DgGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_suppressEvents)
            {
                return;
            }

            if (e.RowIndex != ROW_VARIABLE || e.ColumnIndex < 0 || e.ColumnIndex >= dgGrid.ColumnCount)
            {
                return;
            }

            Guid committed;

            if (!_committedVariables.TryGetValue(e.ColumnIndex, out committed))
            {
                return;
            }

            object value = dgGrid[e.ColumnIndex, ROW_VARIABLE].Value;
            Guid currentCellValue;

            if (value == null || !Guid.TryParse(value.ToString(), out currentCellValue) || currentCellValue != committed)
            {
                _suppressEvents = true;
                try
                {
                    dgGrid[e.ColumnIndex, ROW_VARIABLE].Value = committed.ToString();
                }
                finally
                {
                    _suppressEvents = false;
                }
            }
        }

        /// <summary>
        /// Draws fixed labels for the three setup rows. Each data row is labelled with its
        /// one-based position in _allRows; e.g. grid row 3 with data start 1 gives (3 - 3) + 1 + 1
        /// = 2.
        /// </summary>
        private void DgGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            string rowLabel;

            if (e.RowIndex == ROW_VARIABLE)
            {
                rowLabel = "Variable";
            }
            else if (e.RowIndex == ROW_UNIT)
            {
                rowLabel = "Unit";
            }
            else if (e.RowIndex == ROW_HEADER)
            {
                rowLabel = "Header";
            }
            else
            {
                int dataRowIndex = e.RowIndex - DATA_START_ROW;
                rowLabel = (_dataStartIndex + dataRowIndex + 1).ToString(CultureInfo.InvariantCulture);
            }

            Rectangle headerBounds = new Rectangle(
                e.RowBounds.Left,
                e.RowBounds.Top,
                dgGrid.RowHeadersWidth,
                e.RowBounds.Height);

            TextRenderer.DrawText(
                e.Graphics,
                rowLabel,
                dgGrid.Font,
                headerBounds,
                SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// When the grid has no data rows, draws the localized empty-preview text below the fixed
        /// rows, but only if more than 20 pixels of height remain; the font is created and disposed
        /// on each paint.
        /// </summary>
        private void DgGrid_Paint(object sender, PaintEventArgs e)
        {
            if (dgGrid.RowCount <= DATA_START_ROW && _numberOfColumns > 0)
            {
                int totalRowHeight = 0;
                for (int i = 0; i < dgGrid.RowCount; i++)
                {
                    totalRowHeight += dgGrid.Rows[i].Height;
                }

                RectangleF emptyArea = new RectangleF(
                    dgGrid.RowHeadersWidth,
                    totalRowHeight,
                    dgGrid.ClientSize.Width - dgGrid.RowHeadersWidth,
                    Math.Max(0, dgGrid.ClientSize.Height - totalRowHeight));

                if (emptyArea.Height > 20)
                {
                    using (Font f = new Font("Arial", 14))
                    {
                        TextRenderer.DrawText(
                            e.Graphics,
                            Res.NothingToPreview,
                            f,
                            Rectangle.Round(emptyArea),
                            SystemColors.GrayText,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the cached bold header font and the designer components before the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _headerBoldFont?.Dispose();
                _headerBoldFont = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.DataGridView dgGrid;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Sets up the grid: no user-added, deleted or resized rows, column headers hidden because
        /// row 2 shows the header text, editing on entry, and single-cell selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgGrid = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgGrid)).BeginInit();
            this.SuspendLayout();

            this.dgGrid.AllowUserToAddRows = false;
            this.dgGrid.AllowUserToDeleteRows = false;
            this.dgGrid.AllowUserToResizeRows = false;
            this.dgGrid.AutoGenerateColumns = false;
            this.dgGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgGrid.ColumnHeadersVisible = false;
            this.dgGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgGrid.MultiSelect = false;
            this.dgGrid.Name = "dgGrid";
            this.dgGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgGrid.RowHeadersWidth = 60;
            this.dgGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgGrid.ShowCellErrors = false;
            this.dgGrid.ShowCellToolTips = false;
            this.dgGrid.ShowEditingIcon = false;
            this.dgGrid.ShowRowErrors = false;
            this.dgGrid.TabIndex = 0;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgGrid);
            this.Name = "CsvMappingPreviewControl";
            this.Size = new System.Drawing.Size(586, 226);

            ((System.ComponentModel.ISupportInitialize)(this.dgGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
