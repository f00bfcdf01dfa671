/*
 * Feeds an UltraGrid spreadsheet from a ResultsMatrix in virtual mode. The grid asks for each cell
 * through OnCellDataRequested, which formats the matrix value and keeps its text and flags in a
 * per-row cache; edits come back through OnCellDataUpdated and SetValueForCell into the matrix,
 * with a results-log entry. Columns are built from persisted column settings by ReplaceColumns and
 * ReinstateColumns, which keep the data band's columns and the grid's band 0 columns at the same
 * indexes and tag both with the same SpreadsheetColumn. Change batches from the matrix pass
 * through ResultsMatrix_MatrixChanged onto the UI thread and into OnMatrixChanged, which adds or
 * removes rows, clears cache entries, rebuilds columns and refreshes statistics. When delayed
 * updating is on, appended points only record the expected row count, and AppendAdditionalPoints
 * adds them later from the idle scheduler or the update timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Common.General;

using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;
using ResultsLog = CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Acts as the grid's virtual data source: the base UltraDataSource holds only the row count
    /// and column definitions, and cell text is supplied on request from _results. Rows.Count can
    /// lag behind _results.PointCount while insertions are deferred.
    /// </summary>
    public class TASpreadsheetTextData : UltraDataSource, ISpreadsheetData
    {
        #region Members
        /// <summary>
        /// Per-row cache of formatted text and value flags, keyed by data row index. It is cleared
        /// whenever rows shift, the data reloads or a variable's display changes, and it is set to
        /// null on dispose.
        /// </summary>
        private CachedPoints _cachedPoints = new CachedPoints();
        /// <summary>
        /// Set first thing in Dispose, so cell requests and queued matrix-change handlers that
        /// arrive afterwards return without touching the released fields.
        /// </summary>
        private bool _alreadyDisposed;
        /// <summary>
        /// When true, a change batch holding a single points insertion only records the new
        /// expected row count; AppendAdditionalPoints adds the rows later.
        /// </summary>
        private bool _delayedUpdateEnabled = false;
        /// <summary>
        /// Row count the grid should reach. It is set to Rows.Count after rows are actually
        /// inserted, or to the highest inserted End plus one when insertion is deferred. Example: a
        /// deferred append of points 100 to 129 sets it to 130 while Rows.Count stays at 100.
        /// </summary>
        private int _pointCountAtInsert;
        /// <summary>
        /// True while ReplaceColumns or ReinstateColumns rebuilds the columns;
        /// RegenerateColumnHeaders does nothing during that time.
        /// </summary>
        private bool _reinstatingColumns;
        private ResultsMatrix _results;
        /// <summary>
        /// When true, each header starts with the column letters (A, B, ...) on their own line; see
        /// MakeColumnText.
        /// </summary>
        private bool _showColumnCharacters = false;
        /// <summary>
        /// Controls whether header images and flag-based cell appearances are applied.
        /// </summary>
        private bool _showImages = false;
        private ISpreadsheet _spreadsheet;
        private ISpreadsheetStatistics _spreadsheetStatistics;
        /// <summary>
        /// Interval in milliseconds for the update timer; zero means no timer. No timer exists
        /// until the TimeBetweenUpdates setter runs, so the initial 500 has no effect by itself.
        /// </summary>
        private int _timeBetweenUpdates = 500;
        private UltraGrid _theUltraGrid;
        private IUndoableHelper _undoHelper;
        /// <summary>
        /// Windows Forms timer whose ticks call AppendAdditionalPoints; it is created and restarted
        /// by CreateTimer and disposed by DestroyTimer.
        /// </summary>
        private System.Windows.Forms.Timer _updateTimer;
        /// <summary>
        /// Forwards a properties change to the owning spreadsheet, together with the grid this data
        /// source feeds.
        /// </summary>
        public void OnPropertiesChanged(EventArgs e)
        {
            _spreadsheet.OnPropertiesChanged(e, _ultraGridParent);
        }

        public void OnSettingsChanged()
        {
            _spreadsheet.OnSettingsChanged();
        }

        /// <summary>
        /// Joins the comment texts with CRLF between them. Example: comments "a" and "b" give
        /// "a\r\nb". A single comment gives its text unchanged, and a null or empty list gives an
        /// empty string.
        /// </summary>
        protected static string CombineComments(CommentList comments)
        {
            if (comments != null)
            {
                if (comments.Count > 1)
                {
                    StringBuilder builder = new StringBuilder();

                    for (int i = 0; i < comments.Count; i++)
                    {
                        if (i != 0)
                        {
                            builder.Append("\r\n");
                        }

                        builder.Append(comments[i].Text);
                    }

                    return builder.ToString();
                }
                else
                {
                    if (comments.Count == 1)
                    {
                        return comments[0].Text;
                    }
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Passes the first visible row to the point cache; what happens with it is up to
        /// CachedPoints.
        /// </summary>
        internal void CheckPointsCache(int firstRowDisplayed)
        {


            _cachedPoints.FirstRowDisplayed = firstRowDisplayed;
        }


        /// <summary>
        /// Returns the cached value for a cell, or null when the row has no cache entry. For a
        /// column the row has not cached yet, CachedPoint.GetValue decides the result.
        /// </summary>
        private CachedValue GetCachedValue(SpreadsheetColumn column, int rowIndex)
        {
            CachedPoint point = _cachedPoints.GetPoint(rowIndex);

            if (point != null)
            {
                return point.GetValue(column);
            }

            return null;
        }


        /// <summary>
        /// Formats one cell and stores its text and flags in the row's cache entry, creating the
        /// entry on first use, then returns the stored value. OnCellDataRequested calls it on every
        /// cache miss.
        /// </summary>
        private CachedValue CacheValue(SpreadsheetColumn column, int dataRowNumber)
        {
            CachedValue value = new CachedValue();

            // A column whose variable index is past the matrix's variable count is cached with no
            // text or flags instead of being read from the matrix.
            if (column != null && column.VariableIndex < _results.VariableCount)
            {
                value.Text = GetFormattedValue(column, dataRowNumber);
                value.Flags = GetValueFlags(column, dataRowNumber);
            }

            CachedPoint point = _cachedPoints.GetPoint(dataRowNumber);

            if (point == null)
            {
                point = new CachedPoint();
                _cachedPoints.SetPoint(dataRowNumber, point);
            }

            point.SetValue(column, value);
            return value;
        }

        /// <summary>
        /// Gives a cell's display text. The result is empty for a hidden value, a null column, or a
        /// numeric column with no variable. Numbers are formatted by the column's variable using
        /// the current preferences, date-times use the current culture, and anything else is read
        /// from the matrix as a string.
        /// </summary>
        public string GetFormattedValue(SpreadsheetColumn column, int dataRowNumber)
        {
            if (column != null)
            {
                    if (_results.GetValueHidden(column.VariableIndex, dataRowNumber))
                    {
                        return string.Empty;
                    }
                    else if (IsColumnNumeric(column))
                    {
                    var value = _results.GetDouble(column.VariableIndex, dataRowNumber);
                        if (column.Variable != null)
                            return column.Variable.Format(value, this.VariablesHandler.VariablePreferences);
                    }
                    else if (IsColumnDateTime(column))
                    {
                        return _results.GetDateTime(column.VariableIndex, dataRowNumber).ToString(CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        return _results.GetString(column.VariableIndex, dataRowNumber);
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// Drops every cached row, so the next cell requests are formatted again from the matrix.
        /// </summary>
        public void ResetCachedPoints()
        {
            _cachedPoints.Clear();
        }

        /// <summary>
        /// Interval for the update timer in milliseconds; negative values are rejected by the
        /// parameter check.
        /// </summary>
        public int TimeBetweenUpdates
        {
            get
            {
                return _timeBetweenUpdates;
            }
            set
            {
                CheckParameter.ForMinimum(value, 0);

                // Turning it from non-zero to zero then we need to insert any missing points
                if (value == 0 && _timeBetweenUpdates > 0)
                {
                    AppendAdditionalPoints();
                }

                // The new interval is stored before CreateTimer, so the timer restarts with it, or
                // is destroyed when the interval is zero.
                _timeBetweenUpdates = value;
                CreateTimer();
            }
        }

        /// <summary>
        /// InitializeDelayedUpdate is called only on an actual change, so the idle-scheduler client
        /// is added or removed once per switch.
        /// </summary>
        public bool DelayedUpdateEnabled
        {
            get
            {
                return _delayedUpdateEnabled;
            }
            set
            {
                if (_delayedUpdateEnabled != value)
                {
                    _delayedUpdateEnabled = value;
                    InitializeDelayedUpdate();
                }
            }
        }

        /// <summary>
        /// Registers with the idle scheduler when delayed updating is on. Otherwise it appends
        /// pending points and unregisters. The constructor also calls this; no results are set at
        /// that point, so the append does nothing there.
        /// </summary>
        private void InitializeDelayedUpdate()
        {
            if (_delayedUpdateEnabled)
            {
                StartDelayedUpdate();
            }
            else
            {
                StopDelayedUpdate();
            }
        }

        private void StartDelayedUpdate()
        {
            // Registers OnDelayedUpdate with the application's idle scheduler, with a five-second
            // span, so deferred points are appended from idle processing and not on each
            // insertion.
            MainApp.App.IdleScheduler.AddClientForIdleProcessing(6, new TimeSpan(0, 0, 5), OnDelayedUpdate);
        }

        private void OnDelayedUpdate(object sender, EventArgs e)
        {
            AppendAdditionalPoints();
        }

        /// <summary>
        /// The append runs before unregistering, so points deferred while delayed updating was on
        /// still reach the grid.
        /// </summary>
        private void StopDelayedUpdate()
        {
            // First append any missing rows
            AppendAdditionalPoints();

            // then kill the timer
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(OnDelayedUpdate);
        }


        /// <summary>
        /// Will create the timer if the timeout is greater than zero since it could have been switched off while the timer was not running
        /// </summary>
        private void CreateTimer()
        {
            // A zero interval means no periodic appends, so any existing timer is disposed and no
            // new one is made.
            if (_timeBetweenUpdates == 0)
            {
                DestroyTimer();
                return;
            }




            // An existing timer is stopped here and restarted below, so the new interval counts
            // from now. A new timer is wired to OnUpdateTimer only once, which keeps Tick from
            // getting a second handler.
            if (_updateTimer != null)
            {
                _updateTimer.Stop(); // Will not touch it if it's already stopped
            }
            else
            {
                // The timer or the timeout or both have not yet been created
                _updateTimer = new Timer();
                _updateTimer.Tick += OnUpdateTimer;
            }

            _updateTimer.Interval = _timeBetweenUpdates;
            _updateTimer.Start();
        }

        /// <summary>
        /// Disposes the timer and clears the field, so the next CreateTimer call builds a fresh
        /// one.
        /// </summary>
        private void DestroyTimer()
        {
            if (_updateTimer != null)
            {
                _updateTimer.Dispose();
                _updateTimer = null;
            }
        }

        /// <summary>
        /// Each tick appends points whose insertion was deferred; the timer keeps running at the
        /// same interval.
        /// </summary>
        private void OnUpdateTimer(object myObject, EventArgs myEventArgs)
        {
            AppendAdditionalPoints();

        }

        /// <summary>
        /// Catches the grid up with the matrix after deferred insertions. It acts only when the
        /// expected count in _pointCountAtInsert exceeds Rows.Count, and then appends every point
        /// from Rows.Count up to the matrix's current PointCount. Example: Rows.Count 100,
        /// _pointCountAtInsert 130 and PointCount 135 give one range starting at 100 with 35
        /// points, so all 135 rows exist afterwards.
        /// </summary>
        private void AppendAdditionalPoints()
        {
            if (_results != null)
            {
                int rowsInSpreadsheet = _pointCountAtInsert;
                int numberOfPointsInMatrix = Rows.Count;

                if (rowsInSpreadsheet > numberOfPointsInMatrix)
                {
                    // PointCount is read and the rows are inserted inside one transaction on the
                    // results, the same way the other matrix readers in this class work.
                    using (Transaction transaction = Transaction.On(Results))
                    {
                        int count = _results.PointCount;

                        if (count > numberOfPointsInMatrix)
                        {
                            // Apply points
                            List<PointRange> pointRanges =
                                new List<PointRange>() { new PointRange(numberOfPointsInMatrix, count - numberOfPointsInMatrix) };
                            // IgnoreTimer.Yes makes OnInsertedPoints add the rows now even with
                            // delayed updating on; without it the insertion would only be deferred
                            // again.
                            OnInsertedPoints(pointRanges, IgnoreTimer.Yes);
                        }
                    }
                }
            }
        }
        #endregion

        /////////////////////////////////////////////////////////////////

        #region TASpreadsheetTextData()

        internal TASpreadsheetTextData(ISpreadsheet spreadsheet, ISpreadsheetStatistics spreadsheetStatistics, UltraGrid parent, IVariablesHandler variablesHandler, IUndoableHelper undoHelper)
        {
            // Stores the spreadsheet, statistics, variables handler, undo helper and grid. No rows
            // or columns exist until Results is assigned.
            _spreadsheet = spreadsheet;
            _spreadsheetStatistics = spreadsheetStatistics;
            VariablesHandler = variablesHandler;
            _undoHelper = undoHelper;
            _theUltraGrid = parent;

            // Delayed updating is off by default, so this only unregisters from the idle
            // scheduler; the append does nothing while _results is null.
            InitializeDelayedUpdate();
        }
        #endregion

        /////////////////////////////////////////////////////////////////

        #region Properties

        private UltraGrid _ultraGridParent
        {
            get { return _theUltraGrid; }
        }

        /// <summary>
        /// Assigning a different matrix rewires everything. The old matrix's change handler is
        /// detached and the row count is set to the new PointCount. Columns are then rebuilt from
        /// the spreadsheet's stored settings, after dropping entries whose variables the matrix
        /// lacks. Null is rejected, and assigning the same matrix again does nothing.
        /// </summary>
        public ResultsMatrix Results
        {
            get
            {
                return _results;
            }
            set
            {
                CheckParameter.ForNull(value);

                if (_results != value)
                {
                    if (_results != null)
                    {
                        _results.Events.OnChanged -= ResultsMatrix_MatrixChanged;
                    }

                    _results = value;
                    // Rows are sized to the matrix first; OnCellDataRequested shows indexes at or
                    // beyond PointCount as empty.
                    Rows.SetCount(_results.PointCount);
                    _spreadsheet.SetRowSelectorWidth(_ultraGridParent);

                    SpreadsheetDataProcedureSettings settings = _spreadsheet.GetColumnSettings(_ultraGridParent);
                    RemoveInvalidColumns(settings);
                    SetColumns(settings);

                    // The handler is attached only after the columns are built, so change events
                    // raised before this point, for example while adding a derivative or a global
                    // calculation, do not reach this instance.
                    _results.Events.OnChanged += ResultsMatrix_MatrixChanged;
                }
            }
        }

        /// <summary>
        /// Setting this rebuilds every header caption, so the letters appear or disappear on all
        /// columns at once.
        /// </summary>
        public bool ShowColumnCharacters
        {
            get
            {
                return _showColumnCharacters;
            }
            set
            {
                _showColumnCharacters = value;
                ReplaceColumnHeaders();
            }
        }

        /// <summary>
        /// The value is only stored; it takes effect at the next SetColumnImage call or cell
        /// request.
        /// </summary>
        public bool ShowImages
        {
            get
            {
                return _showImages;
            }
            set
            {
                _showImages = value;
            }
        }

        /// <summary>
        /// Source of variables and display preferences for names, units and number formats; set in
        /// the constructor and cleared on dispose.
        /// </summary>
        public IVariablesHandler VariablesHandler { get; private set; }

        /// <summary>
        /// Lets callers skip header work while columns are being rebuilt.
        /// </summary>
        public bool ReinstatingColumns
        {
            get { return _reinstatingColumns; }
        }

        #endregion

        /////////////////////////////////////////////////////////////////

        #region Public API

        #region OnVariableChanged

        private void Variable_VariableChanged(object sender, VariableEventArgs e)
        {
            // Handles a variable's VariableChanged event by refreshing the header of every column
            // that shows that variable. The counter i walks the data band columns and is also used
            // on grid band 0, which relies on both column lists sharing indexes. The whole point
            // cache is dropped because cached cell text was formatted with the variable's old
            // settings.
            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                int i = 0;

                foreach (UltraDataColumn col in Band.Columns)
                {
                    SpreadsheetColumn spreadColumn = col.Tag as SpreadsheetColumn;

                    if (spreadColumn != null)
                    {
                        if (spreadColumn.VariableId == e.VariableId)
                        {
                            _ultraGridParent.DisplayLayout.Bands[0].Columns[i].Header.Caption = MakeColumnText(spreadColumn,
                                spreadColumn.ColumnCharacters);
                            spreadColumn.ClearCachedText();

                            // Clear the point cache
                            _cachedPoints.Clear();
                            InvalidateColumn(i);
                        }
                    }

                    i++;
                }

                // The spreadsheet is told once, after all matching columns are refreshed.
                _spreadsheet.OnVariableChanged(this._ultraGridParent);
            }
        }

        #endregion
        #region col ref 091223

        /// <summary>
        /// Rewrites every tagged column's caption; this is used when the letter display is toggled.
        /// Columns without a SpreadsheetColumn tag, such as the hidden point-number column, are
        /// left alone.
        /// </summary>
        private void ReplaceColumnHeaders()
        {
            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                int i = 0;

                foreach (UltraDataColumn col in Band.Columns)
                {
                    SpreadsheetColumn spreadColumn = col.Tag as SpreadsheetColumn;

                    if (spreadColumn != null)
                    {
                        _ultraGridParent.DisplayLayout.Bands[0].Columns[i].Header.Caption = MakeColumnText(spreadColumn,
                            spreadColumn.ColumnCharacters);
                        spreadColumn.ClearCachedText();

                        InvalidateColumn(i);
                    }

                    i++;
                }
            }
        }


        /// <summary>
        /// Detaches from each column variable's VariableChanged, clears both column tags, resets
        /// statistics and then removes all data band columns. It does nothing when the grid has no
        /// band.
        /// </summary>
        private void ClearColumns()
        {
            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                for (int i = 0; i < Band.Columns.Count; i++)
                {
                    SpreadsheetColumn column = GetColumn(i);

                    if (column != null)
                    {
                        if (column.Variable != null)
                        {
                            column.Variable.VariableChanged -= Variable_VariableChanged;
                        }

                        // Guards against a grid band that has no columns while the data band still
                        // does.
                        if (_ultraGridParent.DisplayLayout.Bands[0].Columns.Count > 0)
                            _ultraGridParent.DisplayLayout.Bands[0].Columns[i].Tag = null;
                    }

                    Band.Columns[i].Tag = null;
                }

                // 2012 - we noticed this late in the release - if we don't call this, clicking on a spreadsheet header will see a bad column index being used
                if (_spreadsheetStatistics != null)
                    _spreadsheetStatistics.ClearStatistics(_ultraGridParent);

                // Columns are removed last, after the tags and handlers are released, so no
                // SpreadsheetColumn stays reachable from the grid.
                Band.Columns.Clear();
            }
        }

        /// <summary>
        /// Drops settings entries whose variable the matrix does not list. It walks backwards so
        /// RemoveAt does not skip the entry that slides into the removed slot. Entries with an
        /// empty variable id, which become the point-number column, are always kept.
        /// </summary>
        private void RemoveInvalidColumns(SpreadsheetDataProcedureSettings settings)
        {
            List<Guid> availableVariables = Results.GetVariables(111, false);

            for (int i = settings.ColumnSettings.Count - 1; i >= 0; i--)
            {
                Guid variableId = settings.ColumnSettings[i].Variable;

                if (variableId != Guid.Empty)
                {
                    if (!availableVariables.Contains(variableId))
                    {
                        settings.ColumnSettings.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds all columns from the column list in the settings.
        /// </summary>
        internal void SetColumns(SpreadsheetDataProcedureSettings settings)
        {
            ReplaceColumns(settings.ColumnSettings);
        }

        /// <summary>
        /// Puts the same SpreadsheetColumn on the data band column and the grid column at one
        /// index; GetColumn and the header code rely on this. A null column clears both tags and
        /// subscribes nothing.
        /// </summary>
        private void ConnectColumn(SpreadsheetColumn column, int index)
        {
            Band.Columns[index].Tag = column;
            _ultraGridParent.DisplayLayout.Bands[0].Columns[index].Tag = column;

            if (column != null)
            {
                column.VariableChanged += column_VariableChanged;
                column.UnitsChanged += column_UnitsChanged;
            }
        }

        /// <summary>
        /// Column-level variable changes and units changes both only ask the spreadsheet to react.
        /// </summary>
        private void column_VariableChanged(object sender, EventArgs e)
        {
            _spreadsheet.OnVariableChanged(_ultraGridParent);
        }

        private void column_UnitsChanged(object sender, EventArgs e)
        {
            _spreadsheet.OnVariableChanged(_ultraGridParent);
        }

        /// <summary>
        /// Appends a hidden column keyed "$PointNumber" with the point-number caption and makes it
        /// the band's scroll-tip field. OnCellDataRequested fills grid column 0 with 1-based row
        /// numbers.
        /// </summary>
        private void AddHiddenPointNumberColumn()
        {
            int columnIndex = Band.Columns.Count;
            Band.Columns.Add("$PointNumber");
            _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Header.Caption = Trios.Properties.Resources.SpreadsheetPointNumberHeader;
            _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Hidden = true;
            _ultraGridParent.DisplayLayout.Bands[0].ScrollTipField = _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Key;
        }


        /// <summary>
        /// Marks one header's UI element dirty, if it has one, and then invalidates the whole grid.
        /// Out-of-range indexes skip the header step. An ArgumentOutOfRangeException from the grid
        /// is traced and not rethrown.
        /// </summary>
        public void InvalidateColumn(int index)
        {
            try
            {
                if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
                {
                    if (index >= 0 && index < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count)
                    {
                        if (_ultraGridParent.DisplayLayout.Bands[0].Columns[index].Header.GetUIElement() != null)
                            _ultraGridParent.DisplayLayout.Bands[0].Columns[index].Header.GetUIElement().DirtyChildElements();
                    }
                }
                _ultraGridParent.Invalidate();
            }
            catch (ArgumentOutOfRangeException ex)
            {
                System.Diagnostics.Trace.WriteLine("InvalidateColumn exception " + ex.ToString());
            }
        }

        /// <summary>
        /// Looks the column up by reference; an absent column gives -1, which only invalidates the
        /// grid.
        /// </summary>
        public void InvalidateColumn(SpreadsheetColumn column)
        {
            InvalidateColumn(GetColumnIndex(column));
        }

        /// <summary>
        /// Refreshes a column after its variable changes: new caption, cleared cached header text,
        /// new image, and then the spreadsheet is notified. Nothing happens when the column is not
        /// found.
        /// </summary>
        public void OnColumnVariableChanged(SpreadsheetColumn column)
        {
            int columnIndex = GetColumnIndex(column);

            if (columnIndex >= 0 && columnIndex < Band.Columns.Count)
            {
                if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
                {
                    if (columnIndex < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count)
                    {
                        _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Header.Caption =
                            MakeColumnText(column, column.ColumnCharacters);
                        column.ClearCachedText();

                        SetColumnImage(columnIndex);
                    }
                }

                _spreadsheet.OnVariableChanged(_ultraGridParent);
            }
        }

        /// <summary>
        /// Does the same as OnColumnVariableChanged but updates only the caption and image; the
        /// cached text is kept and the spreadsheet is not notified.
        /// </summary>
        public void OnColumnHeaderChanged(SpreadsheetColumn column)
        {
            int columnIndex = GetColumnIndex(column);

            if (columnIndex >= 0 && columnIndex < Band.Columns.Count)
            {
                if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
                {
                    if (columnIndex < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count)
                    {
                        _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Header.Caption =
                            MakeColumnText(column, column.ColumnCharacters);

                        SetColumnImage(columnIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Assigns the variable and letters only when the variables handler knows the id; otherwise
        /// the column is left as it was.
        /// </summary>
        public void InitializeColumn(SpreadsheetColumn column, Guid variableId, string columnCharacters)
        {
            IVariableDisplay variable = GetVariable(variableId);

            if (variable != null)
            {
                column.VariableId = variableId;
                column.ColumnCharacters = columnCharacters;
            }
        }

        /// <summary>
        /// Same as the id overload, for a variable already in hand; a null variable leaves the
        /// column unchanged.
        /// </summary>
        public void InitializeColumn(SpreadsheetColumn column, IVariableDisplay variable, string columnCharacters)
        {
            if (variable != null)
            {
                column.VariableId = variable.Id;
                column.ColumnCharacters = columnCharacters;
            }
        }

        public IVariableDisplay GetVariable(Guid variableId)
        {
            return VariablesHandler.GetVariable(variableId);
        }

        /// <summary>
        /// Maps a variable id to its position in the matrix. Columns keep this as VariableIndex,
        /// which has to be refreshed when variables are added or removed (see OnRemovedVariables).
        /// </summary>
        public int GetVariableIndex(Guid variableId)
        {
            return _results.GetVariableIndex(variableId);
        }

        /// <summary>
        /// Builds a header caption of up to three lines: the optional letters, the variable name
        /// converted to rich text in the header font, and the units. Example: letters "B", name
        /// "Temp" and units "°C" with letters shown give "B", a NewLine, the rich-text name, "\n"
        /// and "°C". A column without a variable shows the undefined-column text, under the letters
        /// when they are shown.
        /// </summary>
        public string MakeColumnText(SpreadsheetColumn column, string columnCharacters)
        {
            if (column.Variable != null)
            {
                string text = column.Variable.GetCurrentName(VariablesHandler.VariablePreferences, null);

                // Convert variable text to a Rich-Text string, format them based on the header style.
                text = VariablesRichTextHelper.ExpandVariableTextToRichText(text, _spreadsheet.GetHeaderFontSettings());

                string units = column.Variable.GetCurrentUnits(VariablesHandler.VariablePreferences);

                if (_showColumnCharacters == true)
                {
                    return columnCharacters + Environment.NewLine + text + "\n" + units;
                }
                else
                {
                    return text + "\n" + units;
                }
            }

            if (_showColumnCharacters == true)
            {
                return columnCharacters + "\n" + Trios.Properties.Resources.SpreadsheetUndefinedColumn;
            }

            return Trios.Properties.Resources.SpreadsheetUndefinedColumn;
        }

        /// <summary>
        /// Returns the name produced with the "{0}" pattern, or an empty string when the column has
        /// no variable.
        /// </summary>
        public string GetColumnName(SpreadsheetColumn column)
        {
            if (column.Variable != null)
            {
                return column.Variable.GetCurrentName(VariablesHandler.VariablePreferences, "{0}");
            }

            return string.Empty;
        }

        public string GetColumnUnits(SpreadsheetColumn column)
        {
            if (column.Variable != null)
            {
                return column.Variable.GetCurrentUnits(VariablesHandler.VariablePreferences);
            }

            return string.Empty;
        }

        /// <summary>
        /// Autosizes to the widest content over all rows in the band and then adds 6 to the width;
        /// invalid indexes are ignored.
        /// </summary>
        internal void AutoSizeColumn(int index)
        {
            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                if (index >= 0 && index < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count)
                {
                    _ultraGridParent.DisplayLayout.Bands[0].Columns[index].PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
                    _ultraGridParent.DisplayLayout.Bands[0].Columns[index].Width += 6;
                }
            }
        }

        internal void AutoSizeColumn(SpreadsheetColumn column)
        {
            AutoSizeColumn(GetColumnIndex(column));
        }

        /// <summary>
        /// Puts previously removed columns back at their stored indexes and restores width (80 when
        /// none was stored), hidden state and visible position. Entries are inserted in list order,
        /// so each stored index must be valid for the columns present at that moment. The flag is
        /// cleared in finally, so a failure does not leave header regeneration switched off.
        /// </summary>
        internal void ReinstateColumns(List<ColumnDataPersist> columnsToReinstate)
        {
            _reinstatingColumns = true;

            try
            {
                foreach (ColumnDataPersist columnDataItem in columnsToReinstate)
                {
                    SpreadsheetColumn ssColumn = CreateColumn(columnDataItem);
                    int columnIndex = columnDataItem.ColumnIndex;

                    if (ssColumn.Variable != null)
                    {
                        // Subscribes the same handler as ReplaceColumns, so ClearColumns can later
                        // unsubscribe it.
                        ssColumn.Variable.VariableChanged += Variable_VariableChanged;

                        InsertColumn(columnDataItem.ColumnCharacters, ssColumn, columnIndex);
                    }
                    else
                    {
                        // An entry with no variable id is the point-number column; it is re-added
                        // as the hidden artificial column and gets no SpreadsheetColumn tag.
                        if (ssColumn.VariableId == Guid.Empty)
                        {
                            // Add artificial column
                            AddHiddenPointNumberColumn();
                            ssColumn = null;
                        }
                        else
                        {
                            // A variable id the handler does not know still gets a column, shown
                            // with the undefined-column caption.
                            InsertColumn(columnDataItem.ColumnCharacters, ssColumn, columnIndex);
                        }
                    }

                    _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Width =
                        columnDataItem.Size.Width > 0 ? columnDataItem.Size.Width : 80;
                    _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Hidden = columnDataItem.Hidden;
                    _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Header.VisiblePosition = columnDataItem.VisiblePosition;
                    ConnectColumn(ssColumn, columnIndex);
                    SetColumnImage(columnIndex);
                }

                // Notifies the spreadsheet once, after all columns are in place.
                _spreadsheet.OnAvailableObjectsChanged(EventArgs.Empty, _ultraGridParent);
            }
            finally
            {
                _reinstatingColumns = false;
            }
        }

        /// <summary>
        /// Inserts a string-typed data column keyed by the letters, then sets up the grid column
        /// created at the same index.
        /// </summary>
        private void InsertColumn(string columnCharacters, SpreadsheetColumn column, int columnIndex)
        {
            Band.Columns.Insert(columnIndex, columnCharacters, typeof(string));
            UltraGridColumn col = _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex];
            InitializeGridColumn(columnCharacters, column, col);
        }

        /// <summary>
        /// Appends a string-typed data column and sets up the grid column that is now last.
        /// </summary>
        private void AddColumn(string columnCharacters, SpreadsheetColumn column)
        {
            Band.Columns.Add(columnCharacters, typeof(string));
            UltraGridColumn col = _ultraGridParent.DisplayLayout.Bands[0].Columns[Band.Columns.Count - 1];
            InitializeGridColumn(columnCharacters, column, col);
        }

        /// <summary>
        /// Sets the caption and cell alignment; this is where the header text first appears.
        /// </summary>
        private void InitializeGridColumn(string columnCharacters, SpreadsheetColumn column,
            UltraGridColumn gridColumn)
        {
            gridColumn.Header.Caption = MakeColumnText(column, columnCharacters);
            gridColumn.CellAppearance.TextHAlign = GetTextAlign(column);
        }

        /// <summary>
        /// Numeric columns align right; everything else aligns left.
        /// </summary>
        private HAlign GetTextAlign(SpreadsheetColumn column)
        {
            HAlign alignment = HAlign.Right;

            if (!IsColumnNumeric(column))
            {
                alignment = HAlign.Left;
            }

            return alignment;
        }

        /// <summary>
        /// Rebuilds every column from persisted settings. Columns are cleared and the list is
        /// reordered by GetOrderedColumns. Each entry whose variable is in the matrix, or whose id
        /// is empty, becomes a column; missing derivatives and global user calculations are first
        /// added to the matrix. Entries still missing are skipped, which is why colIndex counts
        /// grid columns separately from i. Widths come from the settings or are measured from the
        /// header text, and then all unsized visible columns get the widest measured width.
        /// </summary>
        internal void ReplaceColumns(List<ColumnDataPersist> columnsToSet)
        {
            ClearColumns();
            _reinstatingColumns = true;

            try
            {
                // Reordering also rewrites ColumnCharacters, so the letters follow the new order.
                List<ColumnDataPersist> processedColumns = GetOrderedColumns(columnsToSet);
                bool newMaxWidth = false;
                int maxWidth = -1;
                int colIndex = 0;
                int colMargin = 0;
                int colMinWidth = 0;

                // All matrix additions and reads for the rebuild happen inside one transaction on
                // the results.
                using (Transaction transaction = Transaction.On(Results))
                {
                    // A Graphics from the grid and the header font are needed to measure caption
                    // widths.
                    using (Graphics graphics = _ultraGridParent.CreateGraphics())
                    {
                        FontSettings fontSettings = _spreadsheet.GetHeaderFontSettings();

                        using (Font font = fontSettings.GetFont())
                        {
                            // columnsToSet and processedColumns have the same count, so i indexes
                            // both lists.
                            for (int i = 0; i < columnsToSet.Count; i++)
                            {
                                Guid variableId = processedColumns[i].Variable;

                                // Ensure we have the column contained in results if it is calculated - the won't be in columnsToSet.
                                if (!Results.ContainsVariable(variableId) && variableId != Guid.Empty)
                                {
                                    // When a derivative id can be split back into its y, x and
                                    // derivative type, the derivative is looked up or computed
                                    // instead of the entry being dropped.
                                    if (VariablesManager.Instance.Derivatives.FindVariableIdsFromDerivativeVariableId(variableId, out var yVariableId, out var xVariableId, out var derivativeType))
                                    {
                                        // The derivative column is not available, and it is a derivative variable: generate derivative.
                                        if (Results.ContainsEquivalentDerivativeVariable(yVariableId, xVariableId, derivativeType, out var derivativeVariableId))
                                        {
                                            // Don't re-add the derivative as there is an equivalent derivative which is present in results.
                                            // But, set the processColumns array appropriately. A derivative would only be present in Results if
                                            // it were already present, so no need to add it.
                                            // Note that it is possible that the variable id for the found derivative may not be the same that was processed in unprocessedColumns.
                                            processedColumns[i].Variable = derivativeVariableId;
                                        }
                                        else
                                        {
                                            // Computes the derivative into the matrix. A
                                            // Guid.Empty result leaves the entry's id unchanged,
                                            // and the entry is then skipped below unless the
                                            // matrix contains it.
                                            derivativeVariableId = AddDerivative(derivativeType, yVariableId, xVariableId);

                                            if (derivativeVariableId != Guid.Empty)
                                            {
                                                // Even though generated, the derivative could be recalculated with a different variable id.
                                                processedColumns[i].Variable = derivativeVariableId;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // If the variable exists in VariablesManager as a global, user-defined calculation, then add the variable
                                        // to results.
                                        var variable = VariablesManager.Instance.FindVariable(variableId);
                                        // Only global user-defined variables are added; any other
                                        // variable missing from the matrix leaves the entry to be
                                        // skipped.
                                        if (variable != null && variable is UserDefinedVariable calc && calc.IsGlobal)
                                        {
                                            var isCalculated = calc.IsCalculated;
                                            var valueStorage = calc.StorageType;
                                            Results.AddVariable(variableId, valueStorage, isCalculated ? ResultsColumn.IsCalculated.Yes : ResultsColumn.IsCalculated.No);
                                            // Add results will add the column with flags, so isCalculated should be set appropriately.
                                        }
                                    }
                                }


                                // An entry becomes a column only if it is the point-number entry
                                // or its variable is now in the matrix.
                                if (processedColumns[i].Variable == Guid.Empty || Results.ContainsVariable(processedColumns[i].Variable))
                                {
                                    SpreadsheetColumn ssColumn = CreateColumn(processedColumns[i]);

                                    if (ssColumn.Variable != null)
                                    {
                                        // Subscribed so the header text follows later changes to
                                        // the variable; ClearColumns removes the handler.
                                        ssColumn.Variable.VariableChanged += Variable_VariableChanged;

                                        AddColumn(processedColumns[i].ColumnCharacters, ssColumn);
                                    }
                                    else
                                    {
                                        // Only a first entry with an empty id becomes the hidden
                                        // point-number column; an empty id further on gets an
                                        // ordinary undefined column.
                                        if (ssColumn.VariableId == Guid.Empty && i == 0)
                                        {
                                            // Add artificial column
                                            AddHiddenPointNumberColumn();
                                            ssColumn = null;
                                        }
                                        else
                                        {
                                            AddColumn(processedColumns[i].ColumnCharacters, ssColumn);
                                        }
                                    }

                                    // A stored width is used as it is, and the max-width pass
                                    // below leaves these columns alone.
                                    if (processedColumns[i].Size.Width > 0)
                                    {
                                        _ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex].Width = processedColumns[i].Size.Width;
                                    }
                                    else
                                    {
                                        // The margin and minimum width are measured once, on the
                                        // first entry, and reused for later entries; if the first
                                        // entry has a stored width, both stay 0.
                                        if (i == 0) // first column so calculate margins
                                        {
                                            colMargin = GetColumnExtraWidth(graphics, font, out colMinWidth);
                                        }

                                        RichTextSizes _size = RichTextHandler.Measure(graphics,
                                            _ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex].Header.Caption, 0, Rectangle.Empty,
                                            RichTextProcessingStates.None, font);

                                        // The measured caption width is rounded up to a whole
                                        // number and raised to at least the width of the
                                        // eight-character sample.
                                        int measuredWidth = (int)Math.Ceiling(_size.NonRotatedSize.Width);

                                        if (measuredWidth < colMinWidth) measuredWidth = colMinWidth;

                                        //_colMargin is new but seems to make column sizing OK
                                        _ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex].Width = measuredWidth + colMargin + 6;

                                        if (_ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex].Width > maxWidth)
                                        {
                                            maxWidth = _ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex].Width;
                                        }

                                        // Records that at least one width was measured, which
                                        // triggers the equalizing pass.
                                        newMaxWidth = true;
                                    }

                                    _ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex].Hidden = processedColumns[i].Hidden;
                                    // The tag is set after the width and hidden state; ssColumn is
                                    // null for the point-number column.
                                    ConnectColumn(ssColumn, colIndex);
                                    SetColumnImage(colIndex);

                                    // Statistics rows are added for the stored start and end rows
                                    // when the entry had them.
                                    if (processedColumns[i].HasStatistics)
                                    {
                                        if (_spreadsheetStatistics != null)
                                            _spreadsheetStatistics.AddStatisticsToColumn(_ultraGridParent.DisplayLayout.Bands[0].Columns[colIndex],
                                                processedColumns[i].StatisticsStartRow, processedColumns[i].StatisticsEndRow,
                                                _ultraGridParent, Results);
                                    }

                                    colIndex++;
                                }
                            }

                            // work out the maximum stored column width and use that for all columns we lost the width for
                            if (newMaxWidth)
                            {
                                // colPos repeats the first loop's skip rule, so it lands on the
                                // same grid columns. Every unsized, visible column gets maxWidth;
                                // for measured widths 78, 90 and 64, all three end at 90.
                                int colPos = 0;

                                foreach (ColumnDataPersist col in processedColumns)
                                {
                                    if (col.Variable == Guid.Empty || Results.ContainsVariable(col.Variable))
                                    {
                                        if (col.Size.Width <= 0)
                                        {
                                            if (!_ultraGridParent.DisplayLayout.Bands[0].Columns[colPos].Hidden)
                                            {
                                                _ultraGridParent.DisplayLayout.Bands[0].Columns[colPos].Width = maxWidth;
                                            }
                                        }

                                        colPos++;
                                    }
                                }
                            }

                            // The spreadsheet is notified once, after all columns and widths are
                            // set.
                            _spreadsheet.OnAvailableObjectsChanged(EventArgs.Empty, _ultraGridParent);
                        }
                    }
                }
            }
            finally
            {
                _reinstatingColumns = false;
            }
        }

        /// <summary>
        /// Computes a derivative of y against x, writes it into the matrix and returns its variable
        /// id. It needs the results' zone to be an IResultsZone with both inputs in that zone's
        /// matrix, and both variables known to the manager; otherwise it returns Guid.Empty. The id
        /// comes from the derivatives registry using units and display factors, and the variable is
        /// registered if unknown. The analysis model's output is copied back by original point
        /// number, and then a reload is reported.
        /// </summary>
        private Guid AddDerivative(DerivativeType type, Guid requiredYVariable, Guid requiredXVariable)
        {
            var derivativeVariableId = Guid.Empty;

            if (Results.Zone is IResultsZone zone)
            {
                using (Transaction transaction = Transaction.On(zone))
                {
                    var yVariableId = requiredYVariable;
                    var xVariableId = requiredXVariable;

                    if (zone.Matrix.ContainsVariable(xVariableId) && zone.Matrix.ContainsVariable(yVariableId))
                    {
                        // Both x and y variables are available.
                        IVariableDisplay xVariable = VariablesManager.Instance.FindVariable(xVariableId);
                        IVariableDisplay yVariable = VariablesManager.Instance.FindVariable(yVariableId);

                        if (xVariable != null && yVariable != null)
                        {
                            IVariablePreferences preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

                            // Converting 1.0 gives the factor from stored to display units;
                            // together with the units, this selects the derivative's id.
                            double xDisplayFactor = xVariable.ConvertToDisplay(1.0, preferences);
                            string xUnits = xVariable.GetCurrentUnits(preferences);
                            string xName = xVariable.GetCurrentName(preferences, "{0}");
                            string xSecondaryName = xVariable.GetCurrentName(preferences, "{1}");

                            double yDisplayFactor = yVariable.ConvertToDisplay(1.0, preferences);
                            string yUnits = yVariable.GetCurrentUnits(preferences);
                            string yName = yVariable.GetCurrentName(preferences, "{0}");
                            string ySecondaryName = yVariable.GetCurrentName(preferences, "{1}");

                            derivativeVariableId = VariablesManager.Instance.Derivatives.GetSpecificDerivativeId(yVariableId, xVariableId, type,
                                yUnits, xUnits, yDisplayFactor, xDisplayFactor, false, false, out Guid relatedVariableId);

                            // Registering under the same id lets FindVariable and later rebuilds
                            // resolve this derivative.
                            if (VariablesManager.Instance.FindVariable(derivativeVariableId) == null)
                            {
                                // Register the derivative variable so it can be found again.
                                string derivativeName = VariablesManager.Instance.Derivatives.GetDerivativeName(type, yName, ySecondaryName, yUnits, false,
                                    xName, xSecondaryName, xUnits, false, out string derivativeSecondaryName, out string derivativeUnits,
                                    xVariableId, yVariableId);
                                string derivativeTypeId = VariablesManager.Instance.Derivatives.GetDerivativeTypeId(type,
                                    (yVariable as Variable).TypeId, false, (xVariable as Variable).TypeId, false);
                                VariablesManager.Instance.Derivatives.AddDerivativeVariable(derivativeVariableId, relatedVariableId, derivativeName,
                                    derivativeSecondaryName, derivativeUnits, derivativeTypeId);
                            }

                            // The model takes its technique, window type and window from the
                            // global analysis options.
                            if (AnalysisManager.Instance.Create(AnalysisModels.Derivative) is DerivativeModel model)
                            {
                                model.DerivativeTechnique = AnalysisOptions.Instance.DerivativeTechnique;
                                model.DerivativeType = type;
                                model.WindowType = AnalysisOptions.Instance.DerivativeAndSmoothingWindowType;
                                model.Window = AnalysisOptions.Instance.DerivativeWindow;

                                // When Go returns false, no values are written, but the id is
                                // still returned.
                                if (model.Go(zone.Matrix, yVariableId, xVariableId, false, LogBase.E, false, LogBase.E, 0, preferences, out var derivativeZone))
                                {
                                    var numberOfPoints = derivativeZone.Matrix.PointCount;

                                    if (!Results.ContainsVariable(derivativeVariableId))
                                    {
                                        Results.AddVariable(derivativeVariableId, ResultsColumn.DefaultValueType.IsCalculated);
                                    }

                                    // The derivative zone stores its values under the y variable's
                                    // id and keeps each point's original number, which maps the
                                    // value back to the source row. Example: derivative point 0
                                    // with original number 3 fills row 3.
                                    for (int pointIndex = 0; pointIndex < numberOfPoints; pointIndex++)
                                    {
                                        var value = derivativeZone.Matrix.GetDouble(yVariableId, pointIndex);
                                        var originalPointNumber = derivativeZone.Matrix.GetInt(AnalysisVariableConstants.OriginalPointNumber, pointIndex);

                                        zone.Matrix.SetValue(derivativeVariableId, originalPointNumber, value, FromExperiment.Yes);
                                    }

                                    // Reports a reload to the matrix's change listeners so they
                                    // rebuild from the new column.
                                    zone.Matrix.Events.Changed(new ReloadedEventArgs());
                                }
                            }
                        }
                    }
                }
            }

            return derivativeVariableId;
        }

        /// <summary>
        /// Measures how much wider the grid makes a column than its caption text. Column 0 is
        /// temporarily given an eight-X caption and shown, autosized, and then restored; its
        /// autosized width minus the measured width of the same text is the extra, never below 10.
        /// Example: autosized 74 and text width 56 give 18, while autosized 60 gives 10. The text
        /// width is returned as the minimum column width, and column 0 keeps the autosized width
        /// until the caller sets it.
        /// </summary>
        private int GetColumnExtraWidth(Graphics graphics, Font font, out int columnMinWidth)
        {
            string az = _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Header.Caption;
            bool az2 = _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Hidden;
            _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Header.Caption = "XXXXXXXX";
            _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Hidden = false;
            _ultraGridParent.DisplayLayout.Bands[0].Columns[0].PerformAutoResize(PerformAutoSizeType.AllRowsInBand, true);
            _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Header.Caption = az;
            _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Hidden = az2;
            int width = _ultraGridParent.DisplayLayout.Bands[0].Columns[0].Width;
            RichTextSizes _size = RichTextHandler.Measure(graphics,
                "XXXXXXXX", 0, Rectangle.Empty,
                RichTextProcessingStates.None, font);

            columnMinWidth = (int)Math.Ceiling(_size.NonRotatedSize.Width);
            int extraWidth = width - columnMinWidth;
            if (extraWidth < 10)
            {
                extraWidth = 10;
            }

            return extraWidth;
        }

        /// <summary>
        /// Fill a column collection with the processed column list, and re-index into the character column for each position.
        /// </summary>
        /// <param name="columnsToSet"></param>
        /// <returns></returns>
        public static List<ColumnDataPersist> GetOrderedColumns(List<ColumnDataPersist> columnsToSet)
        {
            // Slots are pre-filled with null so each entry can be placed at its VisiblePosition.
            // Worked example with positions 0, 2, 2 and 5 for four entries: the first goes to slot
            // 0 and the second to slot 2. The third finds slot 2 taken and takes the first free
            // slot, 1. The fourth is out of range and is placed later.
            List<ColumnDataPersist> orderedList = new List<ColumnDataPersist>(columnsToSet.Count);

            for (int i = 0; i < columnsToSet.Count; i++)
            {
                orderedList.Add(null);
            }

            // Work out the visiblepositions for the columns using the settings
            bool gotOutOfPosition = false;

            foreach (ColumnDataPersist col in columnsToSet)
            {
                if (col.VisiblePosition < orderedList.Count)
                {
                    if (orderedList[col.VisiblePosition] != null)
                    {
                        // Exists, so find a position to move it to
                        int nextFreeSpot = orderedList.IndexOf(null);
                        orderedList[nextFreeSpot] = col;
                    }
                    else
                    {
                        orderedList[col.VisiblePosition] = col;
                    }
                }
                else
                {
                    // We got positions outside the range and so need to do more work on it.
                    gotOutOfPosition = true;
                }
            }
            // Nulls are shifted to the end so the out-of-range entries can fill the tail. Example:
            // [a, null, c, null] becomes [a, c, null, null]. zeroBase stays put after a removal
            // because the next entry has moved into its slot.
            if (gotOutOfPosition)
            {
                // we got some bad visible positions, so need to try to use them over the nulls in the columns, but then have to move up everytime we hit a null
                int zeroBase = 0;

                for (int i = 0; i < orderedList.Count; i++)
                {
                    if (orderedList[zeroBase] == null)
                    {
                        orderedList.RemoveAt(zeroBase);
                        orderedList.Add(null);
                    }
                    else
                    {
                        zeroBase++;
                    }
                }

                // find the highest non-missing value
                int highestValue = -1;

                // highestValue is the last filled slot, or -1 when every entry was out of range.
                for (int i = orderedList.Count - 1; i >= 0; i--)
                {
                    if (orderedList[i] != null)
                    {
                        highestValue = i;
                        break;
                    }
                }

                // now put each unhappy user to the columns
                foreach (ColumnDataPersist col in columnsToSet)
                {
                    // Out-of-range entries are appended after it in their list order; in the
                    // example, the fourth entry lands in slot 3.
                    if (!(col.VisiblePosition < orderedList.Count))
                    {
                        orderedList[highestValue + 1] = col;
                        highestValue++;
                    }
                }

            }






            // sort them based on this.
            orderedList.Sort(new VisiblePositionComparer());

            // and fix up the index entries for the characters
            for (int i = 1; i < orderedList.Count; i++)
            {
                // After sorting with VisiblePositionComparer, slot 0 gets no new letters and the
                // rest get letters counting from A, so slots 1, 2 and 3 get A, B and C. This
                // matches ReplaceColumns, which turns a first entry with an empty id into the
                // hidden point-number column.
                orderedList[i].ColumnCharacters = GetColumnCharacters(i - 1);
            }

            return orderedList;
        }

        /// <summary>
        /// Copies the id, overrides and letters from the persisted definition into a new
        /// SpreadsheetColumn bound to the undo helper, the grid and this data source; the new
        /// column is not yet tagged or subscribed.
        /// </summary>
        private SpreadsheetColumn CreateColumn(ColumnDataPersist columnDefinition)
        {
            SpreadsheetColumn ssColumn = new SpreadsheetColumn(_undoHelper, _ultraGridParent, this)
            {
                VariableId = columnDefinition.Variable,
                OverriddenHeaderName = columnDefinition.OverriddenHeaderName,
                OverriddenUnits = columnDefinition.OverriddenUnits,
                OverriddenFormat = columnDefinition.OverriddenFormat,
                OverriddenPrecision = columnDefinition.OverriddenPrecision,
                ColumnCharacters = columnDefinition.ColumnCharacters
            };

            return ssColumn;
        }

        /// <summary>
        /// Shows the image matching the column's current flags in its header and stores those flags
        /// on the column. It does nothing when images are off, the grid has no columns, or the
        /// column has no SpreadsheetColumn tag.
        /// </summary>
        private void SetColumnImage(int columnIndex)
        {
            if (_ultraGridParent.DisplayLayout.Bands.Count > 0 && _ultraGridParent.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                if (_showImages == true)
                {
                    SpreadsheetColumn column = _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Tag as SpreadsheetColumn;

                    if (column != null)
                    {
                        ResultsColumnFlags flags = _results.GetColumnFlags(column.VariableIndex);
                        Image image = SpreadsheetImageCache.Instance.GetColumnImage(flags);
                        column.Flags = flags;
                        _ultraGridParent.DisplayLayout.Bands[0].Columns[columnIndex].Header.Appearance.Image = image;
                    }
                }

            }
        }


        /// <summary>
        /// Turns a zero-based index into spreadsheet-style letters: 0 to 25 give A to Z, and from
        /// 26 the quotient selects a leading letter. Example: 27 gives quotient 1 and remainder 1,
        /// so "AB"; 701 gives "ZZ".
        /// </summary>
        public static string GetColumnCharacters(int columnIndex)
        {
            // Calculate two base 26 number from the
            int dec26 = columnIndex / 26;
            int xor = columnIndex % 26;

            if (dec26 == 0)
            {
                return new string((char)(65 + xor), 1);
            }
            else
            {
                return string.Format("{0}{1}", (char)(65 + dec26 - 1), (char)(65 + xor));
            }
        }


        /// <summary>
        /// Gives the tooltip for a header image at the mouse position. When the image cache says
        /// that spot shows data, the variable's comments are returned instead, joined by
        /// CombineComments.
        /// </summary>
        public string GetColumnImageTooltip(Image image, HeaderUIElement headerElement, int mouseX)
        {
            SpreadsheetColumn column = GetColumn(headerElement.Header.Column.Index);

            if (column != null)
            {
                ResultsColumnFlags flags = _results.GetColumnFlags(column.VariableIndex);
                bool showData;
                string tooltip = SpreadsheetImageCache.GetColumnTooltip(image, flags, mouseX, out showData);

                if (showData)
                {
                    CommentList comments = Results.GetVariableComments(column.VariableIndex);
                    return CombineComments(comments);
                }

                return tooltip;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reports which image part lies under the mouse in a header; None for untagged columns.
        /// </summary>
        public SpreadsheetImageCache.ColumnImageTypes GetColumnImageType(ImageUIElement imageElement, HeaderUIElement headerElement, int mouseX)
        {
            SpreadsheetColumn column = GetColumn(headerElement.Header.Column.Index);

            if (column != null)
            {
                ResultsColumnFlags flags = _results.GetColumnFlags(column.VariableIndex);

                return SpreadsheetImageCache.GetColumnImageType(imageElement.Image, flags, mouseX);
            }

            return SpreadsheetImageCache.ColumnImageTypes.None;
        }

        /// <summary>
        /// Static lookup through the header's column tag; gives null for the point-number column or
        /// any untagged column.
        /// </summary>
        public static SpreadsheetColumn GetColumn(ColumnHeader columnHeader)
        {
            return columnHeader.Column.Tag as SpreadsheetColumn;
        }

        /// <summary>
        /// Reads the data band column's tag; out-of-range indexes give null.
        /// </summary>
        public SpreadsheetColumn GetColumn(int index)
        {
            if (index >= 0 && index < Band.Columns.Count)
            {
                return Band.Columns[index].Tag as SpreadsheetColumn;
            }

            return null;
        }

        /// <summary>
        /// Finds a column by reference among the grid's band 0 columns, using the data band tags;
        /// -1 when it is absent.
        /// </summary>
        public int GetColumnIndex(SpreadsheetColumn column)
        {
            int index = -1;

            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    if (column == this.GetColumn(i))
                    {
                        index = i;
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Gives the position among shown columns only. Example: with column 0 hidden and columns 1
        /// and 2 shown, asking for column 2 gives 1. A hidden or missing column gives -1.
        /// </summary>
        public int GetVisibleColumnIndex(SpreadsheetColumn column)
        {
            int index = -1;

            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                int colShown = -1;

                for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    if (!_ultraGridParent.DisplayLayout.Bands[0].Columns[i].Hidden)
                    {
                        colShown++;

                        if (column == this.GetColumn(i))
                        {
                            index = colShown;
                            break;
                        }
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Gives the first column whose stored variable id matches, or -1.
        /// </summary>
        public int GetColumnIndex(Guid variableId)
        {
            int colIndex = -1;

            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    SpreadsheetColumn column = this.GetColumn(i);

                    if (column != null)
                    {
                        if (column.VariableId == variableId)
                        {
                            colIndex = i;
                            break;
                        }
                    }
                }
            }

            return colIndex;
        }

        /// <summary>
        /// Both type checks read the matrix at the column's stored VariableIndex, so that index has
        /// to be current.
        /// </summary>
        internal bool IsColumnNumeric(SpreadsheetColumn spreadsheetColumn)
        {
            return _results.IsColumnNumeric(spreadsheetColumn.VariableIndex);
        }

        internal bool IsColumnDateTime(SpreadsheetColumn spreadsheetColumn)
        {
            return _results.IsColumnDateTime(spreadsheetColumn.VariableIndex);
        }

        /// <summary>
        /// Reads the id from the matrix at the column's VariableIndex, not from the column's own
        /// VariableId. The result is empty when the index is out of range or the column is
        /// untagged.
        /// </summary>
        public Guid GuidFromIndex(int columnIndex)
        {
            Guid result = Guid.Empty;

            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                if (columnIndex >= 0 && columnIndex < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count)
                {
                    SpreadsheetColumn column = this.GetColumn(columnIndex);

                    if (column != null)
                    {
                        result = _results.GetVariable(column.VariableIndex);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// When the matrix has the variable, columns are matched by its current matrix index.
        /// Otherwise they are matched by stored id, which still finds columns whose variable has
        /// left the matrix, as OnRemovedVariables needs.
        /// </summary>
        public int IndexFromGuid(Guid variableId)
        {
            int result = -1;

            if (_ultraGridParent.DisplayLayout.Bands.Count > 0)
            {
                if (_results.ContainsVariable(variableId, out int variableIndex))
                {
                    for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count && result == -1; i++)
                    {
                        SpreadsheetColumn column = this.GetColumn(i);

                        if (column != null)
                        {
                            if (column.VariableIndex == variableIndex)
                            {
                                result = i;
                            }
                        }
                    }

                }
                else
                {
                    for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count && result == -1; i++)
                    {
                        SpreadsheetColumn column = this.GetColumn(i);

                        if (column != null)
                        {
                            if (column.VariableId == variableId)
                            {
                                result = i;
                            }
                        }
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Tells RegenerateColumnHeaders whether to also drop the data source's cached cell values.
        /// </summary>
        internal enum DoResetCache { Yes = 1, No = 0 }

        /// <summary>
        /// Refreshes the caption, image and cached text of every tagged column and invalidates each
        /// one. It is skipped while columns are being rebuilt, and it expects the grid to have band
        /// 0.
        /// </summary>
        internal void RegenerateColumnHeaders(DoResetCache doResetCache)
        {
            if (!ReinstatingColumns)
            {
                for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    // Resetting the band's cached values makes the grid request those cells again.
                    if (doResetCache == DoResetCache.Yes)
                    { Band.Columns[i].ResetCachedValues(); }
                
                    SpreadsheetColumn column = _ultraGridParent.DisplayLayout.Bands[0].Columns[i].Tag as SpreadsheetColumn;

                    if (column != null)
                    {
                        _ultraGridParent.DisplayLayout.Bands[0].Columns[i].Header.Caption = MakeColumnText(column,
                            column.ColumnCharacters);
                        SetColumnImage(i);
                        column.ClearCachedText();

                        InvalidateColumn(i);
                    }
                }
            }
        }


        /// <summary>
        /// Writes the comments to the variable behind the column; untagged columns are ignored.
        /// </summary>
        public void SetColumnComments(int columnIndex, CommentList comments)
        {
            SpreadsheetColumn column = this.GetColumn(columnIndex);

            if (column != null)
            {
                Results.SetVariableComments(column.VariableIndex, comments);
            }
        }

        /// <summary>
        /// Attachment indicators apply only when the matrix has the analyzed-file-path variable.
        /// </summary>
        public SpreadsheetImageCache.RowImageTypes GetRowImageType(ImageUIElement imageElement, RowSelectorUIElement rowElement, int mouseX)
        {
            RowAttachmentFlags rowAttachment;
            ResultsPointFlags rowFlags = GetPointFlags(rowElement.Row.Index, out rowAttachment);
            bool showAttachments = _results.ContainsVariable(VariableConstants.AnalyzedFilePath);
            return SpreadsheetImageCache.GetRowImageType(imageElement.Image, rowFlags, rowAttachment, showAttachments, mouseX);
        }


        /// <summary>
        /// Attachment flags are built only when the point flags say the point has attachments;
        /// otherwise they are none.
        /// </summary>
        public ResultsPointFlags GetPointFlags(int rowIndex, out RowAttachmentFlags attachments)
        {
            ResultsPointFlags rowFlags = Results.GetPointFlags(rowIndex);
            attachments = rowFlags.HasAttachments ? GetAttachmentFlags(rowIndex) : 0;
            return rowFlags;
        }

        public SpreadsheetColumn GetRow(UltraGridRow row)
        {
            return null;
        }


        /// <summary>
        /// Out-of-range indexes give false instead of reaching the matrix.
        /// </summary>
        public bool GetPointFlag(int pointIndex, ResultsPointStoredFlags flag)
        {
            if (pointIndex >= 0 && Rows.Count > pointIndex)
            {
                return Results.GetPointFlag(pointIndex, flag);
            }
            return false;
        }

        public AttachmentList GetPointAttachments(int pointNumber)
        {
            return Results.GetPointAttachments(pointNumber);
        }


        /// <summary>
        /// Marks the point valid or invalid in the matrix, then dirties that grid row's UI element,
        /// when it has one, so the row redraws.
        /// </summary>
        public void SetPointInvalid(int pointIndex, bool invalid)
        {
            if (invalid)
            {
                Results.SetPointInvalid(pointIndex);
            }
            else
            {
                Results.SetPointValid(pointIndex);
            }

            RowUIElement rui = _ultraGridParent.Rows[pointIndex].GetUIElement() as RowUIElement;

            if (rui != null)
            {
                rui.DirtyChildElements();
            }
        }

        /// <summary>
        /// Stores the comments and redraws the row in the same way.
        /// </summary>
        public void SetPointComments(int pointIndex, CommentList comments)
        {
            Results.SetPointComments(pointIndex, comments);
            RowUIElement rui = _ultraGridParent.Rows[pointIndex].GetUIElement() as RowUIElement;

            if (rui != null)
            {
                rui.DirtyChildElements();
            }
        }

        /// <summary>
        /// ORs in one bit for each point-data or image attachment; other attachment types add
        /// nothing.
        /// </summary>
        public RowAttachmentFlags GetAttachmentFlags(int rowIndex)
        {
            RowAttachmentFlags flags = RowAttachmentFlags.None;

            AttachmentList attachments = GetPointAttachments(rowIndex);

            if (attachments.Count > 0)
            {
                foreach (Attachment attachment in attachments)
                {
                    switch (attachment.Type)
                    {
                        case AttachmentType.PointData:
                            flags |= RowAttachmentFlags.PointData;
                            break;
                        case AttachmentType.Image:
                            flags |= RowAttachmentFlags.Image;
                            break;
                    }
                }
            }

            return flags;
        }


        /// <summary>
        /// Log records are forwarded only when the spreadsheet implements ISpreadsheetResultsLog;
        /// otherwise they are dropped.
        /// </summary>
        public void AddResultsLogRecord(ResultsLog.ResultsLogItemType itemType, ushort messageCode, string message)
        {
            ISpreadsheetResultsLog messageHandler = _spreadsheet as ISpreadsheetResultsLog;

            if (messageHandler != null)
            {
                messageHandler.AddResultsLogRecord(itemType, messageCode, message);
            }
        }


        public void AddResultsLogRecord(ushort messageId, string message, PointRangeCollection pointRange)
        {
            ISpreadsheetResultsLog messageHandler = _spreadsheet as ISpreadsheetResultsLog;

            if (messageHandler != null)
            {
                messageHandler.AddResultsLogRecord(messageId, message, pointRange);
            }
        }

        #endregion

        /////////////////////////////////////////////////////////////////

        #region Events

        #region OnCellDataUpdated

        protected override void OnCellDataUpdated(CellDataUpdatedEventArgs e)
        {
            // Runs after the user edits a cell. The old text is formatted before writing, so the
            // log entry can show both old and new values; the entered text is then parsed and
            // stored, and logged on success. Untagged columns, such as the point-number column,
            // are ignored.
            SpreadsheetColumn column = this.GetColumn(e.Column.Index);
            if (column != null)
            {
                string resultsLogText;
                string oldText = GetFormattedValue(this.GetColumn(e.Column.Index), e.Row.Index);
                bool setValue = SetValueForCell(e.Column.Index, e.Row.Index, e.NewValue.ToString(), column.Variable, false, oldText, out resultsLogText);

                if (setValue)
                {
                    AddResultsLogRecord(ResultsLog.ResultsLogItemType.Information, 12020,
                        resultsLogText.TrimEnd());
                }
            }
        }
        #endregion

        #region SetValueForCell

        /// <summary>
        /// Parses and writes one edit under the transaction manager's lock. Numeric columns are
        /// parsed with the column variable's units and preferences; a parse failure shows an error
        /// box with the entered text and returns false. Non-numeric columns store the text
        /// unchanged. With validateOnly, only the parsing happens. Rows at or beyond PointCount and
        /// untagged columns return false.
        /// </summary>
        private bool SetValueForCell(int dataColumnNumber, int dataRowNumber, string enteredText,
            IVariableDisplay variable,         
            bool validateOnly, string oldText, out string resultsLogText)
        {
            bool validate = true;
            resultsLogText = string.Empty;

            lock (Results.TransactionManager.Key)
            {
                if (dataRowNumber < _results.PointCount)
                {
                    SpreadsheetColumn column = this.GetColumn(dataColumnNumber);
                    if (column != null)
                    {
                        if (IsColumnNumeric(column))
                        {
                            double x;
                            IVariableParse parseVariable = variable as IVariableParse;
                            NumberParseErrorCode canParse;

                            if (!parseVariable.TryParse(enteredText, VariablesHandler.VariablePreferences, null, out x, out canParse))
                            {
                                // The message depends on whether the text was not a number at all
                                // or its units were not accepted.
                                string text = (canParse == NumberParseErrorCode.NotANumber)
                                    ? Trios.Properties.Resources.EnterNumber
                                    : Trios.Properties.Resources.EnterValidUnits;
                                text += "\n\n";
                                text += enteredText;

                                TAMessageBox.Show(MainApp.App.MainForm, Trios.Properties.Resources.InputErrorTitle, text, MessageBoxIcon.Error);
                                validate = false;
                            }
                            else
                            {
                                if (!validateOnly)
                                {
                                    _results.SetValue(column.VariableIndex, dataRowNumber, x, FromExperiment.No);

                                    string name = column.Variable.GetCurrentName(VariablesHandler.VariablePreferences, "{0}");
                                    string units = column.Variable.GetCurrentUnits(VariablesHandler.VariablePreferences);
                                    string newText = GetFormattedValue(column, dataRowNumber);

                                    // Row numbers in the log are 1-based: row index 4 is logged as
                                    // 5.
                                    resultsLogText = string.Format(Trios.Properties.Resources.ResultsLogValueChanged,
                                        name, dataRowNumber + 1, oldText, newText, units);
                                }
                            }
                        }
                        else
                        {
                            if (!validateOnly)
                            {
                                _results.SetValue(column.VariableIndex, dataRowNumber, enteredText, FromExperiment.No);

                                string name = column.Variable.GetCurrentName(VariablesHandler.VariablePreferences, "{0}");

                                resultsLogText = string.Format(Trios.Properties.Resources.ResultsLogValueChanged,
                                    name, dataRowNumber + 1, oldText, enteredText,
                                    string.Empty);
                            }
                        }

                        if (!validateOnly)
                        {
                            // Resets the data source's cached value for this cell, so the grid
                            // asks for it again.
                            Rows[dataRowNumber].ResetCachedValue(Band.Columns[dataColumnNumber]);
                        }
                    }
                    else
                    {
                        validate = false;
                    }
                }
                else
                {
                    validate = false;
                }
            }

            return validate;
        }
        #endregion


        #region OnCellDataRequested

        protected override void OnCellDataRequested(CellDataRequestedEventArgs e)
        {
            // Called by the grid for each cell it needs; after dispose it returns without data.
            if (_alreadyDisposed)
            {

                return;
            }

            int rowIndex = e.Row.Index;

            // First grab the rows
            if (e.Column.Index == 0)
            {
                // Column 0 shows the 1-based point number: row index 0 shows "1".
                e.Data = (rowIndex + 1).ToString(CultureInfo.CurrentCulture);
            }
            else
            {

                SpreadsheetColumn column = e.Column.Tag as SpreadsheetColumn;
                // Untagged columns get no data.
                if (column == null)
                {
                    return;
                }

                // Now all the other columns
                try
                {
                    // A cache hit skips the lock and the matrix entirely.
                    CachedValue cachedValue = GetCachedValue(column, rowIndex);

                    if (cachedValue == null || !cachedValue.IsValueSet)
                    {
                        // A miss is read under the matrix's transaction lock, the same key
                        // SetValueForCell holds while writing.
                        lock (Results.TransactionManager.Key)
                        {
                            // Rows at or beyond PointCount show empty text.
                            if (rowIndex < _results.PointCount)
                            {
                                cachedValue = CacheValue(column, rowIndex);

                                // With images on, the cell appearance is picked by name from the
                                // grid's appearances, using the value flags.
                                if (_showImages)
                                {
                                    int columnNumber = e.Column.Index;
                                    _theUltraGrid.Rows[rowIndex].Cells[columnNumber].Appearance =
                                        _theUltraGrid.DisplayLayout.Appearances[
                                            SpreadsheetImageCache.Instance.GetValueAppearanceName(cachedValue.Flags)];
                                }
                                e.Data = cachedValue.Text;
                            }
                            else
                            {
                                e.Data = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        e.Data = cachedValue.Text;
                    }

                    // Keeps the data source from storing its own copy, so every request comes back
                    // here and the point cache stays the only cache.
                    e.CacheData = false;
                }
                catch (ArgumentException ex)
                {
                    // Argument errors are traced and reported to the spreadsheet as a notification
                    // instead of propagating to the grid.
                    Trace.WriteLine("Failed CellData " + e.Column.Index.ToString() + " row " + e.Row.Index.ToString() +
                    " count " + Results.PointCount.ToString() + " column " + column.HeaderName);
                    Trace.WriteLine(ex.Message);
                    _spreadsheet.AddNotificationError(11004,
                        string.Format(Trios.Properties.Resources.NotifySpreadsheetDataRequestFailed, ex.Message));
                }
            }
        }
        #endregion

        /// <summary>
        /// Writes text into a cell inside a transaction, without dialogs or logging. Unparseable
        /// text in a numeric column is stored as NaN and false is returned. Only numeric columns
        /// are written, but the cached value is reset for any tagged column in range.
        /// </summary>
        internal bool SetValueForCell(int dataColumnNumber, int dataRowNumber, string enteredText)
        {
            bool validate = true;

            using (Transaction transaction = Transaction.On(Results))
            {
                if (dataRowNumber < _results.PointCount)
                {
                    SpreadsheetColumn column = this.GetColumn(dataColumnNumber);
                    if (column != null)
                    {
                        if (IsColumnNumeric(column))
                        {
                            double x;
                            IVariableParse parseVariable = column.Variable as IVariableParse;
                            NumberParseErrorCode canParse;

                            if (!parseVariable.TryParse(enteredText, VariablesHandler.VariablePreferences, null, out x, out canParse))
                            {
                                validate = false;
                                x = double.NaN;
                            }

                            _results.SetValue(column.VariableIndex, dataRowNumber, x, FromExperiment.No);
                        }

                        Rows[dataRowNumber].ResetCachedValue(Band.Columns[dataColumnNumber]);
                    }
                }
            }

            return validate;
        }

        /// <summary>
        /// Takes a number in display units, converts it to stored units with the column variable
        /// and writes it. It always returns true, even when the row or column is out of range.
        /// </summary>
        internal bool SetValueForCell(int dataColumnNumber, int dataRowNumber, double x)
        {
            bool validate = true;

            using (Transaction transaction = Transaction.On(Results))
            {
                if (dataRowNumber < _results.PointCount)
                {
                    SpreadsheetColumn column = this.GetColumn(dataColumnNumber);
                    if (column != null)
                    {
                        if (IsColumnNumeric(column))
                        {
                            x = column.Variable.ConvertFromDisplay(x, VariablesHandler.VariablePreferences);

                            _results.SetValue(column.VariableIndex, dataRowNumber, x, FromExperiment.No);
                        }

                        Rows[dataRowNumber].ResetCachedValue(Band.Columns[dataColumnNumber]);
                    }
                }
            }

            return validate;
        }

        /// <summary>
        /// Gives the tooltip for an image inside a cell, built from that value's flags.
        /// </summary>
        public string GetCellImageTooltip(Image image, CellUIElement cellElement, int mouseX)
        {
            ResultsValueFlags flags = GetValueFlags(this.GetColumn(cellElement.Cell.Column.Index), cellElement.Cell.Row.Index);
            return SpreadsheetImageCache.Instance.GetValueTooltip(image, flags, mouseX);
        }

        /// <summary>
        /// Column 0, out-of-range indexes and untagged columns give false; the check expects the
        /// grid to have band 0.
        /// </summary>
        public bool GetValueFlag(int columnIndex, int rowIndex, ResultsValueStoredFlags flag)
        {
            if (columnIndex > 0 && _ultraGridParent.DisplayLayout.Bands[0].Columns.Count > columnIndex &&
                rowIndex >= 0 && Rows.Count > rowIndex)
            {
                SpreadsheetColumn column = this.GetColumn(columnIndex);

                if (column != null)
                {
                    return Results.GetValueFlag(column.VariableId, rowIndex, flag);
                }
            }

            return false;
        }

        public bool GetValueFlag(int columnIndex, int rowIndex, ResultsValueUnstoredFlags flag)
        {
            if (columnIndex > 0 && _ultraGridParent.DisplayLayout.Bands[0].Columns.Count > columnIndex &&
                rowIndex >= 0 && Rows.Count > rowIndex)
            {
                SpreadsheetColumn column = this.GetColumn(columnIndex);

                if (column != null)
                {
                    return Results.GetValueFlag(column.VariableId, rowIndex, flag);
                }
            }

            return false;
        }

        /// <summary>
        /// Hidden values, null columns and negative rows report default flags, so no indicator
        /// shows.
        /// </summary>
        public ResultsValueFlags GetValueFlags(SpreadsheetColumn column, int rowIndex)
        {
            if (column == null || rowIndex < 0 || Results.GetValueHidden(column.VariableIndex, rowIndex))
            {
                return default(ResultsValueFlags);
            }

            return Results.GetValueFlags(column.VariableIndex, rowIndex);
        }

        private delegate void MatrixChangedDelegate(MultipleEventArgs e);

        /// <summary>
        /// Entry point for matrix change batches, which may arrive off the UI thread. With delayed
        /// updating on, a batch of one points insertion only records the expected row count, which
        /// touches no controls. Any other batch runs OnMatrixChanged directly when already on the
        /// UI thread, or is queued to it.
        /// </summary>
        void ResultsMatrix_MatrixChanged(object sender, MultipleEventArgs e)
        {
            if (_theUltraGrid != null)
            {
                // Take care of some special cases: if delayed updating was enabled, then we need to act on the inserted points by saving the time.
                if (_delayedUpdateEnabled && e.Count <= 1 && e[0] is InsertedPointsEventArgs)
                {
                    OnInsertPointsTimed(((PointsEventArgs)(e[0] as InsertedPointsEventArgs)).PointRanges, true);
                }
                else if (_theUltraGrid.InvokeRequired)
                    UIOperationQueue.Enqueue(() => OnMatrixChanged(e));
                else
                    OnMatrixChanged(e);
            }
        }

        /// <summary>
        /// Applies a change batch to the grid inside a transaction on the results. A reload in the
        /// batch replaces all other handling; otherwise each event is handled in order. Statistics
        /// are recalculated fully when points changed, or only for the columns whose flags changed.
        /// </summary>
        private void OnMatrixChanged(MultipleEventArgs e)
        {
            // Checked again here, because a queued call can run after dispose.
            if (_results != null && !_alreadyDisposed)
            {
                // Take care of some special cases: if delayed updating was enabled, then we need to act on the inserted points by saving the time.
                if (!_delayedUpdateEnabled || e.Count > 1 || !(e[0] is InsertedPointsEventArgs))
                {
                    bool updateStatistics = false;
                    bool recalculateStatistics = false;
                    List<UltraGridColumn> columnsToUpdate = new List<UltraGridColumn>();

                    using (Transaction transaction = Transaction.On(_results))
                    {
                        // If being re-calculated, others not as relevant.
                        ReloadedEventArgs eventArgs = e.GetLastOccurrence(12) as ReloadedEventArgs;

                        // GetLastOccurrence finds the latest event of the type passed; when that
                        // is a reload, rows, columns and flags are rebuilt together and the rest
                        // of the batch is not examined.
                        if (eventArgs != null)
                        {
                            OnDataReloaded();
                            updateStatistics = true;
                            recalculateStatistics = true;
                        }
                        else
                        {
                            bool inserted = false;
                            bool insertedVariable = false;

                            for (int i = 0; i < e.Count; i++)
                            {
                                SingleEventArgs eventData = e[i];

                                switch ((ResultsMatrixEventType)eventData.Type)
                                {
                                    case ResultsMatrixEventType.InsertedPoints:
                                        OnInsertedPoints((InsertedPointsEventArgs)eventData);
                                        inserted = true;
                                        updateStatistics = true;
                                        recalculateStatistics = true;
                                        break;
                                    case ResultsMatrixEventType.RemovedPoints:
                                        OnRemovedPoints((RemovedPointsEventArgs)eventData);
                                        updateStatistics = true;
                                        recalculateStatistics = true;
                                        break;
                                    case ResultsMatrixEventType.ModifiedPointValues:
                                        // Value changes are skipped once an insertion has already
                                        // been handled earlier in the same batch.
                                        if (!inserted)
                                        {
                                            OnModifiedPoints((ModifiedPointValuesEventArgs)eventData);
                                            updateStatistics = true;
                                            recalculateStatistics = true;
                                        }
                                        break;
                                    case ResultsMatrixEventType.RemovedVariables:
                                        OnRemovedVariables((RemovedVariablesEventArgs)eventData);
                                        break;
                                    case ResultsMatrixEventType.InsertedVariables:
                                        // Only the first variable insertion is handled, because
                                        // OnInsertedVariables rebuilds every column from the
                                        // settings.
                                        if (!insertedVariable)
                                        {
                                            OnInsertedVariables((InsertedVariablesEventArgs)eventData);
                                            // Stop subsequent unnecessary processing of variables.
                                            insertedVariable = true;
                                        }
                                        break;
                                    case ResultsMatrixEventType.ModifiedVariableFlags:
                                        OnVariableFlagsChanged((ModifiedVariableFlagsEventArgs)eventData, columnsToUpdate);
                                        updateStatistics = true;
                                        break;
                                    case ResultsMatrixEventType.ModifiedPointFlags:
                                        OnPointFlagsChanged((ModifiedPointFlagsEventArgs)eventData);
                                        recalculateStatistics = true;
                                        updateStatistics = true;
                                        break;
                                    case ResultsMatrixEventType.ModifiedPointAttachments:
                                        OnPointAttachmentsChange();
                                        break;
                                    case ResultsMatrixEventType.ModifiedPointComments:
                                        OnPointCommentsChange();
                                        break;
                                    case ResultsMatrixEventType.ModifiedVariableComments:
                                        OnVariableCommentsChange((ModifiedVariableCommentsEventArgs)eventData);
                                        break;
                                }
                            }
                        }
                    }

                    // Point changes need a full recalculation; flag changes alone update only the
                    // collected columns.
                    if (updateStatistics && _spreadsheetStatistics != null)
                    {
                        if (recalculateStatistics)
                        {
                            _spreadsheetStatistics.UpdateStatistics(_ultraGridParent);
                        }
                        else
                        {
                            _spreadsheetStatistics.UpdateStatistics(columnsToUpdate, _ultraGridParent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the grid after the matrix was reloaded. The cache and selection are cleared, the
        /// row count is reset, and columns whose variables are gone are removed. All headers are
        /// then regenerated with cached cell values dropped, and every row's flags are refreshed.
        /// </summary>
        private void OnDataReloaded()
        {
            using (Transaction transaction = Transaction.On(_results))
            {
                _cachedPoints.Clear();
                _spreadsheet.ClearSelection();
                Rows.SetCount(_results.PointCount);
                List<Guid> frozenVariablesList = new List<Guid>();

                // Starts at 1 to skip column 0, the point-number column.
                for (int i = 1; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    SpreadsheetColumn column = this.GetColumn(i);

                    if (!Results.ContainsVariable(column.VariableId))
                    {
                        frozenVariablesList.Add(column.VariableId);
                    }
                }

                if (frozenVariablesList.Count > 0)
                {
                    OnRemovedVariables(new RemovedVariablesEventArgs(frozenVariablesList));
                }

                RegenerateColumnHeaders(DoResetCache.Yes);

                if (_results.PointCount > 0)
                {
                    // One range covering all points makes OnPointFlagsChanged redraw every row.
                    OnPointFlagsChanged(new ModifiedPointFlagsEventArgs(new PointRange(0, _results.PointCount), default(ResultsPointFlags)));
                }
            }
        }
        /// <summary>
        /// Removes grid rows for removed point ranges. Ranges are processed from the highest start
        /// down, and each one from End to Start, so a removal never shifts rows still waiting to be
        /// removed. Example: ascending ranges 2–3 and 7–9 remove 9, 8 and 7, then 3 and 2. A range
        /// that starts at 0 and reaches the last row clears all rows at once.
        /// </summary>
        private void OnRemovedPoints(RemovedPointsEventArgs e)
        {
            // The order is judged from the first two ranges only; a single range counts as
            // ascending.
            bool descending = e.PointRanges.Count > 1 && e.PointRanges[0].Start > e.PointRanges[1].Start;

            // If descenting go to the top and work down, otherwise bottom and work up
            if (descending)
            {
                for (int p = 0; p <= e.PointRanges.Count - 1; p++)
                {
                    if (e.PointRanges[p].Start == 0 &&
                       !(e.PointRanges[p].End < (base.Rows.Count - 1)))
                    {
                        base.Rows.Clear();
                    }
                    else
                    {
                        for (int i = e.PointRanges[p].End; !(i < e.PointRanges[p].Start); i--)
                        {
                            base.Rows.RemoveAt(i);
                        }
                    }
                }
            }
            else
            {
                for (int p = e.PointRanges.Count - 1; p >= 0; p--)
                {
                    if (e.PointRanges[p].Start == 0 &&
                       !(e.PointRanges[p].End < (base.Rows.Count - 1)))
                    {
                        base.Rows.Clear();
                    }
                    else
                    {
                        for (int i = e.PointRanges[p].End; !(i < e.PointRanges[p].Start); i--)
                        {
                            base.Rows.RemoveAt(i);
                        }
                    }
                }
            }

            // Row indexes have shifted, so every cached row is dropped.
            _cachedPoints.Clear();
        }
        /// <summary>
        /// Matrix insertions follow the delayed-update setting.
        /// </summary>
        private void OnInsertedPoints(InsertedPointsEventArgs e)
        {
            OnInsertedPoints(e.PointRanges, IgnoreTimer.No);
        }

        internal enum IgnoreTimer { Yes = 1, No = 0 }

        /// <summary>
        /// Adds grid rows for inserted points when the grid has fewer rows than the matrix.
        /// appending means the first range starts at or after the current row count. With delayed
        /// updating on and the timer not ignored, it only records the expected count.
        /// </summary>
        private void OnInsertedPoints(List<PointRange> pointRanges, IgnoreTimer ignoreTimer)
        {
            if (pointRanges.Count > 0)
            {
                if (Rows.Count < Results.PointCount)
                {
                    bool appending = pointRanges[0].Start >= Rows.Count;
                    if (!_delayedUpdateEnabled || ignoreTimer == IgnoreTimer.Yes)
                    {
                        // Keep the user's selection: only scroll when nothing beyond the point number column is selected
                        bool scroll = true;
                        // Any selected row, or selected cells beyond column 0, keeps the view
                        // where it is.
                        if (_ultraGridParent.Selected.Rows.Count > 0)
                        {
                            scroll = false;
                        }
                        else
                        {
                            if (_ultraGridParent.Selected.Cells.Count > 0)
                            {
                                if (_ultraGridParent.Selected.Cells[0].Column.Index > 0)
                                    scroll = false;
                            }
                        }

                        // Layout is suspended so that many row additions do not trigger repeated
                        // layout passes.
                        _ultraGridParent.SuspendLayout();
                        foreach (PointRange pointRange in pointRanges)
                        {
                            // A range at the end grows the count in one call; any other range
                            // inserts rows one by one, from Start through End.
                            if (pointRange.Start == Rows.Count)
                            {
                                Rows.SetCount(Rows.Count + pointRange.Count);
                            }
                            else
                            {
                                // Cannot set directly because we end up with duplicated columns
                                for (int i = pointRange.Start; i <= pointRange.End; i++)
                                {
                                    Rows.Insert(i, true);
                                }
                            }
                        }

                        if (appending)
                        {
                            if (scroll && _ultraGridParent.Rows != null && _ultraGridParent.Rows.Count > 0)
                            { _ultraGridParent.ActiveRowScrollRegion.ScrollRowIntoView(_ultraGridParent.Rows[_ultraGridParent.Rows.Count - 1]); }
                        }
                        else
                        {
                            // Inserting in the middle shifts row indexes, so the whole point cache
                            // is dropped; appended rows leave existing entries valid.
                            _cachedPoints.Clear();
                        }

                        _ultraGridParent.ResumeLayout();
                        // Recording the new count keeps AppendAdditionalPoints from appending
                        // these rows again.
                        _pointCountAtInsert = Rows.Count;
                    }
                    else
                    {
                        OnInsertPointsTimed(pointRanges, appending);
                    }
                }
            }
        }
        /// <summary>
        /// Handles a deferred insertion by recording only appends, as the highest End plus one.
        /// Example: ranges ending at 119 and 129 set the expected count to 130. Insertions that are
        /// not appends record nothing.
        /// </summary>
        private void OnInsertPointsTimed(List<PointRange> pointRanges, bool appending)
        {
            if (appending)
            {
                int maxOriginal = -1;
                foreach (PointRange pointRange in pointRanges)
                {
                    if (maxOriginal == -1)
                    {
                        maxOriginal = pointRange.End;
                    }
                    else
                    {
                        if (pointRange.End > maxOriginal)
                        {
                            maxOriginal = pointRange.End;
                        }
                    }
                }
                _pointCountAtInsert = maxOriginal + 1;
            }
        }
        /// <summary>
        /// For each modified point that has a grid row, drops the data source's cached values and
        /// the row's point-cache entry and dirties its UI element. An out-of-range error from the
        /// grid is ignored.
        /// </summary>
        private void OnModifiedPoints(ModifiedPointValuesEventArgs e)
        {
            int count = e.PointRanges.Count;
            for (int j = 0; j < count; j++)
            {
                PointRange pointRange = e.PointRanges[j];
                int start = pointRange.Start;
                int end = pointRange.End;
                for (int i = start; i <= end && i < Rows.Count; i++)
                {
                    // Clear the Row's value cache first...
                    Rows[i].ResetCachedValues();
                    _cachedPoints.ClearPoint(i);

                    try
                    {
                        RowUIElement rui = _ultraGridParent.Rows[i].GetUIElement() as RowUIElement;

                        if (rui != null)
                        {
                            rui.DirtyChildElements();
                        }
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
            }
        }
        /// <summary>
        /// Recomputes each column's matrix index, -1 for variables now gone, because removal shifts
        /// indexes. Columns showing removed variables are found by id and passed to the
        /// spreadsheet's BeforeDeleteColumn, and the columns are then rebuilt from the list in the
        /// returned undo information.
        /// </summary>
        private void OnRemovedVariables(RemovedVariablesEventArgs e)
        {
            // Update all the columns
            for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                SpreadsheetColumn column = this.GetColumn(i);

                if (column != null)
                {
                    column.VariableIndex = Results.ContainsVariable(column.VariableId) ?
                        Results.GetVariableIndex(column.VariableId) : -1;
                }
            }

            // Remove those columns which refer to non-existing calculated columns
            List<ColumnHeader> headers = new List<ColumnHeader>();
            foreach (Guid variableId in e.Variables)
            {
                int index = IndexFromGuid(variableId);
                if (index < 0) continue;

                // Gets the header from the band's column, so no row is needed.
                headers.Add(_ultraGridParent.DisplayLayout.Bands[0].Columns[index].Header);
            }

            if (headers.Count > 0)
            {
                ColumnUndoInformation undoInformation = _spreadsheet.BeforeDeleteColumn(headers.ToArray());
                ReplaceColumns(undoInformation.Columns);
            }
        }

        /// <summary>
        /// Refreshes each column's matrix index, then rebuilds all columns from the spreadsheet's
        /// settings so new variables get columns.
        /// </summary>
        private void OnInsertedVariables(InsertedVariablesEventArgs e)
        {
            // Update all the columns
            for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                SpreadsheetColumn column = this.GetColumn(i);

                if (column != null)
                {
                    column.VariableIndex = Results.ContainsVariable(column.VariableId) ?
                        Results.GetVariableIndex(column.VariableId) : -1;
                }
            }

            // Insert all the required column
            SpreadsheetDataProcedureSettings settings = _spreadsheet.GetColumnSettings(_ultraGridParent);

            RemoveInvalidColumns(settings);
            SetColumns(settings);
        }

        /// <summary>
        /// Refreshes the header image of the variable's column and adds that column to the
        /// statistics update list.
        /// </summary>
        private void OnVariableFlagsChanged(ModifiedVariableFlagsEventArgs e, List<UltraGridColumn> columnsToUpdate)
        {
            int updatedColIndex = UpdateColumnImage(e.VariableId);

            if (updatedColIndex >= 0)
            {
                columnsToUpdate.Add(_ultraGridParent.DisplayLayout.Bands[0].Columns[updatedColIndex]);
            }
        }

        /// <summary>
        /// Only the first column showing the variable is refreshed; the result is -1 when no column
        /// shows it.
        /// </summary>
        private int UpdateColumnImage(Guid variableId)
        {
            int columnIndex = -1;

            for (int i = 0; i < _ultraGridParent.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                SpreadsheetColumn column = this.GetColumn(i);

                if (column != null)
                {
                    if (column.VariableId == variableId)
                    {
                        SetColumnImage(i);
                        columnIndex = i;
                        break;
                    }
                }
            }

            return columnIndex;
        }

        /// <summary>
        /// Clears each affected row's Tag and dirties its UI element; the point-cache entry is
        /// dropped only for rows that have a UI element. Ranges past the grid's rows are ignored.
        /// </summary>
        private void OnPointFlagsChanged(ModifiedPointFlagsEventArgs e)
        {
            if (_ultraGridParent.Rows != null)
            {
                List<PointRange> pointRanges = e.PointRanges;
                foreach (PointRange pointRange in pointRanges)
                {
                    for (int i = pointRange.Start; i <= pointRange.End; i++)
                    {
                        if (_ultraGridParent.Rows.Count > i)
                        {
                            _ultraGridParent.Rows[i].Tag = null;

                            if (_ultraGridParent.Rows[i].GetUIElement() != null)
                            {
                                UIElement uiElement = _ultraGridParent.Rows[i].GetUIElement();
                                uiElement?.DirtyChildElements();
                                _cachedPoints.ClearPoint(i);
                            }
                        }
                    }
                }
            }
        }

        private void OnPointAttachmentsChange()
        {
            // do nothing
        }

        private void OnPointCommentsChange()
        {
            // do nothing
        }

        /// <summary>
        /// Refreshes each affected variable's column image from its current flags.
        /// </summary>
        private void OnVariableCommentsChange(ModifiedVariableCommentsEventArgs e)
        {
            foreach (Guid guid in e.Variables)
            {
                UpdateColumnImage(guid);
            }
        }
        #endregion

        /////////////////////////////////////////////////////////////////
        // Disposal
        #region Disposal

        protected override void Dispose(bool disposing)
        {
            // Runs once. The flag is set first, so handlers reached during teardown stop early.
            // The delayed-update client and timer are removed, the matrix handler is detached, the
            // columns are cleared and references are released. base.Dispose runs even when not
            // disposing.
            if (_alreadyDisposed == false)
            {
                // If disposing equals true, dispose all managed  
                // and unmanaged resources. 
                if (disposing)
                {
                    _alreadyDisposed = true;
                    // StopDelayedUpdate still appends pending points, because _results is set
                    // until below.
                    StopDelayedUpdate();
                    DestroyTimer();

                    if(Results != null)
                    Results.Events.OnChanged -= ResultsMatrix_MatrixChanged;
                    
                    // _results is cleared before ClearColumns, which does not use it.
                    _results = null;
                    ClearColumns();
                    _cachedPoints = null;
                    VariablesHandler = null;
                    _undoHelper = null;
                    _theUltraGrid = null;
                    _spreadsheet = null;
                    _spreadsheetStatistics = null;
                }

                // Note disposing has been done.
                _alreadyDisposed = true;
                base.Dispose(disposing);
            }
        }
        #endregion

        /////////////////////////////////////////////////////////////////

        // Classes
        #region TACustomSummary class

        public class TACustomSummary : ICustomSummaryCalculator
        {
            /// <summary>
            /// Summary calculator that the grid calls for each row between Begin and End to average
            /// a column from the matrix. With a start row set, only rows from start to end
            /// inclusive are summed; -1 means every row is summed.
            /// </summary>
            private readonly ResultsMatrix _results;
            private readonly int _endRow = -1;
            private readonly int _startRow = -1;
            private int _count;
            private int _maxRow = -1;
            private int _minRow = -1;
            private double _sum;
            private Stopwatch _timer;

            public TACustomSummary(ResultsMatrix results)
            {
                _results = results;
            }

            public TACustomSummary(ResultsMatrix results, int startRow, int endRow)
            {
                _results = results;
                _startRow = startRow;
                _endRow = endRow;
            }

            #region ICustomSummaryCalculator Members

            /// <summary>
            /// Values are read from the matrix by row index at the column's VariableIndex. The
            /// minimum and maximum row are tracked over every row seen, in range or not, and are
            /// only written to the trace.
            /// </summary>
            public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
            {
                SpreadsheetColumn column = summarySettings.SourceColumn.Tag as SpreadsheetColumn;
                if (column != null)
                {
                    int index = row.Index;
                    if (_startRow < 0 || (index >= _startRow && index <= _endRow))
                    {
                        _sum += _results.GetDouble(column.VariableIndex, row.Index);
                        _count++;
                    }

                    if (_minRow < 0)
                    {
                        _minRow = index;
                        _maxRow = index;
                    }
                    else
                    {
                        if (index < _minRow) _minRow = index;
                        if (index > _maxRow) _maxRow = index;
                    }
                }
            }

            /// <summary>
            /// Resets all totals, so one instance can be reused for another summary pass.
            /// </summary>
            public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
            {
                _sum = 0;
                _count = 0;
                _minRow = -1;
                _maxRow = -1;
                _timer = new Stopwatch();
                _timer.Start();
            }

            /// <summary>
            /// Returns the mean, or 0 when no row was counted. Example: range 2–4 with values 1, 2
            /// and 3 gives 6 / 3 = 2.
            /// </summary>
            public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
            {
                Trace.WriteLine("EndCustomSummary " + _count.ToString() + " sum " + _sum.ToString() + " minrow " + _minRow.ToString() +
                    " maxrow " + _maxRow.ToString() + " took " + _timer.ElapsedMilliseconds.ToString());
                return _count > 0 ? _sum / _count : 0;
            }

            #endregion
        }
        #endregion
    }
}
