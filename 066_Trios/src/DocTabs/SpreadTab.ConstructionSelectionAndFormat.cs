/*
 * Builds the spreadsheet results tab and keeps its grid in step with the document, the view
 * settings and the user's variable overrides. The constructor only subscribes to settings and
 * variable events. The controls are created by InitializeComponent inside Initialize, which is
 * called from the first-activation branch of MakeActiveView; the grids, cascade and zone list are
 * built there as well. Selection turns grid row and cell selections into ViewSelectionData ranges
 * and back, and _selectionChanging keeps a nested assignment from being applied. The ribbon format
 * and precision combos are filled on first use, follow the single selected column while
 * _initializingComboBox is set, and write the chosen values back to that column's
 * SpreadsheetColumn. Column statistics are read from the grid's summary row and put on the
 * clipboard as rich text and plain text.
 */
namespace Trios.DocTabs
{
    using Divelements.SandRibbon;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using CalroVex.Common.RenmeDor.PyThunk;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.RibbonSupport;
    using CalroVex.Utils;
    using Trios.PropertyConverters;
    using Trios.Spreadsheet;
    using Trios.Spreadsheet.Properties;
    using static CalroVex.CommonComponents.General.DoubleFormatter;
    using ComboBox = Divelements.SandRibbon.ComboBox;

    public partial class SpreadTab : ResultsTabBase,
        ISelectableView,
        IViewPreferences,
        IPropertiesView,
        ISelectionStrategyFilter,
        IHasPointData,
        ITextExportSupport,
        ISpreadsheet,
        ISpreadsheetStatistics,
        IHasResultsLog,
        ISpreadsheetResultsLog,
        IZoneVariableList,
        ICmdConsumerExtended,
        ICmdConsumer,
        IViewInitialized,
        ISpreadsheetHelper
    {
        /// <summary>
        /// Constructs a result tab containing a spread matrix.
        /// </summary>
        /// <param name="document">document that implements a universal results interface.</param>
        /// <param name="settings">this parameter will be ignored if the document is not in book mode.</param>
        public SpreadTab(IAppDoc document, IAppViewSettings settings) :
            base(document, settings)
        {
            _lastTipText = "";
            // The title starts as the panel tooltip text and is replaced by the zone name in
            // SetTitle when a zone is found.
            Title = ToolTipText = global::Trios.Properties.Resources.SpreadsheetPanelToolTip;
            // The image reflects whether the settings report a run in progress at the moment the
            // tab is constructed.
            Image = Settings.IsRunning ? global::Trios.Properties.Resources.spreadTabRunning : global::Trios.Properties.Resources.spreadTab;
            // Both as casts give null for arguments of other types, which is why the settings
            // subscription below is guarded.
            _hostDocument = document as ResultsDoc;
            _viewSettings = settings as SpreadsheetViewSettings;
            CheckParameter.ForAsFailure(_viewSettings); // Book mode view settings should be created before we get here
            if (_viewSettings != null)
            {
                _viewSettings.Events.OnChanged += viewSettings_Changed;
            }
            // The variables handler is reached through an as cast, so no events are hooked unless
            // it implements IVariablesHandlerEvents; both hooked events rerun ForceColumnUpdate.
            _events = EuphylliaAppWrap.Instance.VariablesHandler as IVariablesHandlerEvents;
            if (_events != null)
            {
                _events.PreferencesChanged += events_PreferencesChanged;
                _events.OverridesChanged += events_OverridesChanged;
            }
            SetTitle();
        }

        /// <summary>
        /// Reapplies user variable overrides to the results grid columns. For each band 0 column
        /// tagged with a SpreadsheetColumn, it finds the column's Variable and every user override
        /// whose VariableId equals that variable's UnitType.Id, then copies their precision and
        /// output style settings onto the column. It returns at once until grid data and its
        /// results matrix exist.
        /// </summary>
        private void ForceColumnUpdate()
        {
            if (_resultsGridData == null || _resultsGridData.Results == null)
                return;

            // All column changes happen inside one transaction on the results matrix, which ends
            // when the using block is left.
            using (var variablesTransact = Transaction.On(_resultsGridData.Results) )
            {
                foreach (var column in ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns)
                {
                    // Columns whose Tag is not a SpreadsheetColumn, or whose variable id is not
                    // found, are skipped.
                    var spreadColumn = column.Tag as SpreadsheetColumn;
                    if (spreadColumn != null)
                    {
                        // First, get the variable from the SpreadsheetColumn
                        Variable columnVariable = VariablesManager.Instance.FindVariable(spreadColumn.VariableId);
                        if (columnVariable != null)
                        {
                            // Then, simply force it to be updates as long as the override matches this one
                            VariableOverrideCollection oCol = EuphylliaAppWrap.Instance.VariablesHandler.UserOverrides;

                            // Matching is by unit type id, so one override reaches every column
                            // whose variable shares that unit type.
                            foreach (VariableOverride vo in oCol.Where(r => r.VariableId == columnVariable.UnitType.Id))
                            {
                                // Go through all the overrides found, update the data accordingly..
                                List<VariableSettingOverride> settingsList = vo.ListSettings();

                                foreach (VariableSettingOverride vso in settingsList)
                                {
                                    if (vso.VariableSetting == OverrideSetting.LocalNumericPrecision)
                                    {
                                        // Example: a precision override holding 4 sets the column
                                        // precision to 4. The override value has to box an int for
                                        // this cast to succeed.
                                        int newPrecision = (int) vso.OverrideValue;
                                        spreadColumn.SpreadsheetColumnPrecision = newPrecision;
                                    }
                                    else if (vso.VariableSetting == OverrideSetting.OutputStyle)
                                    {
                                        // The stored style is an int. It is turned into invariant
                                        // text so that Enum.TryParse can map it onto a
                                        // DoubleFormat member by its numeric value.
                                        int newNumericFormat = (int)vso.OverrideValue;
                                        DoubleFormat df;
                                        if ( Enum.TryParse(newNumericFormat.ToString(CultureInfo.InvariantCulture), out df) )
                                        {
                                            switch (df)
                                            {
                                                // DoubleFormatEng is Scientific, the value
                                                // of DoubleFormatSci.
                                                case DoubleFormat.DoubleFormatSci:
                                                    spreadColumn.SpreadsheetColumnFormat = DoubleFormatForDisplay.Sci;
                                                    break;
                                                // Only the scientific style has a display equivalent
                                                // here, so any other parsed style leaves the column
                                                // format as it was.
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Override changes and preference changes get the same response, a full pass over all
        /// columns.
        /// </summary>
        void events_OverridesChanged(object sender, VariableOverrideEventArgs e)
        {
            ForceColumnUpdate();
        }

        void events_PreferencesChanged(object sender, VariablePreferenceEventArgs e)
        {
            ForceColumnUpdate();
        }

        public bool UpdateView { get; set; }

        /// <summary>
        /// Creates the controls of the tab and hooks up the variable events.
        /// </summary>
        private void Initialize()
        {
            // A non-empty value of this user setting keeps the zone combo enabled even during a
            // run. Without a value, the combo is enabled only when nothing is running.
            _markOverrideString = (string)EuphylliaAppWrap.Instance.Prefs.GetUserSetting("UserLevelM");
            InitializeComponent();
            scalarList.AllowEditingAllColumns = true;
            scalarList.InitializeControl();
            scalarList.ICE_enabled = true;
            scalarList.ColumnsRearrangable = false;
            // The zone list initializer is kept in a field as a ZoneChangedCallback for later use.
            _initializeZoneListDelegate = new ZoneChangedCallback(InitializeZoneList);
            // This subscription to the global variables manager is made each time Initialize runs.
            VariablesManager.Instance.Events.OnChanged += Variables_Changed;
            if (string.IsNullOrEmpty(_markOverrideString))
                zoneComboBox.Enabled = !Settings.IsRunning;
            else
                zoneComboBox.Enabled = true;
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Sets the tab title to the name of the zone shown.
        /// </summary>
        private void SetTitle()
        {
            // If any of the three is missing, the title keeps its earlier text.
            if (_hostDocument != null && _hostDocument.Results != null && _viewSettings != null)
            {
                // If the zone id is not found in the results, the title is left unchanged.
                IResultsZone zone = _hostDocument.Results.GetZone(_viewSettings.ZoneId);
                if (zone != null)
                    Title = zone.Name;
            }
        }

        /// <summary>
        /// True until the tab is first made the active view.
        /// </summary>
        private bool firstActive = true;

        /// <summary>
        /// Once the host document activates, this function initializes the spread
        /// control with its formating data so that you can view the document in a
        /// tabular fashion.
        /// </summary>
        /// <param name="oldTab">Last view that was active or null for the first time.</param>
        public override void MakeActiveView(IDocTab oldTab = null)
        {
            // The heavy setup runs once. The flag is cleared before the work starts, so a
            // re-entrant call during setup skips straight to the base call.
            if (firstActive)
            {
                firstActive = false;
                // The document's dirty flag is captured before setup, so that building and wiring
                // the view does not leave a clean document marked as modified.
                var oldDirty = _hostDocument.Dirty;
                CheckParameter.ForNull(_viewSettings);
                _hostDocument.VariablePreferences.PreferenceChanged += VariablePreferences_PreferenceChanged;
                _hostDocument.Events.OnChanged += Results_Changed;
                // Order matters here. Initialize creates the controls through InitializeComponent,
                // and the grids, presentation settings and zone list are then built on them. Only
                // after that are the view settings connected to the results grid and its data.
                Initialize();
                InitializeCascade();
                InitializeResultsGrid();
                InitializeEventsGrid();
                CopyPresentationSettings();
                InitializeZoneList();
                _viewSettings.ConnectView(this, _hostDocument.IUndoHelper, ResultsGridWithThreadCheck, _resultsGridData);
                // With a zone, the zone-change path loads the view. Without one, the events are
                // initialized with null.
                if (_viewSettings.HasZone)
                {
                    OnZoneChanged();
                }
                else
                {
                    InitializeEvents(null);
                }
                // The scalar list's commands follow whether scalars are shown.
                scalarList.CommandsEnabled = DoShowScalars;
                _viewSettings.Dirty = false;
                // Only a document that was clean before setup is reset to clean; one that was
                // already dirty stays dirty.
                if (!oldDirty)
                {
                    _hostDocument.Dirty = false;
                }
                OnViewInitialized();
            }
            // The base activation runs on every call, whether or not it is the first.
            base.MakeActiveView(oldTab);
        }

        /// <summary>
        /// Get whether or not a tab is still relevant.
        /// </summary>
        /// <param name="tag">Tag from the tab control</param>
        public override bool GetShowRibbonTab([Localizable(false)] string tag)
        {
            bool show = true;
            // Only the TTSSpread ribbon tab is conditional, shown when the document has a TTS
            // view. Every other tag returns true.
            if (tag=="TTSSpread")
            {
                show = (_hostDocument.TTSView != null);
            }
            return show;
        }

        /// <summary>
        /// Gets or sets the Selection object. See ViewSelectionData for details.
        /// </summary>
        public ArrayList Selection
        {
            // For more details on how this functions see SelectTab SelectChart
            get
            {
                // The selection is built in four passes. Contiguous selected rows become AxisIndex
                // ranges, and selected cells become Cells ranges for each variable column. If
                // neither gives anything, the active cell alone is used, and as a last resort a
                // single entry holding the whole matrix.
                ArrayList list = new ArrayList();

                // A run can grow at either end. A row one past endRow extends it down, a row one
                // before startRow extends it up, and any other row closes the run and starts a new
                // one. Example: rows 3, 4, 5, 9 give 3..5 and 9..9, and rows 5, 4 give 4..5.
                int startRow = -1, endRow = -1;
                foreach (UltraGridRow row in ResultsGridWithThreadCheck.Selected.Rows)
                {
                    if (startRow == -1)
                    {
                        startRow = row.Index;
                        endRow = row.Index;
                    }
                    else
                    {
                        if (row.Index == endRow + 1)
                        {
                            endRow = row.Index;
                        }
                        else
                        {
                            if (row.Index == startRow - 1)
                            {
                                startRow = row.Index;
                            }
                            else
                            {
                                AddRowSelection(list, startRow, endRow);
                                startRow = row.Index;
                                endRow = row.Index;
                            }
                        }
                    }
                }
                // Emits the last open run. startRow is still -1 only when no row was selected.
                if (startRow != -1)
                {
                    AddRowSelection(list, startRow, endRow);
                }

                startRow = -1;
                endRow = -1;
                // Cells are grouped by the variable Guid of their column, and a change of variable
                // closes the current range. Example: cells in column A at rows 2 and 3, then
                // column B at row 2, give A 2..3 and then B 2..2.
                Guid lastVariable = Guid.Empty;
                foreach (UltraGridCell cell in ResultsGridWithThreadCheck.Selected.Cells)
                {
                    Guid newVariable =_resultsGridData.GuidFromIndex(cell.Column.Header.Column.Index);
                    if (newVariable != lastVariable)
                    {
                        if (lastVariable != Guid.Empty)
                        {
                            list.Add(new ViewSelectionData(ViewSelectionData.SelectionType.Cells, lastVariable, startRow, endRow, _resultsGridData.Results));
                        }
                        lastVariable = newVariable;
                        startRow = cell.Row.Index;
                        endRow = startRow;
                    }
                    else
                    {
                        if (startRow == -1)
                        {
                            startRow = cell.Row.Index;
                            endRow = startRow;
                        }
                        else
                        {
                            if (cell.Row.Index == endRow + 1)
                            {
                                endRow = cell.Row.Index;
                            }
                            else
                            {
                                if (cell.Row.Index == startRow - 1)
                                {
                                    startRow = cell.Row.Index;
                                }
                                else
                                {
                                    AddCellSelection(list, startRow, endRow, lastVariable);
                                    startRow = cell.Row.Index;
                                    endRow = cell.Row.Index;
                                }
                            }
                        }
                    }
                }
                // Closes the range for the last variable seen.
                if (startRow != -1)
                {
                    AddCellSelection(list, startRow, endRow, lastVariable);
                }
                // If nothing has been selected try setting selection to the ActiveCell.
                if (list.Count == 0)
                {
                    // Active cell can have negative index too
                    if (ResultsGridWithThreadCheck.ActiveCell != null && ResultsGridWithThreadCheck.ActiveCell.Column.Header.Column.Index >= 0)
                    {
                        // The active cell becomes a one-row Cells selection only when its column
                        // maps to a non-empty variable Guid.
                        Guid gd = _resultsGridData.GuidFromIndex(ResultsGridWithThreadCheck.ActiveCell.Column.Header.Column.Index);
                        if (gd != Guid.Empty)
                        {
                            list.Add(new ViewSelectionData(ViewSelectionData.SelectionType.Cells, gd, ResultsGridWithThreadCheck.ActiveCell.Row.Index,  ResultsGridWithThreadCheck.ActiveCell.Row.Index, _resultsGridData.Results));
                        }
                    }
                }
                if (list.Count == 0)
                {
                    // when all else fails just return the matrix.
                    ViewSelectionData vsd = new ViewSelectionData();
                    // Without grid data, this fallback entry carries a null matrix.
                    vsd.MatrixSelection = _resultsGridData == null ? null: _resultsGridData.Results;
                    list.Add(vsd);
                }
                return list;
            }
            set
            {
                // A lock is not needed here because selection only happens in the UI thread.
                if (!_selectionChanging)
                {
                    // A null value changes nothing. While _selectionChanging is set, any nested
                    // assignment is ignored.
                    if ((value != null))
                    {
                        _selectionChanging = true;
                        // The new selection is applied only when at least one entry refers to a
                        // matrix in the same zone as this grid. Otherwise the current grid
                        // selection is left untouched.
                        bool matchingMatrix = false;
                        foreach (object obj in value)
                        {
                            ViewSelectionData vsd = obj as ViewSelectionData;
                            if (vsd != null)
                            {
                                ResultsMatrix rm = vsd.MatrixSelection as ResultsMatrix;
                                if (rm != null && _resultsGridData != null)
                                {
                                    if (_resultsGridData.Results.Zone.Id == rm.Zone.Id)
                                    {
                                        matchingMatrix = true;
                                    }
                                }
                            }
                        }
                        if (matchingMatrix)
                        {
                            // The previous grid selection is cleared before any entry is added.
                            this.ClearSelection();
                            foreach (object obj in value)
                            {
                                ViewSelectionData vsd = obj as ViewSelectionData;
                                if (vsd != null)
                                {
                                    switch (vsd.Type)
                                    {
                                        case ViewSelectionData.SelectionType.Axis:
                                            // Axis selects every column header from 0 through
                                            // DataColumnMax. The headers are reached through the
                                            // first row's cells, so the grid needs at least one
                                            // row.
                                            for (int i = 0; i <= DataColumnMax(ResultsGridWithThreadCheck); i++)
                                            {
                                                ResultsGridWithThreadCheck.Selected.Columns.Add(ResultsGridWithThreadCheck.Rows[0].Cells[i].Column.Header);
                                            }
                                            break;
                                        case ViewSelectionData.SelectionType.AxisVariable:
                                            // AxisVariable is left unapplied when there is no grid
                                            // data or the variable maps to a column index of 0 or
                                            // less.
                                            int column = _resultsGridData == null ? 0 : _resultsGridData.IndexFromGuid(vsd.Variable);
                                            if (column > 0)
                                            {
                                                ResultsGridWithThreadCheck.Selected.Columns.Add(ResultsGridWithThreadCheck.Rows[0].Cells[column].Column.Header);
                                            }
                                            break;
                                        case ViewSelectionData.SelectionType.AxisIndex:
                                            // Rows past the end of the grid are skipped one at a
                                            // time, and the rest of the range is still selected.
                                            for (int i = vsd.StartRow; i <= vsd.EndRow; i++)
                                            {
                                                if (i < ResultsGridWithThreadCheck.Rows.Count)
                                                {
                                                    ResultsGridWithThreadCheck.Selected.Rows.Add(ResultsGridWithThreadCheck.Rows[i]);
                                                }
                                            }
                                            break;
                                        case ViewSelectionData.SelectionType.Cells:
                                            int gridColumn = _resultsGridData == null ? 0 : _resultsGridData.IndexFromGuid(vsd.Variable);
                                            if (gridColumn > 0)
                                            {
                                                // Example: StartRow 2 and EndRow 5 give a four-cell
                                                // array filled from rows 2 through 5 in that order.
                                                UltraGridCell[] cells = new UltraGridCell[vsd.EndRow - vsd.StartRow + 1];
                                                bool rangeMissing = false;
                                                for (int i = vsd.StartRow; i <= vsd.EndRow; i++)
                                                {
                                                    if (i < ResultsGridWithThreadCheck.Rows.Count)
                                                    {
                                                        if (gridColumn < ResultsGridWithThreadCheck.Rows[i].Cells.Count)
                                                        {
                                                            cells[i - vsd.StartRow] = ResultsGridWithThreadCheck.Rows[i].Cells[gridColumn];
                                                        }
                                                        else
                                                        {
                                                            Debug.WriteLine("Grid data/row and column views are desally, requested {0}, but grid has only {1} columns", gridColumn, ResultsGridWithThreadCheck.Rows[i].Cells.Count);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Debug.WriteLine("Grid data/row and column views are desally, requested {0}, but grid has only {1} rows",  i, ResultsGridWithThreadCheck.Rows.Count);
                                                        // If any row of the range lies beyond the grid, none
                                                        // of the range's cells are selected.
                                                        rangeMissing = true;
                                                    }
                                                }
                                                if (!rangeMissing)
                                                {
                                                    ResultsGridWithThreadCheck.Selected.Cells.AddRange(cells);
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            // After all entries are applied, the grid scrolls so that the new
                            // selection is visible.
                            ScrollSelectionIntoView(ResultsGridWithThreadCheck);
                        }
                        _selectionChanging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Both helpers first order the range so that start is not after end, so 7..5 becomes 5..7.
        /// Each then appends one ViewSelectionData tied to the current results matrix, which needs
        /// _resultsGridData to be set.
        /// </summary>
        private void AddCellSelection(ArrayList selectionChange, int startRow, int endRow, Guid lastVariable)
        {
            if (startRow > endRow)
            {
                int holder = startRow;
                startRow = endRow;
                endRow = holder;
            }
            selectionChange.Add(new ViewSelectionData(ViewSelectionData.SelectionType.Cells, lastVariable, startRow, endRow, _resultsGridData.Results));
        }

        /// <summary>
        /// Row ranges are recorded as AxisIndex with an empty variable Guid.
        /// </summary>
        private void AddRowSelection(ArrayList selectionChange, int startRow, int endRow)
        {
            if (startRow > endRow)
            {
                int holder = startRow;
                startRow = endRow;
                endRow = holder;
            }
            selectionChange.Add(new ViewSelectionData(ViewSelectionData.SelectionType.AxisIndex, Guid.Empty, startRow, endRow, _resultsGridData.Results));
        }

        /// <summary>
        /// Gets the view settings used by this tab, do not use the view settings field directly.
        /// If you need to be sure the settings have been created use this.
        /// </summary>
        internal SpreadsheetViewSettings ViewSettings
        {
            get
            {
                // When no settings were assigned, defaults are built from the grid data's zone,
                // which requires _resultsGridData to exist. Assigning them through the setter also
                // connects them to the grid.
                if (_viewSettings == null)
                {
                    // In the case that a view settings class for some reason has not been assigned. Use defaults
                    ViewSettings = CreateDefaultViewSettings(_resultsGridData.Results.Zone);
                }
                return _viewSettings;
            }
            private set
            {
                // Detaches the handler from the old settings so they stop raising
                // viewSettings_Changed into this tab.
                if (_viewSettings != null)
                {
                    _viewSettings.Events.OnChanged -= viewSettings_Changed;
                }
                _viewSettings = value;
                // The new grid settings are connected to the undo helper, the results grid and its
                // data before the change handler is attached.
                _viewSettings.GridSettings.Connect(_hostDocument.IUndoHelper, ResultsGridWithThreadCheck, _resultsGridData, this);
                _viewSettings.Events.OnChanged += viewSettings_Changed;
            }
        }

        /// <summary>
        /// Gets the current view's display settings. Do not use the Presentation settings field directly, use this!
        /// </summary>
        internal SpreadsheetPresentationSettings PresentationSettings
        {
            // This accessor, like GridSettings and EventsSettings below, returns null when the
            // view has no presentation settings, so callers have to handle null.
            get { return ViewSettings.HasPresentationSettings ? ViewSettings.PresentationSettings as SpreadsheetPresentationSettings : null; }
        }

        /// <summary>
        /// Gets the current view's spread(grid) settings. Do not use the Grid settings field directly, use this!
        /// </summary>
        internal SpreadsheetGridWrap GridSettings
        {
            get { return ViewSettings.HasPresentationSettings ? ViewSettings.GridSettings : null; }
        }

        /// <summary>
        /// Gets the current view's spread(grid) - events settings. Do not use the Grid settings field directly, use this!
        /// </summary>
        internal SpreadsheetEventsSettings EventsSettings
        {
            get { return ViewSettings.HasPresentationSettings ? ViewSettings.EventsSettings : null; }
        }

        /// <summary>
        /// Gets the current results grid's column settings. Do not use the Data settings field directly, use this!
        /// </summary>
        internal SpreadsheetDataProcedureSettings ColumnSettings
        {
            get
            {
                return GetColumnSettings(ResultsGridWithThreadCheck);
            }
        }

        public SpreadsheetDataProcedureSettings GetColumnSettings(UltraGrid grid)
        {
            if (grid == ResultsGridWithThreadCheck)
            {
                // The results grid gets column settings for the zone named by the view settings.
                // Any other grid gets default event settings built from the results grid data's
                // zone.
                return GetResultsColumnSettings(ViewSettings, _hostDocument.Results.GetZone(_viewSettings.ZoneId));
            }
            return CreateDefaultEventDataProcedureSettings(_resultsGridData.Results.Zone);
        }

        /// <summary>
        /// Function to tweak the current numeric formatter into a one that
        /// uses the ComboBoxItem structure. It tries to preserve the currently
        /// written value format field so long as only one column is selected.
        /// </summary>
        /// <param name="mi">the menu entry to tweak up.</param>
        private void TweakNumericalFormat(MenuItemWrapper mi)
        {
            // Nothing happens unless the menu item wraps a ribbon ComboBox.
            ComboBox combobox = mi.ContainedClass as ComboBox;

            if (combobox is not null)
            {
                // The combo follows a column only when exactly one column is selected; otherwise
                // the item is disabled.
                if (resultsGrid.Selected.Columns.Count == 1)
                {
                    // The items are created once, the first time the combo is shown empty.
                    if (combobox.Items.Count == 0)
                    {
                        FillFormatComboBox(combobox);
                    }

                    try
                    {
                        // The flag is raised while the selection is set from code, and it is
                        // lowered in finally even if the indexing throws.
                        _initializingComboBox = true;
                        if (_resultsGridData is not null)
                        {
                            var column = _resultsGridData.GetColumn(resultsGrid.Selected.Columns[0].Column.Index);
                            if (column is not null)
                            {
                                if (column.CanEditFormat)
                                {
                                    // The combo is indexed by the enum's numeric value, which
                                    // matches the position index given to each button in
                                    // FillFormatComboBox.
                                    combobox.SelectedItem = combobox.Items[(int)column.SpreadsheetColumnFormat];
                                    mi.Enabled = true;
                                }
                                else
                                {
                                    // Fix for PBS 100322 -- It was possible to uncheck statistics, a modeless dialog comes up.
                                    // When the modeless dialog closes, the scientific check is disabled but still checked..
                                    mi.Enabled = false;
                                }
                            }
                            else
                            {
                                mi.Enabled = false;
                            }
                        }
                    }
                    finally
                    {
                        _initializingComboBox = false;
                    }
                }
                else
                {
                    mi.Enabled = false;
                }
                // A disabled item shows no selected entry.
                if (!mi.Enabled)
                {
                    combobox.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Function to fill the number format options.
        /// </summary>
        private static void FillFormatComboBox(ComboBox comboBox)
        {
            // The items come from the localized display names of DoubleFormatForDisplay. Each
            // button's Tag holds its position in that list, and the selection handler casts it
            // back to the enum.
            var ce = new EuphylliaLocalizedEnumConverter(typeof(DoubleFormatForDisplay));
            var vals = ce.GetStandardValues(null);

            var idx = 0;
            foreach (var val in vals)
            {
                var s = val as String;

                if (s is not null)
                {
                    // Each button is 5 pixels narrower than the drop-down and at least 13 pixels
                    // high, with 2 pixels of padding on every side.
                    var cbi = new GalleryButton(s)
                    {
                        Tag = idx,
                        MinimumSize = new Size(comboBox.DropDownSize.Width - 5, 13),
                        Padding = new WidgetEdges(2, 2, 2, 2)
                    };
                    comboBox.Items.Add(cbi);
                }
                // The index advances even for values that are not strings, so Tag stays equal to
                // the position in the standard values list.
                idx++;
            }
        }

        /// <summary>
        /// Function to handle the number combobox when an item has been selected.
        /// </summary>
        /// <param name="combobox">the combobox being changed</param>
        private void SelectedItemChangedNumericalFormat(ComboBox combobox)
        {
            // Selections that are not gallery buttons, or that have no Tag, are ignored.
            if (combobox.SelectedItem is GalleryButton item)
            {
                if (item.Tag is not null)
                {
                    // The Tag is cast back to the display enum and mapped to a DoubleFormat, which
                    // then has to pass IsValidFormat.
                    var format = FormatFromDisplay((DoubleFormatForDisplay)item.Tag);

                    if (IsValidFormat(format))
                    {
                        if (resultsGrid.Selected.Columns.Count == 1 && _resultsGridData is not null)
                        {
                            var index = resultsGrid.Selected.Columns[0].Column.Index;
                            var column = _resultsGridData.GetColumn(index);
                            if (column is not null)
                            {
                                // The format is written only to numeric columns.
                                if (_resultsGridData.IsColumnNumeric(column))
                                {
                                    column.SpreadsheetColumnFormat = (DoubleFormatForDisplay)item.Tag;
                                    // After the change, the column is fetched again by index and
                                    // passed to SelectObject.
                                    var newColumn = _resultsGridData.GetColumn(index);
                                    SelectObject(newColumn);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Function to tweak the current numeric precision into a one that
        /// uses the ComboBoxItem structure. It tries to preserve the currently
        /// written value format field so long as only one column is selected.
        /// </summary>
        /// <param name="mi">the menu entry to tweak up.</param>
        private void TweakPrecision(MenuItemWrapper mi)
        {
            // Works like TweakNumericalFormat, but for precision. Here every disabled path clears
            // the selected item itself.
            if (mi.ContainedClass is ComboBox combobox)
            {
                if (resultsGrid.Selected.Columns.Count == 1)
                {
                    if (combobox.Items.Count == 0)
                    {
                        FillPrecisionComboBox(combobox);
                    }

                    try
                    {
                        _initializingComboBox = true;
                        if (_resultsGridData is not null)
                        {
                            var column = _resultsGridData.GetColumn(resultsGrid.Selected.Columns[0].Column.Index);
                            if (column is not null)
                            {
                                if (column.CanEditPrecision)
                                {
                                    // Items were created for 0 through 15, so the precision is
                                    // used directly as the index: precision 4 selects the item
                                    // labelled 4.
                                    combobox.SelectedItem = combobox.Items[column.SpreadsheetColumnPrecision];
                                    mi.Enabled = true;
                                }
                                else
                                {
                                    combobox.SelectedItem = null;
                                    mi.Enabled = false;
                                }
                            }
                            else
                            {
                                combobox.SelectedItem = null;
                                mi.Enabled = false;
                            }
                        }
                    }
                    finally
                    {
                        _initializingComboBox = false;
                    }
                }
                else
                {
                    combobox.SelectedItem = null;
                    mi.Enabled = false;
                }
            }
        }

        private static void FillPrecisionComboBox(ComboBox combobox)
        {
            // Creates sixteen items, 0 through 15, each labelled with invariant digits and tagged
            // with its own value.
            for (var idx = 0; idx <= 15; idx++)
            {
                var cbi = new GalleryButton(idx.ToString(CultureInfo.InvariantCulture))
                {
                    Tag = idx,
                    MinimumSize = new Size(combobox.DropDownSize.Width - 5, 13),
                    Padding = new WidgetEdges(2, 2, 2, 2)
                };
                combobox.Items.Add(cbi);
            }
        }

        /// <summary>
        /// Function to handle the Precision combobox when an item has been selected.
        /// </summary>
        /// <param name="combobox">the combobox being changed</param>
        private void SelectedItemChangedNumericalPrecision(ComboBox combobox)
        {
            GalleryButton item = combobox.SelectedItem as GalleryButton;
            if (item is not null)
            {
                if (item.Tag is not null)
                {
                    // The Tag holds an int precision, which has to pass IsValidPrecision before it
                    // is used.
                    int precision = (int)item.Tag;

                    if (IsValidPrecision(precision))
                    {
                        if (resultsGrid.Selected.Columns.Count == 1 && _resultsGridData is not null)
                        {
                            var index = resultsGrid.Selected.Columns[0].Column.Index;
                            var column = _resultsGridData.GetColumn(index);
                            if (column is not null)
                            {
                                // Unlike the format handler, this one does not check that the
                                // column is numeric before writing.
                                column.SpreadsheetColumnPrecision = precision;
                                var newColumn = _resultsGridData.GetColumn(index);
                                SelectObject(newColumn);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Function to copy the statistics to the clipboard.
        /// </summary>
        private void CopyColumnStatistics()
        {
            // Nothing is copied unless statistics are shown, grid data exists and at least one
            // column is selected.
            if (StatisticsShown)
            {
                if ( _resultsGridData is not null )
                {
                    if (ResultsGridWithThreadCheck.Selected.Columns.Count > 0)
                    {
                        var forRtf = "";
                        var forTab = "";

                        for (int idx = 0; idx < ResultsGridWithThreadCheck.Selected.Columns.Count; idx++)
                        {
                            var index = ResultsGridWithThreadCheck.Selected.Columns[idx].Column.Index;
                            var column = _resultsGridData.GetColumn(index);
                            if ( column is not null )
                            {
                                // Each selected column adds one line to both forms, ended by CR
                                // LF. Columns without summary text add nothing.
                                var columnDataRtf = getColumnStatistics(column, true);
                                if ( !String.IsNullOrEmpty(columnDataRtf) ) forRtf += columnDataRtf + "\r\n";

                                var columnDataTab = getColumnStatistics(column, false);
                                if (!String.IsNullOrEmpty(columnDataTab)) forTab += columnDataTab + "\r\n";
                            }
                        }

                        try
                        {
                            // Both texts are placed in one data object, so the clipboard keeps
                            // the rich text and the plain text forms together.
                            DataObject d = new DataObject();
                            if (!String.IsNullOrEmpty(forRtf))
                            {
                                d.SetData(DataFormats.Rtf, forRtf);
                            }
                            if (!String.IsNullOrEmpty(forTab))
                            {
                                // SetData with only an object stores the plain text under the
                                // format named by its own type.
                                d.SetData(forTab);
                            }
                            // The clipboard is written only when at least one of the two forms has
                            // text.
                            if (!String.IsNullOrEmpty(forRtf) || !String.IsNullOrEmpty(forTab))
                            {
                                Clipboard.SetDataObject(d);
                            }
                        }
                        catch (System.Runtime.InteropServices.ExternalException ex)
                        {
                            // Clipboard failures are reported as a notification rather than
                            // thrown. Both catch blocks use the same notification code and
                            // message.
                            AddNotificationError(11006, String.Format(global::Trios.Properties.Resources.NotifyCopyFailed, ex));
                            // This is generally caused by the data being in use, don't crash the program due to this.
                        }
                        catch (ThreadStateException ex)
                        {
                            AddNotificationError(11006, String.Format(global::Trios.Properties.Resources.NotifyCopyFailed, ex));
                            // This can happen when we are no longer on the STA thread.
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Tries to find the summary value in the GridRow for the given variable.
        /// </summary>
        /// <param name="dataColumn">the variable to get.</param>
        /// <returns>the summary if any otherwise null.</returns>
        private string FindSummaryValue(SpreadsheetColumn dataColumn)
        {
            // Returns the summary text of the first summary value whose source column index equals
            // the column's ColumnIndex, or null when none matches.
            string summary = null;
            if (resultsGrid is not null )
            {
                foreach (SummaryValue summaryValue in resultsGrid.Rows.SummaryValues)
                {
                    if (summaryValue is not null && summaryValue.SummarySettings is not null && summaryValue.SummarySettings.SourceColumn is not null)
                    {
                        if (summaryValue.SummarySettings.SourceColumn.Index == dataColumn.ColumnIndex)
                        {
                            summary = summaryValue.SummaryText;
                            break;
                        }
                    }
                }
            }
            return summary;
        }

        /// <summary>
        /// Builds the statistics text of the given column, with the variable
        /// name and units, either as rich text or as plain text.
        /// </summary>
        private string getColumnStatistics(SpreadsheetColumn dataColumn, bool bRTFText)
        {
            // Returns an empty string when the column, its variable or its summary text is
            // missing, and CopyColumnStatistics then leaves that column out.
            StringBuilder builder = new StringBuilder();
            if (dataColumn is not null)
            {
                var variable = dataColumn.Variable;

                if (variable is not null)
                {
                    String stats = FindSummaryValue(dataColumn);

                    if (!String.IsNullOrEmpty(stats))
                    {
                        // Newlines become tabs so that a multi-line summary fits on one line, for
                        // example Mean 2.5, newline, Max 4 becomes Mean 2.5, tab, Max 4.
                        stats = stats.Replace("\n", "\t");

                        // adding the Variable name and units to the output string
                        if (bRTFText)
                            builder.Append(VariablesRichTextHelper.ExpandVariableTextToRichText(variable.GetCurrentName(_hostDocument.VariablePreferences, null), resultsGrid.Font));
                        else
                            builder.Append(variable.GetCurrentName(_hostDocument.VariablePreferences, "{0}"));

                        // add the Variable units if they exist
                        string units = variable.GetCurrentUnits(_hostDocument.VariablePreferences);
                        // The units appear in parentheses only when they are non-empty, giving a
                        // line such as Name (units) followed by the tab-separated statistics.
                        if (units.Length > 0)
                        {
                            builder.Append(" (");
                            builder.Append(units);
                            builder.Append(") ");
                        }

                        builder.Append(stats);
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the results grid field directly; this accessor makes no further check.
        /// </summary>
        UltraGrid ResultsGridWithThreadCheck
        {
            get
            {
                return resultsGrid;
            }
        }

        /// <summary>
        /// Returns the events grid field directly, in the same way as the results grid accessor.
        /// </summary>
        UltraGrid EventsGridWithThreadCheck
        {
            get
            {
                return eventsGrid;
            }
        }
    }
}
