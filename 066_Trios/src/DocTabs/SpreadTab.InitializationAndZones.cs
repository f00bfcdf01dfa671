/*
 * Sets up the spreadsheet tab's results grid, its zone picker and its events and scalars panels,
 * and rebuilds them when the shown zone changes. Picking a zone in the combo box stores a clone of
 * the prior zone's column settings under that zone's id and writes the new id into the view
 * settings. View-setting change notifications are moved onto the UI thread, and a Zone
 * notification drives OnZoneChanged. OnZoneChanged restores or defaults the column settings,
 * rebuilds the TASpreadsheetTextData source through InitializeResultsGridData and lays out the
 * split panels again. Column-setting changes replace the grid columns and restore the saved column
 * or row selection. Grid click, drag, edit and splitter events are handled here too, and splitter
 * positions are written back to the events settings.
 */
namespace Trios.DocTabs
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using CalroVex.CommonComponents.Analysis;
    using CalroVex.CommonComponents.FormHelper.ScalarView;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Common.General;
    using CalroVex.Utils;
    using Trios.Spreadsheet;
    using Trios.Spreadsheet.Properties;
    using VariableConstants = CalroVex.CommonComponents.Variables.VariableConstants;

    /// <summary>
    /// Provides a Spreadsheet view of the file's raw data
    /// </summary>
    public partial class SpreadTab : ResultsTabBase, ISpreadsheet, ISpreadsheetStatistics,
            ISpreadsheetResultsLog, IZoneVariableList
    {
        #region Event handling

        /// <summary>
        /// Handles the Click event of the results grid. When the row selector
        /// header (top-left corner) is clicked, all data columns are selected.
        /// </summary>
        /// <param name="sender">resultsGrid, the related spreadsheet grid</param>
        /// <param name="e">empty</param>
        private void resultsGrid_Click(object sender, EventArgs e)
        {
            // Hit-tests the grid at the current mouse position, converted to grid client
            // coordinates, to find which UI element was clicked.
            Infragistics.Win.UIElement eU = this.ResultsGridWithThreadCheck.DisplayLayout.UIElement;
            Point mousePnt = this.ResultsGridWithThreadCheck.PointToClient(Control.MousePosition);
            Infragistics.Win.UIElement getEle = eU.ElementFromPoint(mousePnt);

            // if in top-left corner button, clear selection and select all
            if (getEle != null)
                getEle = getEle.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.RowSelectorHeaderUIElement));
            // GetAncestor returns null when the click was not inside the row selector header, so
            // only corner clicks reach the select-all branch; a click on no element falls through
            // the same way.
            if (getEle != null)
            {
                this.ResultsGridWithThreadCheck.Selected.Columns.Clear();
                this.ResultsGridWithThreadCheck.Selected.Rows.Clear();

                // Both branches select every band-0 column header from index 0 through
                // DataColumnMax. With rows present each header is reached through a cell of the
                // first row; otherwise it comes straight from band 0's columns. With 4 columns,
                // indices 0 to 3 are added; with none, DataColumnMax is -1 and nothing is added.
                if (this.ResultsGridWithThreadCheck.Rows.Count > 0)
                {
                    for (int iSelect = 0; iSelect <= DataColumnMax(this.ResultsGridWithThreadCheck); iSelect++)
                    {
                        this.ResultsGridWithThreadCheck.Selected.Columns.Add(this.ResultsGridWithThreadCheck.Rows[0].Cells[iSelect].Column.Header);
                    }
                }
                else
                {
                    for (int iSelect = 0; iSelect <= DataColumnMax(this.ResultsGridWithThreadCheck); iSelect++)
                    {
                        this.ResultsGridWithThreadCheck.Selected.Columns.Add(this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[iSelect].Header);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the appropriate context menu based on the selection type (e.g., column, row, cell)
        /// and assigns it the results grid.
        /// </summary>
        protected virtual void InitializeCascade()
        {
            // The order of checks is column selection, then row selection, then a cell selection
            // that also has an active cell, and otherwise the general results menu. If columns and
            // rows are both selected, the column menu wins.
            if (this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0)
            {
                this.ResultsGridWithThreadCheck.ContextMenuStrip = ContextMenus.ContextMenuStripColumn;
            }
            else
            {
                if (this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0)
                {
                    this.ResultsGridWithThreadCheck.ContextMenuStrip = ContextMenus.ContextMenuStripRow;
                }
                else
                {
                    if (this.ResultsGridWithThreadCheck.Selected.Cells.Count > 0 && this.ResultsGridWithThreadCheck.ActiveCell != null)
                    {
                        this.ResultsGridWithThreadCheck.ContextMenuStrip = ContextMenus.ContextMenuStripCell;
                    }
                    else
                    {
                        this.ResultsGridWithThreadCheck.ContextMenuStrip = ContextMenus.ContextMenuStripResults;
                    }
                }
            }

            // The events grid always gets the events menu, whatever is selected in the results
            // grid.
            this.EventsGridWithThreadCheck.ContextMenuStrip = ContextMenus.ContextMenuStripEvents;

            // The menu chosen above stays attached but is disabled when the current user lacks the
            // spreadsheet operations setting.
            bool isEnabled = MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.SpreadsheetOperationsSetting);
            this.ResultsGridWithThreadCheck.ContextMenuStrip.Enabled = isEnabled;

        }

        /// <summary>
        /// Enables interactions between spreadsheet and files in windows explorer by accepting
        /// drag-and-drop of files. 
        /// </summary>
        private void resultsGrid_DragDrop(object sender, DragEventArgs e)
        {
            // Drops are passed to the host document with this tab as the source; with no host
            // document they are ignored.
            if (this._hostDocument != null)
            {
                this._hostDocument.OnDragDrop(this, sender, e);
            }
        }

        /// <summary>
        /// Enables dragging of files to the spreadsheet. 
        /// </summary>
        private void resultsGrid_DragEnter(object sender, DragEventArgs e)
        {
            // Drag-enter is passed to the host document in the same way; without a host document
            // the drag is left unhandled here.
            if (this._hostDocument != null)
            {
                this._hostDocument.OnDragEnter(this, sender, e);
            }
        }

        /// <summary>
        /// Updates the stored splitter locations. 
        /// </summary>
        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Both distances are written inside one transaction on the events settings, so moving
            // either splitter records the current position of both. Nothing is stored until view
            // settings exist and both containers have been created.
            using (Transaction.On(this.EventsSettings))
            {
                if (this._viewSettings != null && this.splitContainer != null && this.splitContainer2 != null)
                {
                    this.EventsSettings.SplitterDistance = this.splitContainer.SplitterDistance;
                    this.EventsSettings.SplitterDistance2 = this.splitContainer2.SplitterDistance;
                }
            }

        }

        /// <summary>
        /// Updates the stored splitter locations 
        /// </summary>
        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Mirrors the first splitter's handler, so which splitter moved makes no difference to
            // what is stored.
            using (Transaction.On(this.EventsSettings))
            {
                if (this._viewSettings != null && this.splitContainer != null && this.splitContainer2 != null)
                {
                    this.EventsSettings.SplitterDistance = this.splitContainer.SplitterDistance;
                    this.EventsSettings.SplitterDistance2 = this.splitContainer2.SplitterDistance;
                }
            }
        }

        private void SpreadTab_SizeChanged(object sender, EventArgs e)
        {
            RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.No); //recalculate column width based on resizing of the document window 
        }

        /// <summary>
        /// Automatically adds a point when the last row of the spreadsheet is edited. 
        /// </summary>
        private void resultsGrid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Only an edit in the last grid row can add a point, and only while the results hold
            // fewer points than the grid has rows. With 10 points and 11 rows, leaving edit mode
            // in row index 10 adds one point; with 11 points nothing is added, so later edits
            // there do not keep growing the data.
            UltraGridCell cell = ResultsGridWithThreadCheck.ActiveCell;
            if (cell.Row.Index == this.ResultsGridWithThreadCheck.Rows.Count - 1)
            {
                if (this._resultsGridData.Results.PointCount < this.ResultsGridWithThreadCheck.Rows.Count)
                {
                    this._resultsGridData.Results.AddPoint();
                }
            }
        }

        #endregion // Event handling

        #region Methods

        /// <summary>
        /// Initializes a static set of context menus for reuse in the document.
        /// </summary>
        public static void InitializeContextMenus()
        {
        }

        /// <summary>
        /// Initializes the spreadsheet grid and sets a default style
        /// for the spreadsheet grid.
        /// </summary>
        private void InitializeResultsGrid()
        {
            // Grid rows are loaded on demand as they are needed rather than all at once.
            this.ResultsGridWithThreadCheck.DisplayLayout.LoadStyle = LoadStyle.LoadOnDemand;

            // Misc. UltraGrid Configuration
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
            // Blank padding rows follow ShowBlankRowsAndColumns, line up with the data rows and
            // have a fully opaque empty area.
            this.ResultsGridWithThreadCheck.DisplayLayout.EmptyRowSettings.ShowEmptyRows = this.ShowBlankRowsAndColumns;
            this.ResultsGridWithThreadCheck.DisplayLayout.EmptyRowSettings.Style = EmptyRowStyle.AlignWithDataRows;
            this.ResultsGridWithThreadCheck.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance.AlphaLevel = 255;

            this.ResultsGridWithThreadCheck.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.RowSelectorStyle = HeaderStyle.WindowsXPCommand;
            // Row selectors show each row's list index as its number.
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.ListIndex;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.RowAlternateAppearance.BackColor = SpreadsheetGridWrap.DefaultAlternateColor;


            Infragistics.Win.Appearance grayColors = new()
            {
                BackColor = SystemColors.ButtonFace,
                BorderColor = SystemColors.InactiveBorder
            };

            this.ResultsGridWithThreadCheck.DisplayLayout.Appearance = grayColors; // Misc.

            this.ResultsGridWithThreadCheck.DisplayLayout.BorderStyle = UIElementBorderStyle.InsetSoft;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.InsetSoft;
            this.ResultsGridWithThreadCheck.DisplayLayout.AutoFitStyle = AutoFitStyle.None;

            this.ResultsGridWithThreadCheck.DisplayLayout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.CellClickAction = CellClickAction.CellSelect;
            // A custom selection strategy is kept for the grid, and this tab is set as the
            // selection strategy filter, so grid selection passes through it.
            this._selStrat = new CustomSelStrategy(this.ResultsGridWithThreadCheck);
            this.ResultsGridWithThreadCheck.SelectionStrategyFilter = this; // Custom row selection methodology 

            // Read-only tabs accept no drops and get none of the editing setup below: no mouse
            // handlers and no add-new row.
            this.ResultsGridWithThreadCheck.AllowDrop = !this.ReadOnly;

            if (!this.ReadOnly)
            {
                this.ResultsGridWithThreadCheck.MouseDown += this.resultsGrid_MouseDown;
                this.ResultsGridWithThreadCheck.MouseDoubleClick += this.resultsGrid_MouseDoubleClick;

                this.ResultsGridWithThreadCheck.DisplayLayout.Override.AllowAddNew = AllowAddNew.Yes;
                // Just to make more like Excel Add Row visual
                this.ResultsGridWithThreadCheck.DisplayLayout.Override.TemplateAddRowAppearance.BackColor = SystemColors.Window;
            }

            this.ResultsGridWithThreadCheck.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            this.ResultsGridWithThreadCheck.DisplayLayout.CaptionVisible = DefaultableBoolean.False;//to conserve space 

            // The creation filter is set to show row images, and a separate draw filter takes part
            // in painting; both are installed after the layout is configured.
            SpreadsheetCreationFilter filter = new SpreadsheetCreationFilter(this.ResultsGridWithThreadCheck)
            {
                ShowRowImages = true
            };

            this.ResultsGridWithThreadCheck.CreationFilter = filter;

            this.ResultsGridWithThreadCheck.DrawFilter = new SpreadsheetDrawFilter();
        }

        /// <summary>
        /// When the user opens a new spreadsheet view for a file, the 
        /// grid settings (Presentation View) from the preference service will persist.
        /// </summary>
        private void CopyPresentationSettings()
        {
            // Presentation settings are copied onto the grid only when view settings exist, report
            // that they hold presentation settings and supply a grid wrapper. Otherwise the grid
            // keeps the defaults set in InitializeResultsGrid.
            if (this._viewSettings != null)
            {
                if (this._viewSettings.HasPresentationSettings)
                {
                    SpreadsheetGridWrap grid = this._viewSettings.GridSettings;
                    if (grid != null)
                    {
                        grid.CopyToGrid(this.ResultsGridWithThreadCheck, this);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes spreadsheet grid to draw from results. 
        /// </summary>
        private void InitializeResultsGridData(IResultsZone zone)
        {
            // The whole rebuild runs inside a transaction on the zone's matrix.
            using (Transaction.On(zone.Matrix))
            {
                this.ClearSelection();
                IResultsZone zoneToUse = this.GetZoneToUse(zone);

                // The previous data object is disposed before it is replaced, so only the new
                // TASpreadsheetTextData stays bound to the grid.
                this._resultsGridData?.Dispose();
                // This tab is passed twice, once as the styling modifier and once as the handler
                // of undoable property changes. Delayed updates are on for online documents and
                // start-up results, and that setting also limits InitializeZoneList to the current
                // zone.
                this._resultsGridData = new TASpreadsheetTextData(
                            this, // modifier for styling
                            this, //We handle the undoable operations (property change)
                            this.ResultsGridWithThreadCheck, this._hostDocument, this._hostDocument.IUndoHelper)
                {
                    ShowColumnCharacters = true,

                    ShowImages = true,
                    DelayedUpdateEnabled = (this._hostDocument.IsOnline || this._hostDocument.IsStartUpResults)
                };

                // Grid settings are connected to the new data object before it becomes the grid's
                // data source.
                if (this._viewSettings != null)
                {
                    this._viewSettings.GridSettings.Connect(
                        this._hostDocument.IUndoHelper,
                        this.ResultsGridWithThreadCheck,
                        this._resultsGridData, //ITEXTUAL
                        this);
                }

                // The data source is bound and the zone is selected in the combo box before the
                // zone's matrix is set as results; ForceColumnUpdate runs last, once the results
                // are in place.
                this.ResultsGridWithThreadCheck.DataSource = this._resultsGridData;
                this.SelectZoneInList(zoneToUse);

                this._resultsGridData.Results = zoneToUse.Matrix;

                this.ForceColumnUpdate();
            }
        }

        /// <summary>
        /// Gets the zone to use: the passed in zone, or the first zone of the results if none was passed. 
        /// </summary>
        private IResultsZone GetZoneToUse(IResultsZone zone)
        {
            // A null zone falls back to the first zone of the host document's results; with no
            // host document the result stays null.
            IResultsZone zoneToUse = zone;
            if (zone == null)
            {
                if (this._hostDocument != null)
                {
                    zoneToUse = this._hostDocument.Results[0];
                }
            }
            return zoneToUse;
        }

        /// <summary>
        /// Fills the zone combo box with the zones of the results.
        /// </summary>
        private void InitializeZoneList()
        {
            if (this._hostDocument != null)
            {
                // Layout is suspended while the list is cleared and refilled, and it resumes only
                // after the current zone is reselected.
                this.zoneComboBox.SuspendLayout();

                this.zoneComboBox.Items.Clear();
                using (Transaction.On(this._hostDocument.Results))
                {
                    foreach (IResultsZone zone in this._hostDocument.Results)
                    {
                        // The pattern is true when there is no grid data yet or delayed updates
                        // are off, and then every zone is listed. With delayed updates on, only
                        // the current zone is added: three zones give a one-item list.
                        if (this._resultsGridData is not { DelayedUpdateEnabled: true }
                            || zone == this.Zone)
                        {
                            this.zoneComboBox.Items.Add(zone);
                        }
                    }
                }
                // Reselects the current zone, because clearing the items dropped the selection.
                if (this.Zone != null)
                {
                    this.SelectZoneInList(this.Zone);
                }

                this.zoneComboBox.ResumeLayout();
            }
        }

        /// <summary>
        /// Selects the given zone in the zone combo box.
        /// </summary>
        private void SelectZoneInList(IResultsZone zoneToSelect)
        {
            // Setting SelectedItem to a different item raises SelectedIndexChanged, which records
            // the zone switch in the view settings.
            this.zoneComboBox.SelectedItem = zoneToSelect;
        }

        /// <summary>
        /// Assumes that any zone in the combo is always one that can be
        /// edited.
        /// </summary>
        private void zoneComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items that are not zones, and a null selection, are ignored.
            if (this.zoneComboBox.SelectedItem is IResultsZone zone)
            {
                // _priorZoneId holds the zone being left. Reselecting the same zone does nothing,
                // so its stored settings are not overwritten.
                this._priorZoneId = this._viewSettings.ZoneId;
                if (this._priorZoneId != zone.Id)
                {
                    // Any settings already stored for the prior zone are disposed before a fresh
                    // clone of the current column settings replaces them, so each zone id keeps at
                    // most one stored copy.
                    if (this._zoneViewsDictionary.TryGetValue(this._priorZoneId, out SpreadsheetDataProcedureSettings priorSettings))
                    {
                        priorSettings.Dispose();
                    }
                    this._zoneViewsDictionary[this._priorZoneId] = this._viewSettings.ColumnSettings.Clone();
                    // When the settings report this as a Zone change, OnViewSettingsChanged passes
                    // it to OnZoneChanged, which rebuilds the grid for the new id.
                    this._viewSettings.ZoneId = zone.Id;
                }
            }
        }

        /// <summary>
        /// Updates the combo box list of zones
        /// </summary>
        private void zoneComboBox_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt each time it drops down, so zones added since it was last opened
            // appear.
            this.InitializeZoneList();
        }

        /// <summary>
        /// Used to change the zones between replicates and between viscotimesweep and amplsweeps.
        /// This method also updates the viewsettings columnsettings
        /// by retrieving the columnsettings saved in the dictionary
        /// for that particular zone.
        /// </summary>
        private void OnZoneChanged()
        {
            // While firstActive is set only the title is updated and the grid is not rebuilt; the
            // columns are still resized at the end.
            if (this.firstActive)
            {
                this.SetTitle();
            }
            else
            {
                if (this.ResultsGridWithThreadCheck != null)
                {
                    // The zone is looked up from the id stored in the view settings, not from the
                    // combo box, so settings changes made elsewhere are followed as well.
                    IResultsZone zone = this._hostDocument.Results.GetZone(this._viewSettings.ZoneId);

                    if (zone != null)
                    {
                        // Holds the key of the zone's transaction manager for the whole rebuild,
                        // so code that locks the same key cannot run in between.
                        lock (zone.Matrix.TransactionManager.Key)
                        {
                            if (this._resultsGridData != null)
                            {
                                // The content-changed handler is detached from the old zone before
                                // the data object is replaced and attached to the new zone
                                // afterwards, so it follows the shown zone and is not added twice.
                                this._resultsGridData.Results.Zone.Events.OnChanged -= this.ResultsZone_ContentChanged;

                                // Column settings saved when this zone was last left are restored
                                // as a clone, which leaves the stored copy untouched for later
                                // switches. A zone not seen before gets defaults from
                                // CreateDefaultDataProcedureSettings.
                                if (this._zoneViewsDictionary.ContainsKey(zone.Id))
                                {
                                    this._viewSettings.ColumnSettings = this._zoneViewsDictionary[zone.Id].Clone();
                                }
                                else
                                {
                                    this._viewSettings.ColumnSettings = CreateDefaultDataProcedureSettings(zone);
                                }
                            }

                            this.InitializeResultsGridData(zone);
                            this.ClearSelection();

                            // After the rebuild the first cell is selected when the grid has rows
                            // and cells. The after-select handler is then called directly so that
                            // selection-dependent state updates as it would after a user click.
                            if (this.ResultsGridWithThreadCheck.Rows.Count > 0 && this.ResultsGridWithThreadCheck.Rows[0].Cells.Count > 0)
                            {
                                this.ResultsGridWithThreadCheck.Selected.Cells.Add(this.ResultsGridWithThreadCheck.Rows[0].Cells[0]);
                            }

                            this.Title = zone.Name;
                            this.resultsGrid_AfterSelectChange(this, new AfterSelectChangeEventArgs(typeof(UltraGridCell)));
                            this.OnAvailableObjectsChanged(EventArgs.Empty, this.ResultsGridWithThreadCheck);
                            this.InitializeEvents(zone);
                            if (this._resultsGridData != null)
                            {
                                this._resultsGridData.Results.Zone.Events.OnChanged += this.ResultsZone_ContentChanged;
                            }

                            // Records whether the zone's matrix carries the analyzed file path
                            // variable.
                            this._resultsHasAnalyzedFilePaths = zone.Matrix.ContainsVariable(VariableConstants.AnalyzedFilePath);

                        }
                    }
                    else
                    {
                        // When the stored zone id matches no zone, the grid is emptied, the grid
                        // settings are disconnected, the zone id is reset to Guid.Empty and the
                        // combo box selection is cleared.
                        this.ClearAllData();
                        this.ClearSelection();

                        if (this._viewSettings != null)
                        {
                            this._viewSettings.GridSettings.Disconnect();
                            this._viewSettings.ZoneId = Guid.Empty;
                        }

                        this.zoneComboBox.SelectedItem = null;
                    }
                }
            }
            this.ResizeColumns();
        }

        /// <summary>
        /// When the view settings change, the changes are handled on the UI thread.
        /// </summary>
        private void viewSettings_Changed(object sender, MultipleEventArgs e)
        {
            // Changes are dropped while _ignoreSettingsChanged is set. Off the UI thread the
            // handling is queued on UIOperationQueue; on the UI thread it runs at once.
            if (!this._ignoreSettingsChanged)
            {
                if (this.InvokeRequired)
                    UIOperationQueue.Enqueue(delegate { this.OnViewSettingsChanged(e); });
                else
                    this.OnViewSettingsChanged(e);
            }
        }

        private void OnViewSettingsChanged(MultipleEventArgs e)
        {
            // One notification can carry several changes. Each one is checked, and only changes
            // for this tab's own SpreadsheetViewSettings instance are handled.
            for (int i = 0; i < e.Count; i++)
            {
                if (e[i] is AppViewSettingsEventArgs eventArgs)
                {
                    if (eventArgs.ViewSettings is SpreadsheetViewSettings settings && settings == this._viewSettings)
                    {
                        switch (eventArgs.Part)
                        {
                            // Column changes are applied only when the grid currently shows the
                            // zone that the settings point at, so a change made while the settings
                            // name another zone does not replace the current grid's columns.
                            case AppViewSettingsPart.DataProcedure:
                                if (this._resultsGridData != null && this._resultsGridData.Results != null
                                    && this._resultsGridData.Results.Zone != null
                                    && this._resultsGridData.Results.Zone.Id == this._viewSettings.ZoneId)
                                {
                                    this.OnDataProcedureSettingsChanged();
                                }
                                break;
                            // Events changes lay out the panels again for the zone the grid
                            // currently shows.
                            case AppViewSettingsPart.Events:
                                if (this._resultsGridData != null && this._resultsGridData.Results != null && this._resultsGridData.Results.Zone != null)
                                {
                                    this.InitializeEvents(this._resultsGridData.Results.Zone);
                                }
                                break;
                            case AppViewSettingsPart.Zone:
                                this.OnZoneChanged();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        private void OnDataProcedureSettingsChanged()
        {
            if (this._resultsGridData != null)
            {
                // Columns are replaced only when the data procedure settings are spreadsheet
                // settings; the selection is cleared either way.
                SpreadsheetDataProcedureSettings settings = this.ViewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings;
                if (settings != null)
                {
                    this._resultsGridData.ReplaceColumns(settings.ColumnSettings);
                }

                this.ClearSelection();

                if (settings != null)
                {
                    //select columns
                    var iSelectCols = settings.SelectedColumns;
                    // Saved column indices at or beyond the band's column count are skipped. With
                    // 5 columns and saved indices 1 and 7, only column 1 is selected.
                    foreach (int iSelectCol in iSelectCols)
                    {
                        if (iSelectCol < this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns.Count)
                        {
                            this.ResultsGridWithThreadCheck.Selected.Columns.Add(this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[iSelectCol].Header);
                        }
                    }
                    // Saved rows are restored only when no column indices were saved, so a column
                    // selection takes precedence. Row indices past the row count are skipped in
                    // the same way.
                    if (iSelectCols.Count == 0)
                    {
                        //select rows
                        var iSelectRows = settings.SelectedRows;
                        foreach (int iSelectRow in iSelectRows)
                        {
                            if (iSelectRow < this.ResultsGridWithThreadCheck.DisplayLayout.Rows.Count)
                            {
                                this.ResultsGridWithThreadCheck.Selected.Rows.Add(this.ResultsGridWithThreadCheck.DisplayLayout.Rows[iSelectRow]);
                            }
                        }
                    }

                    // The property grid is opened only when the settings ask for it.
                    if (settings.ShowPropertyGrid)
                    {
                        EuphylliaAppWrap.Instance.ShowProperties();
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the events grid. 
        /// </summary>
        private void InitializeEvents(IResultsZone zone)
        {
            if (zone != null)
            {
                // There are three layouts. With events and either points or delayed updates, the
                // first panel shows and the second shows only when events or scalars are enabled.
                // With events but no points and no delayed updates, only the second panel shows,
                // with the events panel forced on. Without events, the second panel shows only for
                // scalars and the events panel stays hidden.
                if (zone.InstrumentEventsPresent)
                {
                    if (this._resultsGridData.Results.PointCount > 0 || this._resultsGridData.DelayedUpdateEnabled)
                    {
                        this.splitContainer.Panel1Collapsed = false;
                        this.splitContainer.Panel2Collapsed = !this.DoShowEvents && !this.DoShowScalars;
                        this.SetSplitterDistance();
                        this.InitializeEventsAndScalars(zone, this.DoShowEvents);

                    }
                    else
                    {
                        this.splitContainer.Panel2Collapsed = false;
                        this.splitContainer.Panel1Collapsed = true;
                        this.InitializeEventsAndScalars(zone, true);
                    }

                    // The events grid data is filled only when the zone has instrument events.
                    this.InitializeEventsGridData(zone);
                }
                else
                {
                    //There is a zone, but no instrument events.
                    //    Event panel should never show
                    this.splitContainer.Panel1Collapsed = false;
                    this.splitContainer.Panel2Collapsed = !this.DoShowScalars;
                    this.SetSplitterDistance();
                    this.InitializeEventsAndScalars(zone, false);

                }
            }
            else
            {
                // With no zone, both panels are collapsed.
                this.splitContainer.Panel1Collapsed = true;
                this.splitContainer.Panel2Collapsed = true;
                this.SetSplitterDistance();
            }
        }

        private void InitializeEventsAndScalars(IResultsZone zone, bool showEventsPanel)
        {

            // In the second split container the first panel follows showEventsPanel and the second
            // follows the scalars setting.
            this.splitContainer2.Panel1Collapsed = !showEventsPanel;
            this.splitContainer2.Panel2Collapsed = !this.DoShowScalars;
            this.SetSplitterDistance2();

            // Limits and preferences are set only once, while Limits is still null. The list holds
            // the instrument's limits pool when the instrument implements IInstrumentDataSupport
            // and is empty otherwise.
            if (this.scalarList.Limits == null)
            {
                List<ILimitsPool> limits = [];
                if (this._hostDocument.Instrument is IInstrumentDataSupport)
                {
                    limits.Add((this._hostDocument.Instrument as IInstrumentDataSupport).Limits);
                }

                this.scalarList.Limits = limits;
                this.scalarList.Preferences = this._hostDocument.VariablePreferences;
            }

            // Scalars are refreshed from the zone on every call, and scalar commands are enabled
            // only when scalars are to be shown.
            this.scalarList.Scalars = zone.ScalarPool;
            this.scalarList.SupportUndoAndLog = true;
            this.scalarList.Visible = true;
            this.scalarList.CommandsEnabled = this.DoShowScalars;
        }

        private void SetSplitterDistance()
        {
            // A negative stored distance means no distance has been saved yet; for example, a
            // 500-pixel-high container then gets its splitter at 400.
            int distance = this.EventsSettings.SplitterDistance;
            if (distance < 0)
            {
                //use 80% of the vertical space for the first panel
                this.splitContainer.SplitterDistance = 4 * splitContainer.Height / 5;
            }
            else
            {
                this.splitContainer.SplitterDistance = distance;
            }
        }

        private void SetSplitterDistance2()
        {
            // A negative stored distance falls back to half the height: a 300-pixel-high container
            // gets its splitter at 150.
            int distance2 = this.EventsSettings.SplitterDistance2;
            if (distance2 < 0)
            {
                //split the space evenly between both panels
                this.splitContainer2.SplitterDistance = this.splitContainer2.Height / 2;
            }
            else
            {
                this.splitContainer2.SplitterDistance = distance2;
            }

        }

        /// <summary>
        /// Index of the last column of the first band, or -1 if there are no columns.
        /// </summary>
        private static int DataColumnMax(UltraGrid grid)
        {
            // With 4 columns this returns 3. With no columns it returns -1, so loops running from
            // 0 through this value do nothing.
            int dataColumnMax = -1;

            if (grid.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                dataColumnMax = grid.DisplayLayout.Bands[0].Columns.Count - 1;
            }

            return dataColumnMax;
        }

        /// <summary>
        /// Sets the hidden state of the cells' columns of the first row
        /// that lie beyond the last data column.
        /// </summary>
        /// <param name="show"></param>
        public void BlankColumns(bool show)
        {
            if (this.ResultsGridWithThreadCheck.Rows.Count > 0)
            {
                // Starts one past the last band-0 column, so it only touches first-row cells whose
                // index exceeds that column. Each such column's Hidden flag is set to the show
                // argument.
                for (int iCell = DataColumnMax(this.ResultsGridWithThreadCheck) + 1; iCell < this.ResultsGridWithThreadCheck.Rows[0].Cells.Count; iCell++)
                {
                    this.ResultsGridWithThreadCheck.Rows[0].Cells[iCell].Column.Hidden = show;
                }
            }
        }

        /// <summary>
        /// Gets the scalar list view of this spreadsheet. 
        /// </summary>
        public ResultsScalarListView ScalarList
        {
            get { return this.scalarList; }
        }
        #endregion // Methods

        #region Properties

        /// <summary>
        /// Gets and sets the current zone data source for this spreadsheet.
        /// </summary>
        public IResultsZone Zone
        {
            // Null when no grid data exists yet; otherwise the zone of the bound results.
            get { return this._resultsGridData?.Results.Zone; }
            set
            {
                // With no grid data only the combo box selection changes. A null value clears the
                // results matrix.
                if (this._resultsGridData != null)
                {
                    this._resultsGridData.Results = value == null
                                ? null : value.Matrix;

                }

                this.SelectZoneInList(value);
            }
        }

        /// <summary>
        /// Indicates whether the events panel is to be shown.
        /// </summary>
        internal bool DoShowEvents
        {
            get
            {
                // False when there are no events settings.
                var settings = this.EventsSettings;
                return settings != null && settings.ShowEvents;
            }
        }

        /// <summary>
        /// Indicates whether the scalars panel is to be shown.
        /// </summary>
        internal bool DoShowScalars
        {
            get
            {
                // Follows the same rule as DoShowEvents, using the scalars flag.
                var settings = this.EventsSettings;
                return settings != null && settings.ShowScalars;
            }
        }

        private int ActiveModalFormCount { get; set; }
        #endregion //Properties
    }
}
