using System.Collections.ObjectModel;

namespace Trios.DocTabs
{
    using ActiproSoftware.UIStudio.Dock;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Text;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.Printing;
    using System.Linq;
    using CalroVex.CommonComponents.General;
    using CalroVex.Common.General;
    using CalroVex.RibbonSupport;
    using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
    using CalroVex.CommonComponents.Variables;
    using Trios.Spreadsheet;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Utils;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using System.Linq.Expressions;
    using Trios.Properties;

    /// <summary>
    /// A tab that shows results in a text spreadsheet format.
    /// </summary>
    public partial class SpreadTab : ResultsTabBase, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter, IHasPointData, ITextExportSupport, ISpreadsheet, ISpreadsheetStatistics, IHasResultsLog, ISpreadsheetResultsLog, IZoneVariableList, ICmdConsumerExtended, ICmdConsumer, IViewInitialized, CalroVex.Common.RenmeDor.PyThunk.ISpreadsheetHelper
    {
        #region Statistics

        /// <summary>
        /// Turns off the statistics of all columns as one undoable command.
        /// </summary>
        public void HideStatistics()
        {
            // Both snapshots are taken before any change, so the command can restore the old
            // column settings on undo and reapply the new ones on redo.
            SpreadsheetCommand command = new SpreadsheetCommand(ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetHideStatistics_Undo);
            ColumnUndoInformation oldSettings = GetCurrentColumnSettings();
            // Read a second time so the loop below edits a separate object from oldSettings. If
            // the same instance were reused, the undo state would lose its statistics flags too.
            ColumnUndoInformation newSettings = GetCurrentColumnSettings();
            foreach (ColumnDataPersist column in newSettings.Columns)
            {
                column.HasStatistics = false;
            }
            // The change reaches the grid only through the ReplaceColumns command run by the undo
            // helper. Setting HasStatistics alone changes nothing on screen.
            command.IndividualCommandList.Add(new GridCommand(this, oldSettings, newSettings, GridCommand.CommandId.ReplaceColumns));
            _hostDocument.IUndoHelper.Do(command);
            // Raised after the command has run, so listeners see the columns with statistics
            // already off.
            OnSettingsChanged();
        }

        /// <summary>
        /// Removes all summaries from the grid.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public void ClearStatistics(UltraGrid grid)
        {
            if (grid != null)
            {
                grid.DisplayLayout.Bands[0].Summaries.Clear();
            }
        }

        /// <summary>
        /// Refreshes all summaries of the grid.
        /// </summary>
        /// <param name="grid">The grid.</param>
        public void UpdateStatistics(UltraGrid grid)
        {
            if (grid != null)
            {
                foreach (SummarySettings summary in grid.DisplayLayout.Bands[0].Summaries)
                {
                    summary.Refresh();
                }
            }
        }

        /// <summary>
        /// Refreshes the summaries of the given columns.
        /// </summary>
        /// <param name="columnsToUpdate">The columns whose summaries are refreshed.</param>
        /// <param name="grid">The grid.</param>
        public void UpdateStatistics(List<UltraGridColumn> columnsToUpdate, UltraGrid grid)
        {
            // If either argument is null, nothing is refreshed and no error is raised.
            if (grid != null && columnsToUpdate != null)
            {
                foreach (SummarySettings summary in grid.DisplayLayout.Bands[0].Summaries)
                {
                    // A summary is refreshed at most once, even if its column appears more than
                    // once in the list. The break stops the search after the first match.
                    foreach (UltraGridColumn column in columnsToUpdate)
                    {
                        if (summary.SourceColumn == column)
                        {
                            summary.Refresh();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the font settings of the results grid headers.
        /// </summary>
        public FontSettings GetHeaderFontSettings()
        {
            return UltraGridHelper.GetHeaderFontSettings(ResultsGridWithThreadCheck);
        }

        #endregion

        #region Private Methods

        private void InitializeEventsGrid()
        {
            EventsGridWithThreadCheck.DisplayLayout.LoadStyle = LoadStyle.LoadOnDemand;
            EventsGridWithThreadCheck.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
            EventsGridWithThreadCheck.DisplayLayout.EmptyRowSettings.ShowEmptyRows = ShowBlankRowsAndColumns;
            EventsGridWithThreadCheck.DisplayLayout.EmptyRowSettings.Style = EmptyRowStyle.AlignWithDataRows;
            // Existing note: the empty-area alpha has to be 255 for the grid to show it correctly.
            EventsGridWithThreadCheck.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance.AlphaLevel = 255; // for some reason this must be 255. weird.
            // configure header text wrapping.
            EventsGridWithThreadCheck.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;
            EventsGridWithThreadCheck.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            // set the row selector header style.
            EventsGridWithThreadCheck.DisplayLayout.Override.RowSelectorStyle = HeaderStyle.WindowsXPCommand;
            // set the row selector number domain.

            EventsGridWithThreadCheck.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;
            // Wide enough for row index numbers, since row selectors show RowIndex.
            EventsGridWithThreadCheck.DisplayLayout.Override.RowSelectorWidth = 60;

            // set alternate appearance for rows.
            EventsGridWithThreadCheck.DisplayLayout.Override.RowAlternateAppearance.BackColor = Trios.Spreadsheet.Properties.SpreadsheetGridWrap.DefaultAlternateColor;

            // Set background color
            Infragistics.Win.Appearance ap = new Infragistics.Win.Appearance();
            ap.BackColor = System.Drawing.SystemColors.ButtonFace;
            ap.BorderColor = System.Drawing.SystemColors.InactiveBorder;
            EventsGridWithThreadCheck.DisplayLayout.Appearance = ap;
            EventsGridWithThreadCheck.DisplayLayout.BorderStyle = UIElementBorderStyle.Etched;

            EventsGridWithThreadCheck.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Etched;
            // tweak auto fitting.
            EventsGridWithThreadCheck.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            // tweak selection effect when clicking on cells.
            EventsGridWithThreadCheck.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            // configure so that we can add and delete rows to the grid. Disable
            // delete row because we decided not to support that at this time.
            if (!ReadOnly)
            {
                EventsGridWithThreadCheck.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
                EventsGridWithThreadCheck.DisplayLayout.Override.TemplateAddRowAppearance.BackColor = SystemColors.Window;
            }

            // show check-boxes in the selection mode.
            EventsGridWithThreadCheck.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            // remove the row header with the ultra's icon.
            EventsGridWithThreadCheck.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            // Set up out spreadsheet cell drawing filter (using the results grid
            // as the cell standard rather than the events grid).
            SpreadsheetCreationFilter cf = new SpreadsheetCreationFilter(ResultsGridWithThreadCheck);
            // Event rows show no row images.
            cf.ShowRowImages = false;
            EventsGridWithThreadCheck.CreationFilter = cf;
            EventsGridWithThreadCheck.DrawFilter = new SpreadsheetDrawFilter();
        }

        private void InitializeEventsGridData(IResultsZone zone)
        {
            // The whole rebuild runs under one transaction on the zone's matrix.
            using (Transaction.On(zone.Matrix))
            {
                IResultsZone zoneToUse = GetZoneToUse(zone);

                ResultsMatrix events = zoneToUse.InstrumentEvents;
                // The old events data source is disposed before it is replaced, so two data
                // sources are never bound to one grid. If the zone has no events, the field stays
                // null and the grid is left without a DataSource.
                if (_eventsGridData != null)
                {
                    EventsGridWithThreadCheck.DataSource = null;
                    _eventsGridData.Dispose();
                    _eventsGridData = null;
                }

                if (events != null)
                {
                    _eventsGridData = new TASpreadsheetTextData(this, this, EventsGridWithThreadCheck, _hostDocument, _hostDocument.IUndoHelper);
                    _eventsGridData.ShowColumnCharacters = false;
                    _eventsGridData.ShowImages = false;
                    // The data source is bound to the grid before its Results are set, so the grid
                    // can receive the load that setting Results causes.
                    EventsGridWithThreadCheck.DataSource = _eventsGridData;
                    _eventsGridData.Results = events;
                }
            }
        }


        internal static SpreadsheetDataProcedureSettings CreateDefaultEventDataProcedureSettings(IResultsZone resultsZone)
        {
            // Rejects a null zone before InstrumentEvents is read.
            CheckParameter.ForNull(resultsZone, null);
            ResultsMatrix eventMat = resultsZone.InstrumentEvents;

            SpreadsheetDataProcedureSettings settings = new SpreadsheetDataProcedureSettings();
            List<Guid> variableIds = new List<Guid>();

            // Add event variables to the config settings
            if (eventMat.VariableCount > 0)
            {
                // make columns list.
                for (int i = 0; i < eventMat.VariableCount; i++)
                {
                    variableIds.Add(eventMat.GetVariable(i));
                }
            }
            // create data procedures and columns for events data
            settings.ColumnSettings = CreateDataProcedureSettings(variableIds);
            // SpecificVariables means the event columns follow exactly this variable list, in
            // matrix order.
            settings.ProcedureType = ProcedureType.SpecificVariables;
            return settings;
        }

        /// <summary>
        /// Selects the event nearest at or before the selected results row, matched by TimeSeconds.
        /// Nothing happens when no results row is selected or the zone has no events.
        /// </summary>
        private void ShowNearestPreviousEvent()
        {
            int selectedRowNumber = GetSelectedRowNumber(ResultsGridWithThreadCheck);
            if (selectedRowNumber >= 0)
            {
                // Verify previous point has events
                if (_resultsGridData.Results.Zone.InstrumentEventsPresent &&
                    _eventsGridData != null &&
                    _eventsGridData.Results != null)
                {
                    // Get event based upon the selected point
                    int row = _eventsGridData.Results.FindNearestPreviousPointTo(
                        _resultsGridData.Results,
                        selectedRowNumber,
                        VariableConstants.TimeSeconds);

                    // A negative row means no matching event was found, and the selection is left
                    // as it is.
                    if (row >= 0)
                    {
                        SelectRowAndScrollIntoView(EventsGridWithThreadCheck, row);
                    }
                }
            }
        }

        /// <summary>
        /// Works the other way: from the selected event row to the nearest following results point,
        /// by TimeSeconds. A double-click on the events grid triggers it.
        /// </summary>
        private void ShowNearestSubsequentPoint()
        {
            int selectedRowNumber = GetSelectedRowNumber(EventsGridWithThreadCheck);
            if (selectedRowNumber >= 0)
            {
                // Results data is required for this function
                if (_resultsGridData != null &&
                    _resultsGridData.Results != null)
                {
                    // Get event based upon the selected point
                    int row = _resultsGridData.Results.FindNearestSubsequentPointTo(
                        _resultsGridData.Results.Zone.InstrumentEvents,
                        selectedRowNumber,
                        VariableConstants.TimeSeconds);

                    if (row >= 0)
                    {
                        SelectRowAndScrollIntoView(ResultsGridWithThreadCheck, row);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first selected row if rows are selected. Otherwise it returns the row of the
        /// first selected cell. It returns -1 when nothing is selected. With several rows selected,
        /// only the first in selection order counts.
        /// </summary>
        private static int GetSelectedRowNumber(UltraGrid grid)
        {
            int rowNumber = -1;
            if (grid.Selected.Rows.Count > 0)
            {
                rowNumber = grid.Selected.Rows[0].Index;
            }
            else
            {
                if (grid.Selected.Cells.Count > 0)
                {
                    rowNumber = grid.Selected.Cells[0].Row.Index;
                }
            }
            return rowNumber;
        }

        /// <summary>
        /// The Delete key is swallowed on both key down and key up, so event rows can never be
        /// deleted from the keyboard.
        /// </summary>
        private void eventsGrid_KeyUp(object sender, KeyEventArgs e)
        {
            HandleHomeAndEndKeys(e, EventsGridWithThreadCheck);
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        private void eventsGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This is called by infragistics when grid gets scrolled.
        /// </summary>
        private void eventsGrid_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            // Tells the data source which row is now at the top, so it can load points for the
            // visible range under LoadOnDemand.
            if (_eventsGridData != null)
            {
                _eventsGridData.CheckPointsCache(e.RowScrollRegion.FirstRow.Index);
            }
        }

        private void eventsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ShowNearestSubsequentPoint();
        }
        
        #endregion

        #region private methods
        /// <summary>
        /// Sent by the results zone that was set for this view.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The results zone event arguments.</param>
        private void ResultsZone_ContentChanged(object sender, MultipleEventArgs e)
        {
            // Events that arrive before the grid exists are dropped. Events from other threads are
            // queued to the UI thread, because grid and tab changes must run there.
            if (resultsGrid != null)
            {
                if (resultsGrid.InvokeRequired)
                {
                    UIOperationQueue.Enqueue(() => OnZoneContentChanged(e));
                }
                else
                {
                    OnZoneContentChanged(e);
                }
            }
        }

        private void OnZoneContentChanged(MultipleEventArgs e)
        {
            for (int i = 0; i < e.Count; i++)
            {
                SingleEventArgs singleEvtArgs = e[i];
                // Event types other than the two handled here are ignored.
                ResultsZoneEventType resultsZoneEventType = (ResultsZoneEventType)singleEvtArgs.Type;
                switch (resultsZoneEventType)
                {
                    case ResultsZoneEventType.NewInstrumentEventsMatrix:
                        Trace.WriteLine("OnInstrumentEventsCreated");
                        OnInstrumentEventsCreated();
                        break;
                    case ResultsZoneEventType.IsReferenceZoneChanged:
                        SetTitle();  // change the name of the tab to match the type of resultzone.
                        InitializeZoneList();
                        break;
                }
            }
        }

        /// <summary>
        /// When instrument events are detected. We query the results
        /// zone for its events matrix.
        /// If it's not NULL then
        /// we re-Initialize the events grid.
        /// </summary>
        private void OnInstrumentEventsCreated()
        {
            InitializeEvents(_resultsGridData.Results.Zone);
        }

        /// <summary>
        /// Variables changed event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see
        /// cref="CalroVex.CommonComponents.General.MultipleEventArgs"/>
        /// instance containing the event data.</param>
        private void Variables_Changed(object sender, MultipleEventArgs e)
        {
            // Same thread rule as for zone changes. This one returns early instead of using an
            // else.
            if (ResultsGridWithThreadCheck.InvokeRequired)
            {
                UIOperationQueue.Enqueue(() => OnVariablesChanged(e));
                return;
            }
            OnVariablesChanged(e);
        }

        private void OnVariablesChanged(MultipleEventArgs e)
        {
            // Transactions on both the document and the variables manager group all column
            // refreshes from this batch.
            using (Transaction.On(_hostDocument))
            using (Transaction.On(VariablesManager.Instance))
            {
                for (int i = 0; i < e.Count; i++)
                {
                    VariableModifiedEventArgs args = e[i] as VariableModifiedEventArgs;
                    if (args != null)
                    {
                        int index = _resultsGridData.GetColumnIndex(args.Id);
                        // Only variables that have a column in the results grid are refreshed.
                        // Others are skipped because their index is -1.
                        if (index >= 0)
                        {
                            SpreadsheetColumn column =
                                ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[index].Tag as SpreadsheetColumn;
                            if (column != null)
                            {
                                column.ColumnContentChanged();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ISelectableView Members

        /// <summary>
        /// Gets a value indicating whether this instance has implied x variable.
        /// There is no Enling track going forward.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has implied x variable; otherwise, <c>false</c>.
        /// </value>
        public bool HasImpliedXVariable
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the implied x variable. Always return Guid.Empty.
        /// There is no Enling track going forward.
        /// </summary>
        /// <value>
        /// The implied x variable.
        /// </value>
        public Guid ImpliedXVariable
        {
            get { return Guid.Empty; }
        }

        /// <summary>
        /// Show an error to the user during initialization.
        /// </summary>
        /// <param name="errorCode">The code that indentifies it on the eventlog.</param>
        /// <param name="message">The notification message.</param>
        public void AddNotificationError(ushort errorCode, string message)
        {
            // Keeps repeated messages out of the event log. A message that is already among the
            // last 10 notified messages is not logged again.
            bool found = false;
            for (int i = 0; i < _recentNotifications.Count; i++)
            {
                if (_recentNotifications[i] == message)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                // Put this message in the event log
                EuphylliaAppWrap.Instance.NotifyNoDialog(
                    NotificationLevel.Critical,
                    errorCode,
                    message,
                    null,
                    false);

                _recentNotifications.Add(message);
                // Caps the list at 10 by dropping the oldest entry. For example, the 11th distinct
                // message pushes out the 1st, so the 1st can be logged again later.
                if (_recentNotifications.Count > 10)
                {
                    _recentNotifications.RemoveAt(0);
                }
            }
        }

        private void ClearNotificationList()
        {
            _recentNotifications.Clear();
        }

        #endregion

        #region public methods
        /// <summary>
        /// Add variables to a collection of columns.
        /// </summary>
        /// <param name="variableIds">legacy variable id</param>
        /// <param name="columnData">column data</param>
        public static bool AddVariablesToColumns(Collection<Guid> variableIds, List<ColumnDataPersist> columnData)
        {
            // Appends a column for every id that has no column yet and leaves existing columns
            // alone. Returns true if any column was added. A null columnData returns false without
            // reading variableIds.
            bool addedAVariable = false;
            Collection<Guid> localVariableIds = variableIds;
            List<ColumnDataPersist> localColumnData = columnData;
            if (localColumnData != null)
            {
                for (int i = 0; i < localVariableIds.Count; i++)
                {
                    Guid id = localVariableIds[i];
                    bool found = false;
                    for (int j = 0; j < localColumnData.Count; j++)
                    {
                        ColumnDataPersist column = localColumnData[j];
                        if (column.Variable == id)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        // The index, visible position and letters all come from the current count.
                        // For example, with 3 existing columns the new one gets ColumnIndex 3 and
                        // VisiblePosition 3. A width of -1 marks the size as not yet set.
                        ColumnDataPersist newColumn = new ColumnDataPersist
                        {
                            ColumnCharacters = TASpreadsheetTextData.GetColumnCharacters(localColumnData.Count),
                            Size = new Size(-1, 0),
                            Variable = id,
                            ColumnIndex = localColumnData.Count,
                            VisiblePosition = localColumnData.Count,
                        };
                        localColumnData.Add(newColumn);
                        addedAVariable = true;
                    }
                }
            }
            return addedAVariable;
        }
        #endregion

        /// <summary>
        /// Each Shown call is matched by one Closed call. The count never goes below zero, so an
        /// extra Closed call does no harm.
        /// </summary>
        public void OnModalFormShown()
        {
            ActiveModalFormCount += 1;
        }

        public void OnModalFormClosed()
        {
            if (ActiveModalFormCount > 0)
            {
                ActiveModalFormCount -= 1;
            }
        }

        #region IsModalFormShown

        public override bool IsModalFormShown
        {
            get
            {
                return ActiveModalFormCount > 0;
            }
        }
        #endregion

        public Guid ZoneId
        {
            get
            {
                return _viewSettings != null ? _viewSettings.ZoneId : Guid.Empty;
            }
        }

        #region HideSelected
        /// <summary>
        /// Rows take priority over columns, and columns over cells. Only one kind is hidden for
        /// each call.
        /// </summary>
        private void HideSelected()
        {
            if (IsRowSelected)
            {
                HideSelectedRows(true);
            }
            else if (IsColumnSelected)
            {
                HideSelectedColumns(true);
            }
            else if (ResultsGridWithThreadCheck.Selected.Cells.Count > 0)
            {
                HideSelectedCells(true);
            }
        }
        #endregion

        #region UnhideSelected
        private void UnhideSelected()
        {
            if (IsRowSelected)
            {
                HideSelectedRows(false);
            }
            else if (IsColumnSelected)
            {
                HideSelectedColumns(false);
            }
            else if (ResultsGridWithThreadCheck.Selected.Cells.Count > 0)
            {
                HideSelectedCells(false);
            }
        }
        #endregion

        #region UnhideAll
        /// <summary>
        /// Only whole columns are unhidden here. Hidden rows and cells are not reset by this loop.
        /// </summary>
        private void UnhideAll()
        {
            ResultsMatrix results = _resultsGridData.Results;
            using (Transaction.On(results))
            {
                for (int i = 0; i < results.VariableCount; ++i)
                {
                    results.SetColumnHidden(i, false);
                }
            }
            AddResultsLogRecord(
                ResultsLogItemType.Operator,
                ResultsLogMessageCodes.UnhideAll,
                Resources.ResultsLogUnhideAll);
        }
        #endregion

        #region HideSelectedRows
        private void HideSelectedRows(bool doHide)
        {
            ResultsMatrix results = _resultsGridData.Results;
            using (Transaction.On(results))
            {
                // Hide the data
                List<int> indices = new List<int>();
                foreach (UltraGridRow row in ResultsGridWithThreadCheck.Selected.Rows)
                {
                    // Hiding is keyed by the grid row index, which is taken to be the point index
                    // in the results matrix.
                    results.SetPointHidden(row.Index, doHide);
                    indices.Add(row.Index);
                }

                // Indices are in selection order. The range string for the log is built from this
                // collection.
                PointRangeCollection indexList = new PointRangeCollection(indices);

                // Add a log entry
                AddResultsLogRecord(
                    (doHide ? ResultsLogMessageCodes.HideRow : ResultsLogMessageCodes.UnhideRow),
                    (doHide ? Resources.ResultsLogHideRowsAllVariables : Resources.ResultsLogUnhideRowsAllVariables),
                    indexList);
            }
        }
        #endregion

        #region HideSelectedColumns
        private void HideSelectedColumns(bool doHide)
        {
            ResultsMatrix results = _resultsGridData.Results;
            using (Transaction.On(results))
            {
                foreach (Infragistics.Win.UltraWinGrid.ColumnHeader header in ResultsGridWithThreadCheck.Selected.Columns)
                {
                    SpreadsheetColumn column = header.Column.Tag as SpreadsheetColumn;
                    if (column != null)
                    {
                        // Columns whose variable is no longer in the matrix are skipped without a
                        // log entry.
                        int index = results.GetVariableIndex(column.VariableId);
                        if (index >= 0)
                        {
                            results.SetColumnHidden(index, doHide);

                            // Add a log entry
                            string columnName =
                                column.Variable.GetCurrentName(
                                _hostDocument.VariablePreferences,
                                "{0}", null);
                            // Writes one log record for each column. The message codes are the row
                            // codes, HideRow and UnhideRow.
                            AddResultsLogRecord(
                                ResultsLogItemType.Operator,
                                (doHide ? ResultsLogMessageCodes.HideRow : ResultsLogMessageCodes.UnhideRow),
                                String.Format((doHide ? Resources.ResultsLogHideColumn : Resources.ResultsLogUnhideColumn), columnName));
                        }
                    }
                }
            }
        }
        #endregion

        #region HideSelectedCells
        private void HideSelectedCells(bool doHide)
        {
            ResultsMatrix results = _resultsGridData.Results;
            using (Transaction.On(results))
            {
                // create a list of hidden columns we are going to use to populate the log
                // entry.
                List<Guid> stepIds = new List<Guid>();
                StringBuilder columnNames = new StringBuilder();

                // track the minimum and maximum row numbers
                int minRow = Int32.MaxValue;
                int maxRow = -1;

                foreach (UltraGridCell cell in ResultsGridWithThreadCheck.Selected.Cells)
                {
                    Guid id = _resultsGridData.GuidFromIndex(cell.Column.Header.Column.Index);
                    if (id != Guid.Empty)
                    {
                        int index = results.GetVariableIndex(id);
                        if (index >= 0)
                        {
                            // Set this point to be hidden
                            int rowIndex = cell.Row.Index;
                            if (rowIndex < minRow)
                            {
                                minRow = rowIndex;
                            }
                            if (rowIndex > maxRow)
                            {
                                maxRow = rowIndex;
                            }
                            results.SetValueHidden(index, rowIndex, doHide);

                            // update the log
                            SpreadsheetColumn column = cell.Column.Tag as SpreadsheetColumn;
                            if (column != null)
                            {
                                // Each column name is listed once, however many cells were
                                // selected in that column.
                                if (!stepIds.Contains(id))
                                {
                                    if (stepIds.Count > 0)
                                    {
                                        columnNames.Append(", ");
                                    }
                                    columnNames.Append(column.Variable.GetCurrentName(_hostDocument.VariablePreferences, "{0}", null));
                                    stepIds.Add(id);
                                }
                            }
                        }
                    }
                }
                // The log shows row numbers counted from 1. For example, cells in rows 4 to 6
                // (indices 3 to 5) are logged as rows 4 to 6. A gap between selected rows is not
                // shown, because only the minimum and maximum are kept.
                bool singleRow = minRow == maxRow;
                if (singleRow)
                {
                    // Add a log entry
                    AddResultsLogRecord(
                        ResultsLogItemType.Operator,
                        (doHide ? ResultsLogMessageCodes.HideRow : ResultsLogMessageCodes.UnhideRow),
                        String.Format(
                            (doHide ? Resources.ResultsLogHideCell : Resources.ResultsLogUnhideCell),
                            columnNames, (minRow + 1)));
                }
                else
                {
                    // Add a log entry
                    AddResultsLogRecord(
                        ResultsLogItemType.Operator,
                        (doHide ? ResultsLogMessageCodes.HideRow : ResultsLogMessageCodes.UnhideRow),
                        String.Format(
                            (doHide ? Resources.ResultsLogHideCellMultipleRows : Resources.ResultsLogUnhideCellMultipleRows),
                            columnNames, (minRow + 1), (maxRow + 1)));
                }
            }
        }
        #endregion

        #region IHasResultsLog Members
        /// <summary>Retrieve the result's log matrix.</summary>
        /// <returns>The result's log matrix.</returns>
        public IResultsLog ResultsLog
        {
            get
            {
                return _hostDocument != null ? _hostDocument.ResultsLog : null;
            }
        }
        #endregion

        #region ISpreadsheetResultsLog Members

        /// <summary>
        /// Add a record with a step name to the results log.
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="messageCode"></param>
        /// <param name="message"></param>
        /// <param name="stepName"></param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName)
        {
            // With no host document, log records are dropped without an error.
            if (_hostDocument != null)
            {
                _hostDocument.AddResultsLogRecord(itemType, messageCode, message, stepName);
            }
        }

        /// <summary>
        /// Add a record with a step name and additional data to the results log.
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="messageCode"></param>
        /// <param name="message"></param>
        /// <param name="stepName"></param>
        /// <param name="additionalData"></param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string additionalData)
        {
            if (_hostDocument != null)
            {
                _hostDocument.AddResultsLogRecord(itemType, messageCode, message, stepName, additionalData);
            }
        }

        /// <summary>
        /// Add a record with a step name and additional data to the results log.
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="messageCode"></param>
        /// <param name="message"></param>
        /// <param name="stepName"></param>
        /// <param name="additionalData"></param>
        /// <param name="analysisId"></param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message, string stepName, string additionalData, string analysisId)
        {
            if (_hostDocument != null)
            {
                _hostDocument.AddResultsLogRecord(itemType, messageCode, message, stepName, additionalData, analysisId);
            }
        }

        #region ISpreadsheetEventLog Members

        /// <summary>
        /// Add a record with the current step name to the results log.
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="messageCode"></param>
        /// <param name="message"></param>
        public void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message)
        {
            string stepName = GetStepNameForResultsLog();
            AddResultsLogRecord(itemType, messageCode, message, stepName);
        }

        /// <summary>
        /// Returns an empty string when there is no results data or no zone, so log calls never
        /// fail for lack of a step name.
        /// </summary>
        private string GetStepNameForResultsLog()
        {
            string stepName = string.Empty;
            if (_resultsGridData != null && _resultsGridData.Results != null)
            {
                if (_resultsGridData.Results.Zone != null)
                {
                    stepName = _resultsGridData.Results.Zone.Name;
                }
            }
            return stepName;
        }

        /// <summary>
        /// Write a results log message
        /// </summary>
        /// <param name="rowNumber">Supply a negative number
        /// if we should not use the row number.</param>
        /// <param name="numberToInsert"></param>
        private void AddResultsLogAddRow(int rowNumber, int numberToInsert)
        {
            string message;
            if (numberToInsert == 1)
            {
                // The row number is shown counted from 1. A negative rowNumber gives 0 or less in
                // the message.
                message = string.Format(Resources.ResultsLogAddOneRow, (rowNumber + 1));
            }
            else
            {
                message = string.Format(Resources.ResultsLogAddRows, numberToInsert, (rowNumber + 1));
            }
            AddResultsLogRecord(ResultsLogItemType.Operator, ResultsLogMessageCodes.AddRow, message);
        }

        /// <summary>
        /// Write a results log message
        /// </summary>
        /// <param name="numberToAppend"></param>
        private void AddResultsLogAppendRow(int numberToAppend)
        {
            string message = numberToAppend == 1
                                 ? Resources.ResultsLogAppendOneRow
                                 : string.Format(Resources.ResultsLogAppendRows, numberToAppend);
            AddResultsLogRecord(ResultsLogItemType.Operator, ResultsLogMessageCodes.AppendRow, message);
        }

        /// <summary>
        /// Write a results log message
        /// </summary>
        /// <param name="startRowNumber"></param>
        /// <param name="lastRowNumber"></param>
        private void AddResultsLogDeleteRow(int startRowNumber, int lastRowNumber)
        {
            string message;
            if (startRowNumber == lastRowNumber)
            {
                message = string.Format(Resources.ResultsLogDeleteOneRow, (startRowNumber + 1));
            }
            else
            {
                message = string.Format(Resources.ResultsLogDeleteRows, (startRowNumber + 1), (lastRowNumber + 1));
            }
            AddResultsLogRecord(ResultsLogItemType.Operator, ResultsLogMessageCodes.DeleteRow, message);
        }

        #endregion

        public void AddResultsLogRecord(
            ushort messageId,
            string message,
            PointRangeCollection pointRange,
            string string1)
        {
            string range = ResultsLogHelper.MakeRangeString(pointRange);
            // The resource string must have {0} for string1 and {1} for the range.
            string messageToUse = string.Format(message, string1, range);

            AddResultsLogRecord(ResultsLogItemType.Operator, messageId, messageToUse);
        }

        public void AddResultsLogRecord(
            ushort messageId,
            string message,
            PointRangeCollection pointRange)
        {
            string range = ResultsLogHelper.MakeRangeString(pointRange);
            // Here the resource string takes the range as {0}.
            string messageToUse = string.Format(message, range);

            AddResultsLogRecord(ResultsLogItemType.Operator, messageId, messageToUse);
        }
        #endregion
        public List<Guid> BuildZoneVariables(IResultsZone zone)
        {
            var settings = CreateDefaultDataProcedureSettings(zone);
            var result = settings.DisplayedVariables;
            return result;
            
        }

        public ISelectionStrategy GetSelectionStrategy(ISelectableItem item)
        {
            // The same strategy is returned for every item, and the argument is ignored.
            return _selStrat;
        }
    }
}
