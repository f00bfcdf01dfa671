/*
 * Shows experiment history records in an embedded grid and lets the user search, filter, browse by
 * category and act on the selected records. Each load runs a SQL string from
 * ProcedureHistoryAccessor, binds the DataTable to ultraGrid1, then runs CorrectColumnNames,
 * ShowUnarchivedRowsInBold and UpdateSearchCounter on the result. The static SelectedInstSerialNo
 * picks the source: "local" means files indexed on this machine, with a timer filling in
 * instrument types from file metadata; any other value means an instrument's history. Context-menu
 * actions turn the selection into file paths with GetSelectedDataFilePath and pass them to the
 * results pane, the running queue, design view, favorites, a folder copy or calibration. Most
 * actions that read paths then clear ProcedureHistoryAccessor.locationTableUpdated and refresh.
 */
#region Using Directives

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.QuadaRio;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalResources.Properties;
using CalroVex.UIComponents;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using Variables = CalroVex.Common.Variables;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

#endregion

namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    public partial class TAHistoryView : Form, ITATableView
    {
        #region Constructor

        /// <summary>
        /// The run-started and run-completed events are hooked before any control exists.
        /// InitializeComponent must run before InitialFormStyle, because InitialFormStyle copies
        /// the designer's grid appearances into defaultAppearences, and those copies are what
        /// ResetToDefaultProperties later restores.
        /// </summary>
        public TAHistoryView(Control parent, iiAccessor accessor)
        {
            // Starting and finishing a run share one handler, and that handler only re-runs
            // OnClickRefresh, so both events lead to the same history synchronization.
            accessor.RunCompleted += AccessorRunDataStartOrCompleted;
            accessor.RunDataStarted += AccessorRunDataStartOrCompleted;
            tableType = SyteRobleDoc.TableViewType.History;
            this.accessor = accessor;
            InitializeComponent();
            InitialFormStyle(parent);
            // The root location gets its display text and logical text, is selected, and is given
            // a Key equal to the root text, so the root's path is the plain root text.
            ultraNavigationBar1.RootLocation.DisplayText = Resources.RootDisplayText;
            ultraNavigationBar1.RootLocation.Text = Resources.RootText;
            ultraNavigationBar1.SelectedLocation = ultraNavigationBar1.RootLocation;
            ultraNavigationBar1.SelectedLocation.Key = Resources.RootText;
            toolStripHistorySources.ToolTipText = Resources.SelectHistoryData;
            toolStripThisHistorySource.ToolTipText = Resources.ShowThisHistoryData;
            return;
        }
        /// <summary>
        /// Read-only access to the designer grid. The field itself stays private, so the grid
        /// cannot be swapped from outside.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid UltraGrid1 { get { return ultraGrid1; } }

        #endregion Constructor

        /// <summary>
        /// Set to History in the constructor and backed by a readonly field, so it cannot change
        /// for the life of the view.
        /// </summary>
        public SyteRobleDoc.TableViewType TableType
        {
            get { return tableType; }
        }

        /// <summary>
        /// Reset the table veiw to have its default style
        /// </summary>
        public void ResetToDefaultProperties()
        {
            // Override.Reset wipes every override, including the designer's header, row-selector
            // and selected-row looks. The eight saved snapshots are then reapplied in the same
            // slot order InitialFormStyle stored them: 0 row alternate, 1 empty area, 2 layout, 3
            // card area, 4 header, 5 row, 6 row selector, 7 selected row. Each snapshot is cloned
            // again, so a later edit to the grid's appearance does not change the stored default.
            ultraGrid1.DisplayLayout.Override.Reset();
            int index = 0;
            ultraGrid1.DisplayLayout.Override.RowAlternateAppearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.Appearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.Override.CardAreaAppearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.Override.HeaderAppearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.Override.RowAppearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.Override.RowSelectorAppearance = defaultAppearences[index++].Clone() as Infragistics.Win.Appearance;
            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = defaultAppearences[index].Clone() as Infragistics.Win.Appearance;
            // Filtering goes back to the grid default rather than to the menu state, and the
            // default row height becomes 22 pixels.
            ultraGrid1.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.Default;
            ultraGrid1.DisplayLayout.Override.DefaultRowHeight = 22;

            // Only the first row's height is set. The count check keeps the indexer from failing
            // on an empty grid.
            if (ultraGrid1.DisplayLayout.Rows.Count != 0)
                ultraGrid1.DisplayLayout.Rows[0].Height = 22;

            return;
        }

        #region Contextual Menu

        /// <summary>
        /// With no Guardian present the calibration submenu stays visible. With a Guardian it is
        /// hidden unless the current user has the calibrate-instrument setting.
        /// </summary>
        private void OnContextMenuOpening(object sender, CancelEventArgs e)
        {
            // hide the calibration menu if this is not a users in calibration config group
            if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSettingGuid)) calibrationToolStripMenuItem1.Visible = false;
            else calibrationToolStripMenuItem1.Visible = true;

            // selected procedure GUID's
            Point pt = Cursor.Position;
            // ElementFromPoint works in grid client coordinates, so the screen position of the
            // cursor is converted first.
            pt = ultraGrid1.PointToClient(pt);
            UIElement uiOver = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(pt);
            // A right-click on the filter row, a filter cell, a header, a special box or a
            // group-by row cancels the whole menu, so it opens only over data rows or empty grid
            // area.
            if (uiOver != null && (uiOver.GetContext(typeof(UltraGridFilterRow)) is UltraGridFilterRow ||
                                    uiOver.GetContext(typeof(UltraGridFilterCell)) is UltraGridFilterCell ||
                                    uiOver.GetContext(typeof(HeaderBase)) is HeaderBase ||
                                    uiOver.GetContext(typeof(SpecialBoxBase)) is SpecialBoxBase ||
                                    uiOver.GetContext(typeof(UltraGridGroupByRow)) is UltraGridGroupByRow)
                  )
            {
                e.Cancel = true;
            }
            else
            {
                // there must be at least one row selected in order to get the context menu
                SelectAtleastOneRow();
                // In local mode every selected row is checked against the DataTable through its
                // ListIndex. A row whose index is outside the table, or whose "Instrument Type"
                // differs case-insensitively from the current instrument's type name, clears the
                // flag. For example, with the current instrument "Discovery DSC" and rows typed
                // "discovery dsc" and "Discovery TGA", the flag becomes false and every action
                // item below is disabled. Outside local mode the flag stays true.
                bool allSelectedRowsAreOfSameInstrumentType = true;
                if (IsLocal)
                {
                    var history = ultraGrid1.DataSource as System.Data.DataTable;
                    if (history != null)
                    {
                        var incompatibleInstrumentFile =
                            ultraGrid1.Selected.Rows.Cast<UltraGridRow>()
                                .Any(
                                    selectedRow =>
                                        !(selectedRow.ListIndex >= 0 && selectedRow.ListIndex < history.Rows.Count) ||
                                        history.Rows[selectedRow.ListIndex]["Instrument Type"].ToString().ToLower() != accessor.Startup.InstTypeName.ToLower());

                        if (incompatibleInstrumentFile)
                        {
                            allSelectedRowsAreOfSameInstrumentType = false;
                        }
                    }
                }

                // context menu action items
                openInResultsPane.Enabled = ultraGrid1.Selected.Rows.Count > 0 & allSelectedRowsAreOfSameInstrumentType;
                // Design view needs a selection and either no Guardian or the copy-procedure
                // permission. The running queue has the same needs and also requires the
                // instrument to be online. The non-short-circuit & combines each result with the
                // instrument-type flag.
                sendToDesignViewToolStripMenuItem.Enabled = (ultraGrid1.Selected.Rows.Count > 0 && (MainApp.App.Guardian == null || (MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CopyProcedureFromDataFileSettingGuid)))) & allSelectedRowsAreOfSameInstrumentType;
                sendToRunningQueueToolStripMenuItem.Enabled = (ultraGrid1.Selected.Rows.Count > 0 && !accessor.Startup.InstOffline && (MainApp.App.Guardian == null || (MainApp.App.Guardian != null && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CopyProcedureFromDataFileSettingGuid)))) & allSelectedRowsAreOfSameInstrumentType;
                // Favorites needs exactly one row, because SaveToMyFavoritesToolStripMenuItemClick
                // writes only the first procedure it builds.
                saveToMyFavoritesToolStripMenuItem.Enabled = ultraGrid1.Selected.Rows.Count == 1 & allSelectedRowsAreOfSameInstrumentType;
                copyFile.Enabled = ultraGrid1.Selected.Rows.Count > 0 & allSelectedRowsAreOfSameInstrumentType;
                toolStripMenuItemShowProcedureToolWindow.Enabled = ultraGrid1.Selected.Rows.Count > 0 & allSelectedRowsAreOfSameInstrumentType;

                // check linked file
                if (accessor.Startup.InstrumentState != ProcedureState.Stopped && iiAccessor.LiveData != null)
                {
                    // While the instrument is not Stopped and live data exists, calibration starts
                    // enabled and is disabled as soon as one selected row's ProcedureGUID equals
                    // the live run's ProcGuid. When the instrument is stopped or there is no live
                    // data, calibration is enabled whenever any row is selected.
                    calibrationToolStripMenuItem1.Enabled = true;
                    foreach (UltraGridRow sr in ultraGrid1.Selected.Rows)
                    {
                        var selectedFilePid = sr.Cells["ProcedureGUID"].Text;
                        if (selectedFilePid == iiAccessor.LiveData.ProcGuid)
                        {
                            calibrationToolStripMenuItem1.Enabled = false;
                            break;
                        }
                    }
                }
                else
                    calibrationToolStripMenuItem1.Enabled = ultraGrid1.Selected.Rows.Count != 0;
            }
        }

        #endregion Contextual Menu

        #region Events
        //////////////////////////////////////////////////////////////////////////
        // Button events
        //////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Select a history source.
        /// It calls the file dialog box. Once the database file is selected, it updates the history panel.
        /// </summary>
        /// <param name="sender">event sourcce</param>
        /// <param name="e">event arguments</param>
        private void ToolStripHistorySourceClick(object sender, EventArgs e)
        {
            // When the OLE DB driver is flagged bad, no history source can be read, so the click
            // does nothing.
            if (ProcedureHistoryAccessor.BadOleDBDriver)
                return;

            var oldSerialNumber = selectedInstSerialNo;
            // The instrument info cache folder is passed to the source picker. The picker also
            // writes the static ProcedureHistoryAccessor.onSameInstrument through its out
            // parameter.
            var tempPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\InstrumentInfoCache\";
            SelectedInstSerialNo = ProcedureHistoryAccessor.SelectedLocalStorageForOfflineConnection(tempPath, out ProcedureHistoryAccessor.onSameInstrument);
            // Nothing reloads if the same serial number is picked again. On a change, the layout
            // is saved first while LayoutFilePath still names the old source's file. The grid is
            // then unbound, the new source is loaded and refreshed, and InitialUltraGrid works out
            // the new source's layout path and loads it.
            if (oldSerialNumber != SelectedInstSerialNo)
            {
                SaveLayout();

                ultraGrid1.DataSource = null;
                UpdateDataByDifferentHistorySource();
                RefreshGrid();
                InitialUltraGrid();
            }
        }

        /// <summary>
        /// Switches back to the connected instrument every time, with no changed-source check.
        /// Assigning SelectedInstSerialNo also retitles the History navigation context through its
        /// setter, and clearing HistoryParamList drops any filters kept for the offline source.
        /// </summary>
        private void ToolStripThisHistorySourceClick(object sender, EventArgs e)
        {
            SelectedInstSerialNo = accessor.Startup.InstSerial;
            SelectedInstType = accessor.Startup.InstType;
            ProcedureHistoryAccessor.HistoryParamList = null;
            UpdateDataByDifferentHistorySource();
            RefreshGrid();
            InitialUltraGrid();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // This subscription to a static event is removed in Dispose.
            ProcedureHistoryAccessor.HistorySynchronized += ProcedureHistoryAccessor_HistorySynchronized;

            // Remote history shows the refined-search navigation toolbar. Local history selects
            // the second child of the current location, whose children come from
            // UltraNavigationBar1InitializeLocations, and keeps the toolbar hidden.
            if (!IsLocal)
            {
                ultraToolbarsManager1.Visible = true;
            }
            else
            {
                ultraNavigationBar1.SelectedLocation = ultraNavigationBar1.SelectedLocation.Locations[1];
                ultraToolbarsManager1.Visible = false;
            }

            // Setting Checked from code does not raise Click, so OnClickRefinedSearch does not run
            // here and the toolbar visibility chosen above is kept.
            refinedSearchToolStripMenuItem.Checked = true;       
        }

        private void ProcedureHistoryAccessor_HistorySynchronized(object sender, EventArgs e)
        {
        }

        private void OnClickFilterReset(object sender, EventArgs e)
        {
            if (ProcedureHistoryAccessor.BadOleDBDriver)
                return;

            // Column filters are cleared only while filtering is enabled. Child row collections
            // are also cleared recursively, but only when band 0 has sorted columns.
            if (ultraGrid1.DisplayLayout.Override.AllowRowFiltering == DefaultableBoolean.True)
            {
                ultraGrid1.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                if (ultraGrid1.DisplayLayout.Bands[0].SortedColumns.Count > 0)
                    ClearChildrenFilters(ultraGrid1.Rows);
            }

            // Clearing the box raises TextChanged. Because noSearchUpdate is not set here, that
            // arms the search timer, and a DoSearch with empty text follows on a later tick in
            // addition to the full reload done here.
            if (!string.IsNullOrEmpty(toolStripTextBoxSearch.Text))
            {
                toolStripTextBoxSearch.Text = "";

                string selectStatement = ProcedureHistoryAccessor.GetLocalSelectAllString(SelectedInstSerialNo);
                dataTable = ProcedureHistoryAccessor.GetStoDataTable(selectStatement);
                ultraGrid1.DataSource = dataTable;

                // The date column is formatted with the current culture's short date followed by
                // its long time pattern; under en-US that is "M/d/yyyy h:mm:ss tt".
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Date_Time_) >= 0)
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;

                    ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].Format = ci.DateTimeFormat.ShortDatePattern + " " + ci.DateTimeFormat.LongTimePattern;
                }

                if (dataTable != null)
                {
                    CorrectColumnNames(ref dataTable);
                    ShowUnarchivedRowsInBold();
                }
            }
            // Returning the navigation bar to its root undoes any category narrowing along with
            // the filters.
            ultraNavigationBar1.SelectedLocation = ultraNavigationBar1.RootLocation;

            UpdateSearchCounter();
            // ScrollToLastItem limits scrolling so that the last row stops at the bottom of the
            // grid instead of scrolling out of view.
            ultraGrid1.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToLastItem;
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked before Click fires, so this handler reads the
        /// new state. Filtering stays allowed while either mode is checked. When both are off, the
        /// grid's filters are reset. Checking row mode unchecks header mode, so the two stay
        /// exclusive. For example, if header mode is on and the user checks row mode, the result is
        /// FilterRow, filtering allowed, and header unchecked.
        /// </summary>
        private void OnClickFilterInRowButton(object sender, EventArgs e)
        {
            ultraGrid1.DisplayLayout.Override.FilterUIType = toolStripMenuItemFilterInRow.Checked ? FilterUIType.FilterRow : FilterUIType.Default;
            ultraGrid1.DisplayLayout.Override.AllowRowFiltering = (ToolStripMenuItemfilterInHeader.Checked || toolStripMenuItemFilterInRow.Checked) ? DefaultableBoolean.True : DefaultableBoolean.False;
            if (ultraGrid1.DisplayLayout.Override.AllowRowFiltering == DefaultableBoolean.False)
                OnClickFilterReset(sender, e);
            if (toolStripMenuItemFilterInRow.Checked)
                ToolStripMenuItemfilterInHeader.Checked = false;
        }

        /// <summary>
        /// Mirrors the row-mode handler for header icons. The designer also wires the form's own
        /// Click to this handler, which reapplies the current header state.
        /// </summary>
        private void OnClickFilterInHeaderButton(object sender, EventArgs e)
        {
            ultraGrid1.DisplayLayout.Override.FilterUIType = ToolStripMenuItemfilterInHeader.Checked ? FilterUIType.HeaderIcons : FilterUIType.Default;
            ultraGrid1.DisplayLayout.Override.AllowRowFiltering = (ToolStripMenuItemfilterInHeader.Checked || toolStripMenuItemFilterInRow.Checked) ? DefaultableBoolean.True : DefaultableBoolean.False;
            if (ultraGrid1.DisplayLayout.Override.AllowRowFiltering == DefaultableBoolean.False)
                OnClickFilterReset(sender, e);
            if (ToolStripMenuItemfilterInHeader.Checked)
                toolStripMenuItemFilterInRow.Checked = false;
        }

        private void OnClickRefinedSearch(object sender, EventArgs e)
        {
            // The reset runs before the toolbar is shown or hidden, so no filter stays active
            // while its UI goes away.
            OnClickFilterReset(sender, e);

            ultraToolbarsManager1.Visible = refinedSearchToolStripMenuItem.Checked;
        }

        /// <summary>
        /// The navigation form is found by name among open forms and may not exist.
        /// </summary>
        private void OnClickRefresh(object sender, EventArgs e)
        {
            HistoryNaviForm rfNaviForm = Application.OpenForms["HistoryNaviForm"] as HistoryNaviForm;
            // When the instrument is offline or the history is local, no synchronization is
            // possible, so only the prompt and progress bar are hidden and nothing is reloaded.
            if (accessor.Startup.InstOffline || IsLocal)
            {
                if (rfNaviForm != null)
                {
                    rfNaviForm.lblPrompt.Visible = false;
                    rfNaviForm.pgbSync.Visible = false;
                }
            }
            else
            {
                // Online, the main form shows a wait cursor, the sync prompt and progress bar are
                // shown, and synchronization of this view's history starts through iiAccessor.
                MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                if (rfNaviForm != null)
                {
                    rfNaviForm.lblPrompt.Visible = true;
                    rfNaviForm.pgbSync.Visible = true;
                }
                iiAccessor.SynchronizeHistoryData(accessor, this);
            }
        }

        private void OnToggleView(object sender, EventArgs e)
        {
            // Flips band 0 between card view and normal rows.
            ultraGrid1.DisplayLayout.Bands[0].CardView = !ultraGrid1.DisplayLayout.Bands[0].CardView;
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////
        // Regular Query
        //////////////////////////////////////////////////////////////////////////
        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            // clearSearchTextEntry sets noSearchUpdate so that clearing the box from code does not
            // start a search.
            if (noSearchUpdate)
                return;

            // Each keystroke resets the tick count, so the search waits for a pause in typing
            // instead of running per character.
            tickCount = 0;
            timer1.Enabled = true;
        }

        private void OnTimer(object sender, EventArgs e)
        {
            // With text present the search runs once tickCount, read before it is incremented,
            // exceeds 2. That happens on the fourth tick after the last keystroke; at the Timer's
            // default 100 ms interval that is about 400 ms. When the box has been emptied, the
            // search runs on the first tick so the full list comes back at once.
            if ((IsSearching() && (tickCount++) > 2) ||
                (IsSearching() == false && timer1.Enabled == true))   // if the user deleted their search string at the last tick
            {
                timer1.Enabled = false;
                DoSearch();
            }
        }

        // Event handler for procedure completed
        private void AccessorRunDataStartOrCompleted(object sender, EventArgs e)
        {
            // OnClickRefresh ignores its sender, so null is passed.
            OnClickRefresh(null, EventArgs.Empty);
        }

        internal void UltraNavigationBar1InitializeLocations(object sender, Infragistics.Win.Misc.UltraWinNavigationBar.InitializeLocationsEventArgs e)
        {
            // The parent's logical path and text are passed to ProcedureHistoryAccessor to get the
            // child categories as a two-column array, with the key in column 0 and the display
            // name in column 1.
            var currentPath = e.ParentLocation.GetFullPath(FullPathFormat.Logical);
            string text = e.ParentLocation.Text;
            string[,] items = ProcedureHistoryAccessor.GetHistorySearchCategory(currentPath, text, accessor);
            int itemCount = items.GetLength(0);
            for (int i = 0; i < itemCount; i++)
            {
                // A blank category value is shown under the Blanks resource text instead of as an
                // empty node.
                if (string.IsNullOrEmpty(items[i, 1]))
                    items[i, 1] = Resources.Blanks;

                string key = items[i, 0];
                string name = items[i, 1];
                int index;
                index = name.LastIndexOf('>');
                if (index > 0)
                {
                    name = name.Replace("\\", "/");
                }

                // Backslashes are turned into forward slashes because the navigation bar uses a
                // backslash as its path separator, and a backslash left in a name would split it
                // into extra levels.
                name = name.Replace(@"\", "/");
                // The English full path is swapped for its localized form, while the raw key from
                // column 0 stays as the location key.
                name = ProcedureHistoryAccessor.EnglishFullPathToLocalizedFullPath(name);

                var location = e.ParentLocation.Locations.Add(key, name);
                // Locations whose text matches an image key ("Date Time", "Project", "File Path"
                // and the like in imageList1) get that icon.
                SetLocationImage(location);
            }
        }

        private void UltraNavigationBar1SelectedLocationChanged(object sender, Infragistics.Win.Misc.UltraWinNavigationBar.SelectedLocationChangedEventArgs e)
        {
            // With a bad OLE DB driver no query can run, so the selection change is ignored.
            if (ProcedureHistoryAccessor.BadOleDBDriver)
                return;

            // The logical path of the new location becomes the filter for the grid query.
            SetQueryResults(e.SelectedLocation.GetFullPath(FullPathFormat.Logical));

            // Update the toolbar to reflect the new navigation position (if necessary).  Note that the ultraToobarManager will
            // also change the user's current navigation position, but we don't care about that.
            ultraToolbarsManager1.EventManager.SetEnabled(Infragistics.Win.UltraWinToolbars.ToolbarEventIds.AfterNavigation, false);
            ultraToolbarsManager1.NavigationToolbar.NavigateTo(e.SelectedLocation.GetFullPath(FullPathFormat.Logical), null);
            ultraToolbarsManager1.EventManager.SetEnabled(Infragistics.Win.UltraWinToolbars.ToolbarEventIds.AfterNavigation, true);
        }

        private void UltraToolbarsManager1AfterNavigation(object sender, Infragistics.Win.UltraWinToolbars.AfterNavigationEventArgs e)
        {
            // Update the navigation bar to reflect the new step chosen by the user.  Because we're changing its value
            // programatically, the navigation will also trigger this event handler, which will in turn change it again -
            // which is why we have to disable this event.
            ultraNavigationBar1.EventManager.Disable(Infragistics.Win.Misc.UltraWinNavigationBar.UltraNavigationBarEventIds.SelectedLocationChanged);
            // Navigation goes by the text of the toolbar's current item, with
            // SelectedLocationChanged disabled until it returns.
            ultraNavigationBar1.NavigateTo(e.CurrentItem.Text, true);
            ultraNavigationBar1.EventManager.Enable(Infragistics.Win.Misc.UltraWinNavigationBar.UltraNavigationBarEventIds.SelectedLocationChanged);
        }

        /// <summary>
        /// Event handler for after ultragrid refilter
        /// </summary>
        /// <param name="sender">object source</param>
        /// <param name="e">event args</param>
        private void UltraGrid1AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            // Filtering changes how many rows are visible, so the "Total N Records" label is
            // recomputed.
            UpdateSearchCounter();
        }

        /// <summary>
        /// Changes the view state to procedure detail view.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void UltraGrid1DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // A double-click acts like the Open in Results Pane item. The handler ignores its
            // sender, so contextMenu1 is only a placeholder.
            OpenInResultsPaneClick(contextMenu1, EventArgs.Empty);
        }

        /// <summary>
        /// event handler for [Open In Results Pane] button.
        /// Open a file in the results pane.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void OpenInResultsPaneClick(object sender, EventArgs e)
        {
            // SelectAtleastOneRow can turn selected cells or the right-clicked cell into row
            // selections before the paths are read.
            if (!SelectAtleastOneRow())
                return;	// there is no row selected in the grid

            // A selected row with no cells has no path to open.
            if (ultraGrid1.Selected.Rows[0].Cells.Count == 0)
                return;

            // do we already have this one open (likely)
            int indexOfOpenFile = -1;
            // The selected GUIDs are scanned for the live run's GUID while its file is active. If
            // several match, the last position wins.
            if (iiAccessor.LiveData != null)
            {
                string[] selectedProcIDs = GetSelectedProcIDs(ultraGrid1);
                int sprIdx = 0;
                while (sprIdx < selectedProcIDs.Length)
                {
                    if (selectedProcIDs[sprIdx] == iiAccessor.LiveData.ProcGuid && iiAccessor.LiveData.IsFileActive)
                    {
                        indexOfOpenFile = sprIdx;
                    }
                    sprIdx++;
                }
            }
            // GetSelectedDataFilePath returns one path per selected row, and the live file is
            // skipped by its position in that array.
            string[] paths = GetSelectedDataFilePath();
            if (paths.Length > 0)
            {
                // When the live file is among the selection, the live-data thread is started and
                // the remaining paths are opened. For example, paths [A, B, C] with the live file
                // at index 1 open [A, C]. If the live file was the only selection, the array is
                // empty and the Results context is shown instead.
                if (indexOfOpenFile >= 0)
                {
                    // Start the live data thread
                    ResultsFileLoaderThermalNG.StartLiveDataFileThread();

                    // send the paths to the new code that opens the array
                    string[] modifiedNewResultsPanePaths = new string[paths.Length - 1];
                    int i = 0, j = 0;
                    while (j < paths.Length)
                    {
                        if ( j == indexOfOpenFile )
                        {
                            ++j;
                            continue;
                        }
                        modifiedNewResultsPanePaths[i++] = paths[j];

                        ++j;
                    }
                    iiAccessor.OpenDataFilesInResultsPane(modifiedNewResultsPanePaths, modifiedNewResultsPanePaths.Length, this);
                    try
                    {
                        if( modifiedNewResultsPanePaths.Length == 0 )
                        {
                            iiAccessor.ShowNavigationContext( "Results" );
                        }
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1044, "openInResultsPane_Click: " + ex.Message, ex, false);
                    }
                }
                else
                    iiAccessor.OpenDataFilesInResultsPane(paths, paths.Length, this);

                // The location-table flag is cleared here without a refresh, unlike the other
                // actions.
                if (ProcedureHistoryAccessor.locationTableUpdated)
                {
                    ProcedureHistoryAccessor.locationTableUpdated = false;
                }
            }
        }

        //Bug# 23400
        private void CopyFileClick(object sender, EventArgs e)
        {
            if (!SelectAtleastOneRow()) return;
            // The folder browser gets a callback that asks the registered default-result provider
            // for a directory based on the dialog's initial directory.
            TAFolderBrowser dlg = new TAFolderBrowser();


            DialogResult res = dlg.ShowDialogTAFolderBrowser(
                () =>
                    ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                        .ThermalGeneral_ExperimentHistory_TAHistoryView_GetDefaultDirectory(dlg.InitialDirectory));
            // Anything other than OK cancels the copy before any file is touched.
            if (res != System.Windows.Forms.DialogResult.OK) return;

            string[] paths = GetSelectedDataFilePath();
            int filesCopied = 0;
            try
            {
                foreach (string path in paths)
                {
                    string SelectedFile = Path.GetFileName(path);
                    // The destination is the chosen folder plus the source file name, joined with
                    // a backslash; for example "D:\Out" and "run1.tri" give "D:\Out\run1.tri".
                    string destFile = string.Format("{0}\\{1}", dlg.SelectedDirectory, SelectedFile);
                    // Source files that no longer exist are skipped silently.
                    if (!File.Exists(path))
                        continue;
                    // The comparison is an exact string match, so copying a file onto itself is
                    // skipped only when both paths are spelled the same way.
                    if (path == destFile)
                        continue;
                    // An existing destination is overwritten only after the user answers Yes. A
                    // new destination is copied with overwrite off.
                    if (File.Exists(destFile))
                    {
                        string query = string.Format(Resources.DoYouWantToOverWriteFile, SelectedFile,dlg.SelectedDirectory);
                        if (TAMessageBox.Show(
                            MainApp.App.MainForm,
                            Resources.Warning,
                            query,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            () =>
                                ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                    .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                                    .ThermalGeneral_ExperimentHistory_TAHistoryView_PromptDoYouWantToOverWriteFile())
                            == DialogResult.Yes)
                            File.Copy(path, destFile, true);
                    }
                    else
                        File.Copy(path, destFile, false);
                    filesCopied++;
                }
            }
            catch (Exception gx)
            {
                // Any exception stops the rest of the loop and is reported as notification 1013,
                // naming the target folder. The success message below still reports the files
                // counted so far.
                string msg = string.Format(Resources.NotifySavedProcedureFileFailed, dlg.SelectedDirectory) + ": " + gx.Message;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1013, msg, gx, false);
            }
            if (filesCopied > 0)
            {
                // The resource holds two formats separated by '|'. The first is used when the
                // count is 1 and the second otherwise, with the count inserted as {0}.
                string[] messages = Resources.FilesHaveBeenCopied.Split('|');
                TAMessageBox.Show(MainApp.App.MainForm, Resources.TAHistoryView_CopyFileClick_Files_Copied, string.Format(filesCopied == 1 ? messages[0] : messages[1], filesCopied), MessageBoxIcon.Information);
            }

            // Reading paths may update the location table. If it did, the flag is cleared and the
            // history is refreshed.
            if (ProcedureHistoryAccessor.locationTableUpdated)
            {
                ProcedureHistoryAccessor.locationTableUpdated = false;
                OnClickRefresh(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// event handler for Send To Running Queue button
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void SendToRunningQueueToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (!SelectAtleastOneRow())
                return;	// there is no row selected in the grid

            // This local accessor hides the field. It is the instrument accessor found for this
            // view's startup, and it receives the inserted procedures.
            iiAccessor accessor = iiAccessor.GetInstAccessor(this.accessor.Startup);
            if (accessor == null)   // there is no instrument to send it to
                return;

            string[] paths = GetSelectedDataFilePath();
            if (paths.Length == 0)
                return;

            // The menu item's name decides whether sample information is kept.
            // "withSampleInformationToolStripMenuItem" keeps it;
            // "withoutSampleInfoToolStripMenuItem" does not start with that prefix, so it drops
            // it.
            bool preserveSampleInfo = ((ToolStripMenuItem)sender).Name.StartsWith("withSampleInformation");
            // returnString is true, so every entry is an XML string built from the data file's
            // procedure.
            List<object> procedureObjectes = GetProcedureObjectes(paths, true, preserveSampleInfo, accessor.Startup.InstOffline, this.accessor);
            int copiedRow = procedureObjectes.Count;
            // Each procedure is inserted into the "ExperimentQueue" sequence, and procedureGUIDs
            // is replaced by the return value of each call.
            for (int r = 0; r < copiedRow; r++)
                accessor.procedureGUIDs = accessor.InsertProcedureFromXmlString("", "ExperimentQueue", procedureObjectes[r] as string);

            // The prompt is shown only when something was inserted and this view's accessor holds
            // GUIDs. Answering Yes jumps to the last GUID in that accessor's list, within its
            // selected sequence.
            if (copiedRow > 0 && this.accessor.procedureGUIDs.Length != 0)
            {
                string[] messages = Resources.SendProcedureToRunningQueue.Split('|');
                if (TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.SendHistoryTitle,
                    string.Format(copiedRow == 1 ? messages[0] : messages[1], copiedRow),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information,
                    () =>
                        ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                            .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                            .ThermalGeneral_ExperimentHistory_TAHistoryView_PromptSendProcedureToRunningQueuee()) == DialogResult.Yes)
                {
                    iiAccessor.GotoProcedureInExperimentView(this.accessor.selectedSequenceGuid, this.accessor.procedureGUIDs[this.accessor.procedureGUIDs.Length - 1], this.accessor);
                }
            }

            if (ProcedureHistoryAccessor.locationTableUpdated)
            {
                ProcedureHistoryAccessor.locationTableUpdated = false;
                OnClickRefresh(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Get Destination Folder to save the procedure objects to
        /// </summary>
        /// <returns></returns>
        private string GetDestFilePathToSave()
        {
            string path = "";
            // The save dialog opens in the instrument favorites folder and restores the working
            // directory when it closes.
            string initialdirectory = iiAccessor.InstFavoritePath;
        
            using (var dialog = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper
                .CreateFromCommonDialog(new SaveFileDialog()
                {
                    DefaultExt = "xml",
                    Filter = Resources.HistrySaveDialogOptions,
                    AddExtension = true,
                    RestoreDirectory = true,
                    Title = Resources.WhereToSave,
                    InitialDirectory = initialdirectory
                }))
            {
                // ShowDialog returns the dialog result together with the chosen FileName. The
                // second callback supplies the default answer from the registered provider, keyed
                // by the initial directory.
                var (result, fileName) =
                    dialog.ShowDialog(
                        (res, dlg) => dlg.FileName,
                        () =>
                            ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                                .ElsaFen_ThermalGeneral_TAHistoryView_PromptGetDestFilePathToSave(
                                    initialdirectory));

                if (result == DialogResult.OK)
                {
                    path = fileName;
                }
            }
            // An empty string means the user cancelled, and callers stop when they get it.
            return path;
        }
        
        private void SaveToMyFavoritesToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (!SelectAtleastOneRow()) return;	// there is no row selected in the grid

            string[] paths = GetSelectedDataFilePath();
            if (paths.Length == 0) return;

            ToolStripMenuItem tsm = sender as ToolStripMenuItem;
            // A sender that is not a menu item counts as without sample information.
            // "withSampleInformationToolStripMenuItem1" keeps it.
            bool preserveSampleInfo = tsm != null && tsm.Name.StartsWith("withSampleInformation");

            // Procedure XML is built for every selected path, but only the first string is
            // written.
            List<object> procedureObjectes = GetProcedureObjectes(paths, true, preserveSampleInfo, accessor.Startup.InstOffline, accessor);
            string strProceduree = procedureObjectes[0] as string;

            // The destination is asked for after the procedure XML is built, so a cancel at this
            // point discards work already done.
            string destination = GetDestFilePathToSave();
            if (string.IsNullOrEmpty(destination)) return;

            //instead of creating a copy of the procedure file here in ProcedureHistoryAccessor, I changed the code so the serialize method returns a string since
            // we are saving a procedure file and send_to_design_view sends the intruction as an xml node!
            int successCount = 0;
            // The writer opens and truncates the file before the write. A failed write is
            // reported as an error.
            try
            {
                using (StreamWriter sw = new StreamWriter(destination))
                {
                    sw.Write(strProceduree);
                }
                ++successCount;
            }
            catch (Exception ex)
            {
                string msg = string.Format(Resources.NotifySavedProcedureFileFailed, destination) + ": " + ex.Message;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1013, msg, ex, false);
            }

            // At most one file is written here, so the singular half of the message is the one
            // that applies.
            if (successCount > 0)
            {
                string[] messages = Resources.SaveProcedureToMyFavorites.Split('|');
                TAMessageBox.Show(MainApp.App.MainForm, Resources.WhereToSave, string.Format(
                successCount == 1 ? messages[0] : messages[1], successCount), MessageBoxIcon.Information);
            }

            if (ProcedureHistoryAccessor.locationTableUpdated)
            {
                ProcedureHistoryAccessor.locationTableUpdated = false;
                OnClickRefresh(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sends the selected data to the design view
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void SendToDesignViewToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (!SelectAtleastOneRow()) return;

            // The design-view accessor for this startup receives the procedures, and nothing
            // happens if there is none.
            iiAccessor designAccessor = iiAccessor.GetDesignAccessor(accessor.Startup);
            if (designAccessor == null) return;

            string[] paths = GetSelectedDataFilePath();
            if (paths.Length == 0) return;

            // The shorter prefix matches the designer item spelled
            // "withSampleInformatonToolStripMenuItem". "withoutSampleInformationToolStripMenuItem"
            // does not start with it, so that item drops sample information.
            bool preserveSampleInfo = ((ToolStripMenuItem)sender).Name.StartsWith("withSampleInfor");
            // returnString is false, so these are procedure objects, cloned for the design
            // accessor's offline state, while this view's own accessor builds them.
            List<object> procedureObjectes = GetProcedureObjectes(paths, false, preserveSampleInfo, designAccessor.Startup.InstOffline, accessor);
            int copiedRow = procedureObjectes.Count;
            for (int r = 0; r < copiedRow; r++)
            {
                // The first procedure that cannot be added ends the handler, skipping the message
                // and the location-table refresh. After each successful add, the design accessor
                // refreshes its offline procedure GUID.
                if (!designAccessor.AddProcedureUnderSequenceGuid(designAccessor.SelectedSequenceGuid, procedureObjectes[r])) return;

                designAccessor.refreshOfflineProcedureGuid();
            }
            if (copiedRow > 0)
            {
                string[] messages = Resources.SendProcedureToDesignView.Split('|');
                if (TAMessageBox.Show(MainApp.App.MainForm, Resources.SendHistoryTitle, string.Format(
                    copiedRow == 1 ? messages[0] : messages[1], copiedRow), MessageBoxButtons.YesNo, MessageBoxIcon.Information, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ExperimentHistory_TAHistoryView_PromptSendProcedureToDesignView()) == DialogResult.Yes)
                {
                    iiAccessor.GotoProcedureInExperimentView(designAccessor.selectedSequenceGuid, designAccessor.procedureGUIDs[designAccessor.procedureGUIDs.Length - 1], designAccessor);
                }
            }

            if (ProcedureHistoryAccessor.locationTableUpdated)
            {
                ProcedureHistoryAccessor.locationTableUpdated = false;
                OnClickRefresh(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Customizes the column layouts
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event args</param>
        private void CustomizeColumnsToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The element under the cursor at the time of the click supplies the column to
            // preselect. When no element is found, no dialog is shown.
            Point pt = ultraGrid1.PointToClient(Cursor.Position);
            UIElement uiOver = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(pt);
            TableViewColumnSelector tableColumnSelector = new TableViewColumnSelector(ultraGrid1, accessor, false);

            if (uiOver != null)
            {
                // GetContext returns null when the element is not part of a column, so the
                // selector may open with no column preselected.
                UltraGridColumn column = (UltraGridColumn)uiOver.GetContext(typeof(UltraGridColumn));

                tableColumnSelector.selectedColumn = column;
                tableColumnSelector.ShowDialog();
            }
        }

        /// <summary>
        /// Capture context menu opening event through mouse up
        /// </summary>
        private void UltraGrid1MouseUp(object sender, MouseEventArgs e)
        {
            // Only right-clicks matter here. A right-click in the header within the first
            // RowSelectorWidth (32) pixels opens the column chooser on the first column; for
            // example, e.X = 20 over a header qualifies and the handler returns.
            Point pt = new Point(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                UIElement uiOver = ((UltraGrid)sender).DisplayLayout.UIElement.ElementFromPoint(pt);
                if (uiOver != null)
                {
                    object context = uiOver.GetContext();

                    if (e.X < RowSelectorWidth && context is HeaderBase)
                    {
                        TableViewColumnSelector tableColumnSelector = new TableViewColumnSelector(ultraGrid1, accessor, false);
                        tableColumnSelector.selectedColumn = ultraGrid1.DisplayLayout.Bands[0].Columns[0];
                        tableColumnSelector.ShowDialog();
                        return;
                    }

                    // Any other right-click records the cell under the pointer, or null when there
                    // is none, which SelectAtleastOneRow falls back on.
                    rightClickedCell = uiOver.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                }
            }
        }

        /// <summary>
        /// Set the tool tip mode for when the cell text is ellipsed
        /// </summary>
        private void UltraGrid1MouseEnterElement(object sender, UIElementEventArgs e)
        {
            // Rows with a negative Index and elements outside any cell clear the tooltip.
            UltraGridCell gcell = e.Element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (gcell != null && gcell.Row.Index >= 0)
            {
                // GetCellTipText also sets the tooltip title as a side effect, so it must run
                // before SetToolTip.
                string toolTipText = GetCellTipText(gcell);
                if (sender != null) tooltipProvider.SetToolTip((UltraGrid)sender, toolTipText);
            }
            else
                tooltipProvider.SetToolTip((UltraGrid)sender, "");
        }

        /// <summary>
        /// Event handler 
        /// Shows the table view properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowTableViewProperties(object sender, EventArgs e)
        {
            (MainApp.App as IToolWindowHost).ToggleToolWindowViewState("Properties");
        }

        //create a tool window to display the procedure as read-only
        private void ToolStripMenuItemShowProcedureToolWindowClick(object sender, EventArgs e)
        {
            if (!SelectAtleastOneRow()) return;

            // The read-only procedure window is opened by the key "HistoryTableProperties", and
            // only when the application implements IToolWindowHost.
            IToolWindowHost toolWindowHost = MainApp.App as IToolWindowHost;
            if (toolWindowHost != null) toolWindowHost.ShowToolWindow("HistoryTableProperties");
        }

        private void UltraGrid1MouseDown(object sender, MouseEventArgs e)
        {
            // This runs on right-button down, before the context menu's Opening event, so the
            // selection that the menu checks is settled here.
            Point pt = new Point(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                UIElement uiOver = ((UltraGrid)sender).DisplayLayout.UIElement.ElementFromPoint(pt);
                if (uiOver != null)
                {
                    object context = uiOver.GetContext(typeof(UltraGridCell));
                    if (context != null)
                    {
                        // A plain right-click on a cell replaces the selection. With Ctrl or Shift
                        // held the clicked row is added to it.
                        if (Control.ModifierKeys == Keys.None)
                            ultraGrid1.Selected.Rows.Clear();
                        ((UltraGridCell)context).Row.Activate();
                        ((UltraGridCell)context).Row.Selected = true;
                    }
                    else
                    {
                        // Outside a cell, a right-click on a row selector keeps a multi-selection
                        // when the clicked row is already in it, matched by RowSelectorNumber. For
                        // example, with rows 2 and 5 selected, right-clicking 5 keeps both, while
                        // right-clicking 7 leaves only 7.
                        bool unSelect = true;
                        context = uiOver.GetContext(typeof(UltraGridRow));
                        if (context != null)
                        {
                            if (ultraGrid1.Selected.Rows.All.Count() != 0)
                            {
                                foreach (UltraGridRow sr in UltraGrid1.Selected.Rows.All)
                                {
                                    if (((UltraGridRow)context).RowSelectorNumber == sr.RowSelectorNumber)
                                        unSelect = false;
                                }
                            }
                            if (unSelect)
                                ultraGrid1.Selected.Rows.Clear();
                            ((UltraGridRow)context).Selected = true;
                            ((UltraGridRow)context).Activate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler
        /// Responds to the event of the Calibration menu is opened
        /// Decides whether to show the Continue option
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalibrationToolStripMenuItem1DropDownOpening(object sender, EventArgs e)
        {
            // All four calibration items start hidden, so an empty path list leaves them hidden
            // and filesToCalibrate keeps its previous content.
            tZeroToolStripMenuItem.Visible = false;
            temperatureCellConstantToolStripMenuItem.Visible = false;
            TGATemperatureToolStripMenuItem.Visible = false;
            heatCapacityToolStripMenuItem.Visible = false;
            string[] paths = GetSelectedDataFilePath();

            if (paths.Length == 0) return;
            // The paths are kept in filesToCalibrate because ImplementCalibration falls back on
            // them if the selection is empty when an item is clicked.
            filesToCalibrate.Clear();
            foreach (string path in paths) filesToCalibrate.Add(path);
            bool anyNotCompatibleDueToTZero;
            // Check if the file is TZero calibration file with additional data, if yes, we can send the file to a calibration transformation
            tZeroToolStripMenuItem.Visible = TZeroCalResultsFactory.CanBeTransformed(filesToCalibrate, out anyNotCompatibleDueToTZero);
            // Each item is shown only when its transformation accepts the whole list of files.
            temperatureCellConstantToolStripMenuItem.Visible = TempCalSetTransform.CanBeTransformed(filesToCalibrate);
            TGATemperatureToolStripMenuItem.Visible = TGATempCalSetTransform.CanBeTransformed(filesToCalibrate);
            heatCapacityToolStripMenuItem.Visible = HeatCapCalTransformation.CanBeTransformed(filesToCalibrate);
            if (ProcedureHistoryAccessor.locationTableUpdated)
            {
                ProcedureHistoryAccessor.locationTableUpdated = false;
            }
        }

        /// <summary>
        /// Event handler
        /// Responds to user clicked calibration menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCalibrationMenuItemClick(object sender, EventArgs e)
        {
            // Event detail
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The Tag set in the designer holds the transformation name, such as
                // "TZeroCalibrationTransformation" or "HeatCapCalTransformation", which is passed
                // through unchanged.
                string tagName = item.Tag as string;

                ImplementCalibration(tagName);
            }
        }

        /// <summary>
        /// Implement the calibration to the user selected files
        /// </summary>
        /// <param name="calType"></param>
        public void ImplementCalibration(string calType)
        {
            // The current selection is preferred. With no selection, the list captured when the
            // dropdown opened is used once and then cleared.
            string[] paths = GetSelectedDataFilePath();

            if (paths.Length == 0)
            {
                paths = filesToCalibrate.ToArray();
                filesToCalibrate.Clear();
            }
            // The transformation runs only when the application implements IDocViewApp; otherwise
            // the paths are dropped.
            if (MainApp.App is IDocViewApp)
                (MainApp.App as IDocViewApp).TransformEx(paths, calType);

            if (ProcedureHistoryAccessor.locationTableUpdated)
            {
                ProcedureHistoryAccessor.locationTableUpdated = false;
                OnClickRefresh(null, EventArgs.Empty);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // MEMBERS
        //////////////////////////////////////////////////////////////////////////

        #region Member Fields
        private static string selectedInstSerialNo = "";

        /// <summary>
        /// Used by RefreshGrid to re-enter itself on the UI thread through Invoke.
        /// </summary>
        private delegate void DRefreshGrid();

        /// <summary>
        /// Used by SetCounterText to re-enter itself on the UI thread through Invoke.
        /// </summary>
        private delegate void DSetTextCallback(string text);


        /// <summary>
        /// Created on the first local query and reused after that. It drives
        /// LazyDataUpdateTimerTick.
        /// </summary>
        private System.Windows.Forms.Timer LazyDataUpdateTimer { get; set; }


        /// <summary>
        /// Used both as the grid's row-selector width and as the hit-test bound in
        /// UltraGrid1MouseUp, so both places follow one value.
        /// </summary>
        private const int RowSelectorWidth = 32;

        // DataTable that will store the query data
        private DataTable dataTable;

        // UltraGrid Cell that the user right clicked in
        private UltraGridCell rightClickedCell;

        // Number of ticks that the seacr query have had since they started the typing
        private int tickCount;
        // Flag variable that specifies that this view has been shown so that if the user
        // opens up the tab again, the refresh is not called to overwrite the item they wanted
        private bool historyViewed = false;

        /// <summary>
        /// The accessor passed in at construction. It supplies the startup settings, the run events
        /// and the target for most actions.
        /// </summary>
        private readonly iiAccessor accessor;
        private UltraGridRow rightClickedRow = null;
        /// <summary>
        /// True only inside clearSearchTextEntry, so that clearing the box from code does not arm
        /// the search timer.
        /// </summary>
        private bool noSearchUpdate = false;
        /// <summary>
        /// Set false only while CorrectColumnNames selects the combo's first type. That selection
        /// raises OnOfflineFilterChanged, and the flag makes its SaveLayout call skip writing.
        /// </summary>
        private bool notInitializing = true;
        private readonly SyteRobleDoc.TableViewType tableType;
        /// <summary>
        /// Eight slots filled by InitialFormStyle and read back in the same order by
        /// ResetToDefaultProperties.
        /// </summary>
        private readonly Infragistics.Win.Appearance[] defaultAppearences = new Infragistics.Win.Appearance[8];
        private readonly List<String> filesToCalibrate = new List<string>();

        public static string SelectedInstSerialNo
        {
            get { return selectedInstSerialNo; }
            set
            {
                // Every assignment also retitles the History navigation context.
                selectedInstSerialNo = value;

                // When IsMercury is true, the title is formatted with an empty argument and the
                // serial number is not shown.
                if (IsMercury())
                {
                    iiAccessor.SetNavigationContextTitle(@"History", string.Format(Resources.HistoryTitleUnformatted, string.Empty));
                }
                else
                {
                    string modifiedSerialNumber = value;
                    long serialNumber;
                    // A value that parses to a non-zero long is treated as a serial number and
                    // turned into the instrument's address for the title; the port and server
                    // style are discarded. "local" does not parse, so it is shown as is, and "0"
                    // is shown unconverted.
                    if (long.TryParse(modifiedSerialNumber, out serialNumber) && serialNumber != 0)
                    {
                        int port;
                        string servStyle;
                        modifiedSerialNumber = ProcedureHistoryAccessor.GetIPFromSerialNumber(value, out port, out servStyle);
                    }
                    iiAccessor.SetNavigationContextTitle(@"History", string.Format(Resources.HistoryTitle, modifiedSerialNumber));
                }

            }
        }

        private static bool IsMercury()
        {
            // Returns true only when the application has an instrument whose type lies in the
            // inclusive range MercuryFirst through MercuryLast, and false when there is no
            // instrument.
            if (MainApp.App is IHasInstrument)
            {
                IInstrument instrument = ((IHasInstrument)MainApp.App).Instrument;
                if (instrument != null)
                {
                    //safer to make sure its not Thermal and make sure its Mercury
                    return instrument.InstrumentType >= InstrumentType.MercuryFirst && (int)instrument.InstrumentType <= (int)InstrumentType.MercuryLast;
                }
            }
            return false;
        }

        /// <summary>
        /// Set from the startup type or from the history database lookup. InitialUltraGrid maps its
        /// codes to settings folder names.
        /// </summary>
        [Localizable(false)]
        public static string SelectedInstType { get; set; }

        /// <summary>
        /// Loaded from ColumnLabelPath in InitialUltraGrid, and only when that file exists.
        /// </summary>
        public CalroVex.XmlRpc.BaseInterface.DictionarySr<String, String> ColumnLabels { get; set; }
        public String ColumnLabelPath { get; set; }
        public String LayoutFilePath { get; set; }

        /// <summary>
        /// An exact, case-sensitive comparison with "local".
        /// </summary>
        public static bool IsLocal
        {
            get
            {
                return (SelectedInstSerialNo == "local");
            }
        }
        #endregion Member Fields

        public void SaveLayout()
        {
            // Skipped while notInitializing is false or before InitialUltraGrid has set a layout
            // path. Otherwise every property category of the grid layout is written as XML.
            if (notInitializing && !String.IsNullOrEmpty(LayoutFilePath))
                this.ultraGrid1.DisplayLayout.SaveAsXml(this.LayoutFilePath, PropertyCategories.All);
            return;
        }

        public bool LoadLayout()
        {
            bool ret = false;
            // Returns true only when a layout file exists and was loaded. InitialUltraGrid ignores
            // the result.
            if (!String.IsNullOrEmpty(this.LayoutFilePath) && File.Exists(this.LayoutFilePath))
            {
                this.ultraGrid1.DisplayLayout.LoadFromXml(this.LayoutFilePath);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Recomputed by ShowUnarchivedRowsInBold over the rows visible on screen.
        /// OnOpenUnarchivedFiles uses it for its more-than-20 check.
        /// </summary>
        private int unArchivedCount;

        #region Private Methods

        /// <summary>
        /// Sets the image for the specified Location based on the text
        /// </summary>
        /// <param name="location"> Locaton to set the image for</param>
        private void SetLocationImage(UltraNavigationBarLocation location)
        {
            if (imageList1.Images.ContainsKey(location.Text)) location.Settings.Appearance.Image = imageList1.Images[location.Text];
            return;
        }

        /// <summary>
        /// Determines if we are currently in search mode
        /// </summary>
        /// <returns> bool indicating if the text tbox is empty</returns>
        private bool IsSearching()
        {
            return (toolStripTextBoxSearch.Text.Length > 0);
        }

        private void ClearChildrenFilters(RowsCollection rowsCollection)
        {
            // Each collection's filters are cleared, then the method recurses into the child bands
            // of every row that has children.
            rowsCollection.ColumnFilters.ClearAllFilters();
            foreach (UltraGridRow row in rowsCollection)
            {
                if (row.HasChild())
                {
                    foreach (UltraGridChildBand band in row.ChildBands)
                        ClearChildrenFilters(band.Rows);
                }
            }
        }

        /// <summary>
        /// If the user is searching using the search box
        /// the query is constricted to search only in table HISTORY, field Name
        /// </summary>
        private void DoSearch()
        {
            // With a bad OLE DB driver the search is skipped and the grid keeps its current data.
            if (ProcedureHistoryAccessor.BadOleDBDriver)
                return;

            string strSelect = ProcedureHistoryAccessor.GetLocalSelectTextSearchString(toolStripTextBoxSearch.Text, SelectedInstSerialNo);
            dataTable = ProcedureHistoryAccessor.GetStoDataTable(strSelect);

            if (dataTable != null)
            {
                CorrectColumnNames(ref dataTable);
                // The search box turns light pink when the query finds no rows and white when it
                // finds any. A null table leaves the color unchanged.
                toolStripTextBoxSearch.BackColor = dataTable.Rows.Count > 0 ? Color.White : Color.LightPink;
            }

            // The table is bound even when null, which empties the grid.
            ultraGrid1.DataSource = dataTable;

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Date_Time_) >= 0)
            {
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;

                ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].Format = ci.DateTimeFormat.ShortDatePattern + " " + ci.DateTimeFormat.LongTimePattern;
            }

            // Bold styling needs the remote GUID and Doc Path columns, so it is skipped for local
            // history.
            if (!IsLocal && dataTable != null)
            {
                ShowUnarchivedRowsInBold();
            }

            UpdateSearchCounter();
        }

        /// <summary>
        /// Query the localdB using the passed sql string
        ///  returns the results in the ultraGrid1
        /// </summary>
        /// <param name="sql">the SQL string</param>
        public void SetQueryResultsBySQLString(string sql)
        {
            // Any instrument-type clause is cut off from its first occurrence to the end of the
            // string. When a specific type is chosen (index above 0), a new clause is added with
            // single quotes doubled, and rows with no type also match. For example, "... WHERE X"
            // with "Discovery TGA" becomes "... WHERE X AND (CalroVex.TRIOS.InstrumentType LIKE
            // 'Discovery TGA' OR CalroVex.TRIOS.InstrumentType IS NULL)". Index 0 leaves the
            // clause off.
            bool containsDeviceType = sql.Contains(" AND (CalroVex.TRIOS.InstrumentType");
            if (IsLocal || containsDeviceType)
            {
                if (containsDeviceType)
                {
                    int index = sql.IndexOf(" AND (CalroVex.TRIOS.InstrumentType");
                    sql = sql.Substring(0, index);
                }
                if (comboOfflineFileTypeSelector.SelectedIndex > 0)
                {
                    sql = sql + string.Format(@"{0} LIKE '{1}' OR CalroVex.TRIOS.InstrumentType IS NULL)", @" AND (CalroVex.TRIOS.InstrumentType", comboOfflineFileTypeSelector.Text.Replace("'", "''"));
                }
            }
            // reset the table
            dataTable = new DataTable();

            Thread.Sleep(1000);

            // get the DataTable from the sql query
            try
            {
                dataTable = ProcedureHistoryAccessor.GetStoDataTable(sql);

                // Local rows may lack an instrument type, so the 50 ms lazy timer is started to
                // fill them in from file metadata a few at a time.
                if (IsLocal)
                {
                    // lazy thread to update instrument type, trying to do for for the whole database in one shot took way too long
                    if (LazyDataUpdateTimer == null)
                    {
                        LazyDataUpdateTimer = new System.Windows.Forms.Timer { Interval = 50 };
                        LazyDataUpdateTimer.Tick += LazyDataUpdateTimerTick;
                    }
                    if (!LazyDataUpdateTimer.Enabled)
                        LazyDataUpdateTimer.Start();
                }

                // A null result unbinds the grid, and UpdateSearchCounter still runs so the label
                // shows the empty count.
                if (dataTable != null)
                {
                    ultraGrid1.DataSource = dataTable;

                    if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Date_Time_) >= 0)
                    {
                        CultureInfo ci = Thread.CurrentThread.CurrentCulture;

                        ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].Format = ci.DateTimeFormat.ShortDatePattern + " " + ci.DateTimeFormat.LongTimePattern;
                    }

                    CorrectColumnNames(ref dataTable);

                    ShowUnarchivedRowsInBold();
                }
                else
                {
                    ultraGrid1.DataSource = null;
                }
                UpdateSearchCounter();
            }
            catch (OleDbException e)
            {
                // Only OLE DB errors are caught here; they are reported as notification 1106 and
                // leave the grid unbound.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1106, e.Message, e, false);
                ultraGrid1.DataSource = null;
            }
        }

        /// <summary>
        /// Lazily update and enter the instrument type by reading it from the files, limited to a small number each loop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LazyDataUpdateTimerTick(object sender, EventArgs e)
        {
            // When the grid's bound table has changed, the walk restarts at row 0 on the new
            // table.
            if (currentDataTable != ultraGrid1.DataSource as DataTable)
            {
                currentDataTable = ultraGrid1.DataSource as DataTable;
                nextUpdateItem = 0;
            }

            if (currentDataTable != null && currentDataTable.Columns.Contains("Instrument Type"))
            {
                int i = nextUpdateItem;
                for (; i < currentDataTable.Rows.Count; i++)
                {
                    DataRow row = currentDataTable.Rows[i];
                    // Only rows with an empty "Instrument Type" are worked on; rows that already
                    // have one are passed over.
                    if (String.IsNullOrEmpty(row["Instrument Type"].ToString()))
                    {
                        string filepath = row["File Path"].ToString();
                        // An uncached file has its metadata read and cached, then the loop breaks.
                        // So at most one file is read per tick, and the next tick resumes at the
                        // same row and fills it from the cache. At 50 ms per tick, 200 uncached
                        // files take at least 10 seconds.
                        if (!fileCache.ContainsKey(filepath))
                        {
                            var metaData = MetadataReader.Read(filepath);
                            if (metaData != null)
                            {
                                // The file's creation time is added under "datecreated", and a
                                // missing or empty "instrumenttype" becomes "Unknown", so a filled
                                // row is not empty again on the next pass.
                                metaData.Add("datecreated", File.GetCreationTime(filepath).ToString());
                                if (!metaData.ContainsKey("instrumenttype"))
                                    metaData.Add("instrumenttype", "Unknown");
                                else if (String.IsNullOrEmpty(metaData["instrumenttype"]))
                                    metaData["instrumenttype"] = "Unknown";
                                fileCache.Add(filepath, metaData);
                            }
                            break;
                        }
                        PopulateEntryWithCachedMetaData(row, fileCache[filepath]);

                        // With a specific type selected, a filled row of another type is removed,
                        // and i steps back so the row that moves into its place is not skipped.
                        if (comboOfflineFileTypeSelector.SelectedIndex > 0)
                        {
                            if (row["Instrument Type"].ToString() != comboOfflineFileTypeSelector.Text)
                            {
                                currentDataTable.Rows.Remove(row);
                                i--;
                            }
                        }

                        // The resume point moves past each row that was filled, so later ticks do
                        // not rescan it.
                        nextUpdateItem = i + 1;
                    }
                }
                //stop the timer if we have finished to save lazy cpu load
                if (i >= currentDataTable.Rows.Count)
                    LazyDataUpdateTimer.Stop();
            }
        }

        /// <summary>
        /// Metadata per file path. Nothing in this class removes entries, so a file's metadata is
        /// read at most once per view.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> fileCache = new Dictionary<string, Dictionary<string, string>>();

        // Populate a DataRow with the metedata stored in the file to save the reading time
        private void PopulateEntryWithCachedMetaData(DataRow row, Dictionary<string, string> metaData)
        {
            // Each metadata key is written to the column that MetaTranslationTable maps it to.
            // Keys with no mapping, or whose mapped column is not in the table, are skipped.
            if (row != null && metaData != null)
            {
                foreach (string key in metaData.Keys)
                {
                    if (ProcedureHistoryAccessor.MetaTranslationTable.ContainsKey(key) && row.Table.Columns.Contains(ProcedureHistoryAccessor.MetaTranslationTable[key]))
                    {
                        row[ProcedureHistoryAccessor.MetaTranslationTable[key]] = metaData[key];
                    }
                }
            }
        }



        /// <summary>
        /// Queries the local sql db based on the navigation bar selection and 
        ///  returns the results in the ultraGrid1
        /// </summary>
        /// <param name="fullPath">the path of the location:EnginePerformance, History, Procedure, RunConfig, RunConfig\Preset</param>
        public void SetQueryResults(string fullPath)
        {
            string filterString = ProcedureHistoryAccessor.GetLocalSelectFilterString(fullPath, SelectedInstSerialNo);

            // An empty filter string leaves the grid as it is.
            if (string.IsNullOrEmpty(filterString))
                return;
            SetQueryResultsBySQLString(filterString);
        }

        [Localizable(false)]
        private void CorrectColumnNames(ref DataTable table)
        {
            // Only local history is renamed. Columns are walked from last to first so that
            // RemoveAt does not shift any column not yet visited.
            if (IsLocal)
            {
                for (int column = table.Columns.Count - 1; column >= 0; column--)
                {
                    DataColumn dataColumn = table.Columns[column];
                    if (ProcedureHistoryAccessor.LocalTranslationTable.ContainsKey(dataColumn.ColumnName))
                        dataColumn.ColumnName = ProcedureHistoryAccessor.LocalTranslationTable[dataColumn.ColumnName];

                    // The check runs after the rename, so these four system columns are dropped
                    // whether or not they were translated.
                    if (dataColumn.ColumnName.ToUpper() == "SYSTEM.ITEMTYPE" || dataColumn.ColumnName.ToUpper() == "SYSTEM.ITEMTYPETEXT" ||
                        dataColumn.ColumnName.ToUpper() == "SYSTEM.ISATTACHMENT" || dataColumn.ColumnName.ToUpper() == "SYSTEM.FILEEXTENSION")
                        table.Columns.RemoveAt(column);
                }
                // The type selector is filled once, the first time it is found hidden.
                if(!comboOfflineFileTypeSelector.Visible)
                {
                    // get the list from the database
                    using (OleDbDataAdapter dsAdaptor = new OleDbDataAdapter("SELECT \"CalroVex.TRIOS.InstrumentType\" FROM \"SystemIndex\" WHERE WITH (System.ItemType,System.ItemTypeText) AS #System.StructuredQuery.Virtual.Type CONTAINS(#System.StructuredQuery.Virtual.Type,'\".tri*\"',1033)", ProcedureHistoryAccessor.ConLocal))
                    {
                        var types = new DataTable();
                        dsAdaptor.Fill(types);
                        comboOfflineFileTypeSelector.Items.Clear();
                        // "All Instrument Files" sits at index 0 and the current instrument's type
                        // at index 1. Then come the trimmed, non-blank types found in the index,
                        // each added only once.
                        comboOfflineFileTypeSelector.Items.Add("All Instrument Files");
                            comboOfflineFileTypeSelector.Items.Add(accessor.Startup.InstTypeName);
                        for (int row = 0; row < types.Rows.Count; row++)
                            if (!string.IsNullOrWhiteSpace(types.Rows[row][0].ToString()) && !comboOfflineFileTypeSelector.Items.Contains(types.Rows[row][0].ToString().Trim())) comboOfflineFileTypeSelector.Items.Add(types.Rows[row][0].ToString().Trim());
                    }
                    comboOfflineFileTypeSelector.Visible = true;
                    // Selecting index 1 raises OnOfflineFilterChanged. The flag stops its
                    // SaveLayout from writing the half-built layout. The requery it starts finds
                    // the selector visible, so it does not come back here.
                    notInitializing = false;
                    comboOfflineFileTypeSelector.SelectedIndex = 1;
                    notInitializing = true;
                }
            }
            else
            {
                comboOfflineFileTypeSelector.Visible = false;
            }
        }

        /// <summary>
        /// Index of the next row LazyDataUpdateTimerTick looks at; reset to 0 whenever
        /// currentDataTable changes.
        /// </summary>
        private int nextUpdateItem;

        /// <summary>
        /// The table the lazy timer is working through, compared with the grid's data source on
        /// each tick.
        /// </summary>
        private DataTable currentDataTable;

        /// <summary>
        /// Query the sql db with the default sql string
        /// which will query the HISTORY table and get all the history items
        /// under the select data source folder
        /// </summary>
        private void RefreshGrid()
        {
            // With a bad driver the refresh is skipped, unless the database bridge is in use.
            if (ProcedureHistoryAccessor.BadOleDBDriver && !ProcedureHistoryAccessor.UseDBBridge)
                return;

            // Calls from a background thread are re-run on the UI thread through Invoke, since the
            // grid must be touched there.
            if (ultraGrid1.InvokeRequired)
            {
                DRefreshGrid d = new DRefreshGrid(RefreshGrid);
                this.Invoke(d);
            }
            else
            {
                // reset the table
                dataTable = new DataTable();

                // get the DataTable from the sql query
                try
                {
                    dataTable = ProcedureHistoryAccessor.GetStoDataTable(ProcedureHistoryAccessor.GetLocalSelectAllString(SelectedInstSerialNo));
                }
                catch (OleDbException e)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1107, e.Message, e, false);
                    UpdateSearchCounter();
                    ultraGrid1.DataSource = null;
                    return;
                }
                catch (Exception e)
                {
                    // Errors other than OLE DB ones are reported, and the empty table made before
                    // the query is then bound, so the grid is cleared rather than left stale.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1107, e.Message, e, false);
                }

                ultraGrid1.DataSource = dataTable;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Date_Time_) >= 0)
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;

                    ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].Format = ci.DateTimeFormat.ShortDatePattern + " " + ci.DateTimeFormat.LongTimePattern;
                }

                if (dataTable != null)
                {
                    CorrectColumnNames(ref dataTable);

                    ShowUnarchivedRowsInBold();

                    Trace.WriteLine(string.Format("Update count = {0}", dataTable.Rows.Count));
                }
                UpdateSearchCounter();
                // The first refresh, before any layout path exists, builds the column set and
                // layout through InitialUltraGrid.
                if (string.IsNullOrEmpty(LayoutFilePath))
                    InitialUltraGrid();
            }
        }

        private void ShowUnarchivedRowsInBold()
        {
            // Styling applies only to an online, non-local instrument history.
            if (dataTable != null && !accessor.Startup.InstOffline && !IsLocal)
            {
                int indexOfProcId = dataTable.Columns.IndexOf(@"ProcedureGUID");
                int indexOfDocPath = dataTable.Columns.IndexOf(@"Doc Path");
                // Without both the ProcedureGUID and Doc Path columns the table has not been
                // synchronized yet, so the rows are left unstyled.
                if ((indexOfProcId < 0) || (indexOfDocPath < 0))
                {
                    return; // not set up properly, we must need to synchrnize first
                }
                unArchivedCount = 0;
                // Only rows currently visible in the active scroll region are styled, which is why
                // the scroll handler calls this method again.
                foreach (VisibleRow vr in ultraGrid1.ActiveRowScrollRegion.VisibleRows)
                {
                    UltraGridRow uGridRow = vr.Row;
                    string procGuid = dataTable.Rows[uGridRow.ListIndex].ItemArray[indexOfProcId].ToString();
                    // The file names are built from the instrument data path and the GUID; for
                    // example "C:\Data" and GUID "abc" give "C:\Data\Trios_abc.dsk" and
                    // "C:\Data\Trios_abc.arv".
                    string dskFile = string.Format(@"{0}\Trios_{1}.{2}", iiAccessor.InstDataFilePath, procGuid, "dsk");
                    string arvFile = string.Format(@"{0}\Trios_{1}.{2}", iiAccessor.InstDataFilePath, procGuid, "arv");
                    bool dskExists = File.Exists(dskFile);
                    bool arvExists = File.Exists(arvFile);
                    bool valid_filepath = !string.IsNullOrEmpty(dataTable.Rows[uGridRow.ListIndex].ItemArray[indexOfDocPath].ToString());

                    // This is a bit of a quick fix but it should hopefully resolve the issues where strange paths
                    // were being generated in the old implementation (Bug#203125) and instead just throw a new path in the table?
                    if ((valid_filepath && dskExists && !arvExists) &&
                        (iiAccessor.LiveData == null || (iiAccessor.LiveData != null && iiAccessor.LiveData.DataFileName != dskFile)))
                    {
                        // The rename runs only when the row has a document path, the .dsk file
                        // exists and the .arv file does not, and the .dsk file is not the live
                        // run's data file. Both flags are read again after the move, and a failed
                        // move is ignored.
                        try
                        {
                            File.Move(dskFile, arvFile);
                            dskExists = File.Exists(dskFile);
                            arvExists = File.Exists(arvFile);
                        }
                        catch
                        {
                        }
                    }

                    // Rows whose .dsk file still exists are bold. Rows with neither file and no
                    // document path are red.
                    uGridRow.Appearance.FontData.Bold = (dskExists ? DefaultableBoolean.True : DefaultableBoolean.Default);
                    uGridRow.Appearance.ForeColor = ((dskExists || arvExists || valid_filepath) ? Color.Black : Color.Red);
                    // Counts visible rows that still have a .dsk file and no .arv file.
                    unArchivedCount += (!arvExists && dskExists ? 1 : 0);
                }
            }
        }

        // Construct a list of column labels
        private void InitialUltraGrid()
        {
            string type = accessor.Startup.InstTypeName;
            // Local history names its settings folder after the selected type. Remote history maps
            // the NGTGA, NGDSC, NGSA and NGSDT codes to display names and otherwise keeps the
            // startup type name.
            if (IsLocal)
                type = comboOfflineFileTypeSelector.Text;
            else
            {
                if (SelectedInstType == "NGTGA") type = "Discovery TGA";
                else if (SelectedInstType == "NGDSC") type = "Discovery DSC";
                else if (SelectedInstType == "NGSA") type = "Discovery SA";
                else if (SelectedInstType == "NGSDT") type = "Discovery SDT";

            }

            // Settings go under the roaming application data folder, in
            // CalroVex\Trios\<type>\Settings\, which is created if it is missing.
            ColumnLabelPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            ColumnLabelPath += string.Format("\\CalroVex\\Trios\\{0}\\Settings\\", type);
            Directory.CreateDirectory(ColumnLabelPath);

            // For example, type "Discovery DSC", language "en" and local history give
            // "...\Discovery DSC\Settings\HistoryLayout_en_Local.Xml" for the layout and
            // "HistoryColumnNames_en.Xml" for the column labels.
            LayoutFilePath = ColumnLabelPath + "HistoryLayout_" + accessor.Startup.InstLanguage + (IsLocal ? "_Local" : "") + ".Xml";
            ColumnLabelPath = ColumnLabelPath + "HistoryColumnNames_" + accessor.Startup.InstLanguage + ".Xml";

            if (File.Exists(ColumnLabelPath))
                ColumnLabels = DictionarySr<string, string>.DeserializeXmlDocToObject<DictionarySr<string, string>>(ColumnLabelPath, @"Col");

            // Filtering is allowed only when the filter UI is the filter row or header icons.
            if(ultraGrid1.DisplayLayout.Override.FilterUIType == FilterUIType.FilterRow || ultraGrid1.DisplayLayout.Override.FilterUIType == FilterUIType.HeaderIcons)
                ultraGrid1.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            else
                ultraGrid1.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.False;

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Date_Time_) >= 0)
            {
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].Format = ci.DateTimeFormat.ShortDatePattern + " " + ci.DateTimeFormat.LongTimePattern;
            }

            // Filter the displayed columns based on the column collection
            foreach (UltraGridColumn column in ultraGrid1.DisplayLayout.Bands[0].Columns)
                column.Hidden = true;

            // Every column is hidden first, and then each of these core fields is shown only if
            // the query returned it.
            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Date_Time_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Sample_Name_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Sample_Name_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Test_Type_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Test_Type_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Mode_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Mode_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Project_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Project_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Operator_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Operator_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Comments_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Comments_].Hidden = false;
            }

            if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Doc_Path_) >= 0)
            {
                this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Doc_Path_].Hidden = false;
            }

            // Extra columns depend on substrings of the uppercased type, tested in this order.
            // "Discovery SDT" matches none of DSC, TGA or ARES, so it falls to the last branch and
            // shows Instrument Type and Instrument Name.
            if(type.ToUpper().Contains("DSC"))
            {
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Sample_Pan_No_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Sample_Pan_No_].Hidden = false;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Sample_Size_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Sample_Size_].Hidden = false;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Sample_Pan_Mass_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Sample_Pan_Mass_].Hidden = false;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Reference_Pan_No_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Reference_Pan_No_].Hidden = false;

                // For DSC types the reference size and pan mass stay hidden, while the sample
                // fields are shown.
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Reference_Size_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Reference_Size_].Hidden = true;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Reference_Pan_Mass_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Reference_Pan_Mass_].Hidden = true;
            }
            else if (type.ToUpper().Contains("TGA"))
            {
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Sample_Pan_No_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Sample_Pan_No_].Hidden = false;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf(Resources.Fields__Pan_Type_) >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Pan_Type_].Hidden = false;
            }
            else if (type.ToUpper().Contains("NGSA"))
            {

            }
            else if (type.ToUpper().Contains("ARES"))
            {
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf("Geometery") >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns["Geometery"].Hidden = false;
            }
            else
            {
                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf("Instrument Type") >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns["Instrument Type"].Hidden = false;

                if (ultraGrid1.DisplayLayout.Bands[0].Columns.IndexOf("Instrument Name") >= 0)
                    this.ultraGrid1.DisplayLayout.Bands[0].Columns["Instrument Name"].Hidden = false;
            }

            // The row selectors show row numbers and have a column-chooser button in their header.
            // Their width is the same RowSelectorWidth used in the MouseUp hit test.
            ultraGrid1.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
            ultraGrid1.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowNumbers;
            ultraGrid1.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
            ultraGrid1.DisplayLayout.Override.RowSelectorWidth = RowSelectorWidth;

            ultraGrid1.DisplayLayout.Override.RowSpacingBefore = 0;
            ultraGrid1.DisplayLayout.Override.RowSpacingAfter = 0;
            ultraGrid1.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;

            ultraGrid1.DisplayLayout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Date Time shows an ascending sort indicator when that column exists.
            if (ultraGrid1.DisplayLayout.Bands[0].Columns.Contains(Resources.Fields__Date_Time_))
                ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Date_Time_].SortIndicator = SortIndicator.Ascending;
            ultraGrid1.DisplayLayout.Bands[0].Override.CardAreaAppearance.BackColor = Color.DarkGray;

            // Nice usability feature here to allow clicking in any visible cell of the history view and selecting that row 
            ultraGrid1.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            // The saved layout is loaded last so that the user's saved layout overrides the
            // defaults set above. SingleBand is applied after the load, so the grid is single-band
            // whatever the file contains.
            LoadLayout();
            ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
        }

        /// <summary>
        /// Update the counter, the stores the number of items in the selected folder
        /// </summary>
        private void UpdateSearchCounter()
        {
            // In filter-row mode the code counts the filter row among the visible rows and
            // subtracts one; for example, 10 data rows plus the filter row give 11, shown as 10.
            int visibleRowCount = ultraGrid1.Rows.VisibleRowCount - ((ultraGrid1.DisplayLayout.Override.FilterUIType == FilterUIType.FilterRow) ? 1 : 0);
            string numFound = string.Format(Resources.TAHistoryView_UpdateSearchCounter____Total__0__Records___, visibleRowCount);

            SetCounterText(numFound);

            // The first count, made before any layout path exists, also triggers InitialUltraGrid.
            if (string.IsNullOrEmpty(LayoutFilePath))
                InitialUltraGrid();
        }

        private void SetCounterText(string text)
        {
            // Calls from a background thread are re-run on the UI thread through Invoke.
            if (lblNumFound.InvokeRequired)
            {
                DSetTextCallback d = new DSetTextCallback(SetCounterText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.lblNumFound.Text = text;
                // Each counter update hides the open-unarchived-files button and its separator.
                toolStripOpenUnarchivedFiles.Visible = false;
                toolStripSeparator4.Visible = false;
            }
        }

        /// <summary>
        /// The order of fallbacks is: rows already selected, then the rows of selected cells, then
        /// the right-clicked cell's row, then rightClickedRow. It returns false only when none of
        /// these exist. Each fallback changes the grid selection as a side effect.
        /// </summary>
        private bool SelectAtleastOneRow()
        {
            if (ultraGrid1.Selected.Rows.Count > 0)
                return true;
            else if (ultraGrid1.Selected.Cells.Count > 0)
            {
                foreach (UltraGridCell gc in ultraGrid1.Selected.Cells)
                    gc.Row.Selected = true;
                return true;
            }
            else if (rightClickedCell != null)
            {
                rightClickedCell.Row.Selected = true;
                return true;
            }
            if (rightClickedRow != null)
            {
                rightClickedRow.Selected = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the FilePath value from the selected ultragrid rows
        /// </summary>
        /// <returns>a string[]</returns>
        internal string[] GetSelectedDataFilePath()
        {
            //gets the selected fields and then pulls the procedure guid to do a key search for the file path in location table
            string[] paths = new string[0];
            // Remote history maps the selected procedure GUIDs to paths through the location
            // table, which may set locationTableUpdated for the caller to handle.
            if (!IsLocal)
            {
                //query the procedure guid's from the selected rows
                string[] procIds = GetSelectedProcIDs(ultraGrid1);
                if (procIds != null && procIds.Length != 0)
                    paths = ProcedureHistoryAccessor.GetPathFromLocationTable(procIds);//returns the values ordered by seek time
            }
            else
            {
                // get the file path column
                int numSelectedRows = ultraGrid1.Selected.Rows.Count;
                if (numSelectedRows > 0)
                {
                    // Local history reads the "File Path" column. The array has one slot per
                    // selected row, in selection order, and a row with a null value leaves its
                    // slot null.
                    int fpIndex = ultraGrid1.DisplayLayout.Bands[0].Columns["File Path"].Index;

                    paths = new string[numSelectedRows];

                    // get the column values
                    for (int i = 0; i < numSelectedRows; i++)
                    {
                        if (ultraGrid1.Selected.Rows[i].Cells[fpIndex].Value != null)
                            paths[i] = ultraGrid1.Selected.Rows[i].Cells[fpIndex].Value.ToString();
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// Get the GUID column values from the selected rows
        /// </summary>
        /// <returns>a string</returns>
        private static string[] GetSelectedProcIDsFromRows(UltraGrid grid)
        {
            string[] procIDs = new string[0];

            // No selected rows gives an empty array.
            int numSelectedRows = grid.Selected.Rows.Count;
            if (numSelectedRows == 0)
                return procIDs;

            int guidIndex = grid.DisplayLayout.Bands[0].Columns["ProcedureGUID"].Index;

            // create our array to the number of selected rows
            procIDs = new string[numSelectedRows];

            // get the column values
            for (int i = 0; i < numSelectedRows; i++)
            {
                // A row with no cells or a null GUID leaves its slot null, so the array length
                // always equals the number of selected rows.
                if (grid.Selected.Rows[i].Cells.Count > 0)
                {
                    if (grid.Selected.Rows[i].Cells[guidIndex].Value != null)
                        procIDs[i] = grid.Selected.Rows[i].Cells[guidIndex].Value.ToString();
                }
            }
            return procIDs;
        }

        /// <summary>
        /// Get the GUID column values of the selected cells
        /// </summary>
        /// <returns>a string[]</returns>
        private static string[] GetSelectedProcIDsFromCells(UltraGrid grid)
        {
            string[] procIDs = new string[0];

            int numSelectedRows = grid.Selected.Cells.Count;
            if (numSelectedRows == 0)
                return procIDs;

            int guidIndex = grid.DisplayLayout.Bands[0].Columns["ProcedureGUID"].Index;

            // The dictionary removes duplicate rows, so three cells in rows 4, 4 and 7 give two
            // GUIDs.
            Dictionary<int, int> rowHash = new Dictionary<int, int>();

            foreach (UltraGridCell gc in grid.Selected.Cells)
                rowHash[gc.Row.Index] = 0;

            int[] rows = new int[rowHash.Keys.Count];
            rowHash.Keys.CopyTo(rows, 0);

            // create our array to the number of selected rows
            procIDs = new string[rows.Length];

            // get the column values
            for (int i = 0; i < rows.Length; i++)
            {
                // The row index from the dictionary is used to read the GUID cell from grid.Rows.
                procIDs[i] = grid.Rows[rows[i]].Cells[guidIndex].Value.ToString();
            }
            return procIDs;
        }

        /// <summary>
        /// Get the GUID column values from the selected rows, if rows not selected, use selected Rows Collection
        /// </summary>
        /// <returns>a string[]</returns>
        private static string[] GetSelectedProcIDs(UltraGrid grid)
        {
            // Selected rows take precedence over selected cells. With neither, an empty array is
            // returned.
            if (grid.Selected.Rows.Count > 0)
                return GetSelectedProcIDsFromRows(grid);
            else if (grid.Selected.Cells.Count > 0)
                return GetSelectedProcIDsFromCells(grid);
            else return new string[] { };
        }

        private static List<object> GetProcedureObjectes(string[] selectedFiles, bool returnString, bool preserveSampleINfo, bool instOffline, iiAccessor accessor)
        {
            List<object> procedures = new List<object>();
            // The result has one entry per path, in the same order as the paths.
            if (selectedFiles.Length != 0)
            {
                foreach (string path in selectedFiles)
                {
                    NGDataFileInfo dataFileInfo = new NGDataFileInfo();
                    // When the file's XML header can be read, the data file info is loaded from
                    // it. Otherwise it is built directly from the path.
                    string strDataFile = NGDataFileInfo.GetXmlHeaderInTriosFormat(path);
                    if (!string.IsNullOrEmpty(strDataFile))
                    {
                        dataFileInfo.LoadDataFile(strDataFile);
                    }
                    else
                        dataFileInfo = new NGDataFileInfo(path, true);

                    // The accessor attaches its calibration set to each procedure before it is
                    // copied.
                    accessor.SetCalibrationSetInProcedure(dataFileInfo.Procedure);

                    object procedureObject;
                    // As strings, kept sample information serializes the whole procedure for
                    // SelectedInstType, and otherwise the accessor's procedure-info XML is used.
                    // As objects, it is either the raw procedure or the accessor's procedure
                    // object.
                    if (returnString)
                    {
                        if (preserveSampleINfo)
                        {
                            procedureObject = dataFileInfo.Procedure;
                            procedureObject = iiAccessor.SerializeObjectToXmlString(procedureObject, SelectedInstType, false);
                        }
                        else
                            procedureObject = dataFileInfo.GetProcedureInfoXml(accessor);
                    }
                    else
                    {
                        procedureObject = preserveSampleINfo ? dataFileInfo.Procedure : dataFileInfo.GetProcedureObject(accessor);
                    }

                    // Objects are cloned for the target's offline state. Strings and nulls are
                    // added as they are.
                    if (procedureObject != null && !(procedureObject is string))
                        procedures.Add(iiAccessor.CloneProcedureObject(procedureObject, instOffline));
                    else
                        procedures.Add(procedureObject);
                }
            }
            return procedures;
        }

        private string GetCellTipText(UltraGridCell gCell)
        {
            string tt;
            // Test Type cells show the row's Segments text and Sample Name cells show its Signals
            // text, each titled with that column's caption. Any other cell gets an empty text,
            // which hides the tip, but still sets its own caption as the title.
            if (gCell.Column.Key == Resources.Fields__Test_Type_ && ultraGrid1.DisplayLayout.Bands[0].Columns.Contains(Resources.Fields__Segments_))
            {
                int index = ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Segments_].Index;
                tt = gCell.Row.Cells[index].Value as string;

                tooltipProvider.ToolTipTitle = ultraGrid1.DisplayLayout.Bands[0].Columns[index].Header.Caption;
            }
            else if (gCell.Column.Key == Resources.Fields__Sample_Name_ && ultraGrid1.DisplayLayout.Bands[0].Columns.Contains(Resources.Fields__Signals_))
            {
                int index = ultraGrid1.DisplayLayout.Bands[0].Columns[Resources.Fields__Signals_].Index;
                tt = gCell.Row.Cells[index].Value as string;

                tooltipProvider.ToolTipTitle = ultraGrid1.DisplayLayout.Bands[0].Columns[index].Header.Caption;
            }
            else
            {
                tt = string.Empty;
                tooltipProvider.ToolTipTitle = ultraGrid1.DisplayLayout.Bands[0].Columns[gCell.Column.Key].Header.Caption;
            }
            return tt;
        }

        #endregion Private Methods

        private void UpdateDataByDifferentHistorySource()
        {
            // The local connection is reopened before the type lookup, because
            // GetInstruemntTypeFromInstrumentDatabase queries through ProcedureHistoryAccessor.
            ProcedureHistoryAccessor.ConLocal = ProcedureHistoryAccessor.ConnectToLocal(ProcedureHistoryAccessor.LocalConnString, null);	// Connect to the instrument Serial no based on the local folder
            SelectedInstType = GetInstruemntTypeFromInstrumentDatabase(ProcedureHistoryAccessor.ConLocal, selectedInstSerialNo);

            // If the navigation form is open, its category list is rebuilt for the new source.
            HistoryNaviForm rfNaviForm = Application.OpenForms["HistoryNaviForm"] as HistoryNaviForm;
            if (rfNaviForm != null)
                rfNaviForm.CreateCategory();

            OnClickRefresh(null, EventArgs.Empty);

            // Local history reloads through DoSearch, which uses the current search text. Remote
            // history reloads through RefreshGrid.
            if (IsLocal)
            {
                //refresh not needed; since its done in Do Search.
                DoSearch();
            }
            else
            {
                RefreshGrid();
            }
        }

        public static string GetInstruemntTypeFromInstrumentDatabase(OleDbConnection localcnn, string instSerial)
        {
            // Single quotes in the serial number are doubled, and a null serial becomes an empty
            // string.
            string strSelect = String.Format("SELECT TOP 1 Signals FROM HISTORY A WHERE [SerialNo]='{0}'", (instSerial ?? string.Empty).Replace("'", "''"));
            try
            {
                DataTable dataTable = ProcedureHistoryAccessor.GetStoDataTable(strSelect);	// Set the Query results to the dataTable var

                if (dataTable != null && dataTable.Rows.Count == 1)
                {
                    string signals = dataTable.Rows[0].ItemArray[0] as string;
                    // "Delta T" in the signal list is tested before "Weight", so a row that has
                    // both is NGDSC.
                    if (signals != null && signals.IndexOf("Delta T") >= 0)
                        return "NGDSC";
                    if (signals != null && signals.IndexOf("Weight") >= 0)
                        return "NGTGA";
                    // A row with neither signal throws, and the catch reports it as notification
                    // 1108 and returns "Unknown". No row at all gives "Unknown" with no
                    // notification.
                    throw new NotImplementedException(Resources.TAHistoryView_GetInstruemntTypeFromInstrumentDatabase_Cannot_determine_the_instrument_type_);
                }
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1108, e.Message, e, false);
            }
            return "Unknown";
        }

        public void clearSearchTextEntry()
        {
            // The flag keeps OnSearchTextChanged from arming the timer while the box is cleared
            // from code.
            this.noSearchUpdate = true;
            this.toolStripTextBoxSearch.Text = "";
            this.noSearchUpdate = false;
        }

        private void SysnchronizationThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker thread. Local history has nothing to synchronize.
            if (!IsLocal)
            {
                // The argument must be a two-element array: element 0 the string passed to
                // SynchronizeData and element 1 the accessor to synchronize.
                object[] args = e.Argument as object[];
                if( args == null || args.Length != 2 )
                    return;

                iiAccessor accessor = args[1] as iiAccessor;

                if (accessor == null)
                {
                    return;
                }
                // retVal starts true, so a startup with no URL, or with no proxy registered for
                // it, counts as offline and nothing is synchronized.
                bool retVal = true;
                var uri = this.accessor.Startup.GetUrl();
                if (uri != null)
                {
                    ConnectionInfo connInfoFromUrl;
                    TAXmlRpcProxyBase.ConnInfo.TryGetValue(uri, out connInfoFromUrl);
                    if (connInfoFromUrl != null && connInfoFromUrl.Proxy != null)
                    {
                        retVal = connInfoFromUrl.Proxy.InstOffline;
                    }
                }

                if (accessor.Startup.InstOffline | retVal)          //redundant check necessary so that a disconnect thread can save any data
                    return;

                try
                {
                    try
                    {
                        ProcedureHistoryAccessor.SynchronizeData(args[0] as string, accessor);
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1045, "SysnchronizationThread_DoWork:" + ex.Message, ex, false);
                    }
                }
                finally
                {
                    // The running flag is reset after any synchronization attempt, even a failed
                    // one.
                    iiAccessor.syncThreadRunning = false;
                }
            }
        }

        /// <summary>
        /// The worker's percentage drives the navigation form's progress bar, when that form is
        /// open.
        /// </summary>
        private void SysnchronizationThreadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var rfNaviForm = Application.OpenForms[@"HistoryNaviForm"] as HistoryNaviForm;
            if (rfNaviForm != null) rfNaviForm.pgbSync.Value = e.ProgressPercentage;
        }

        private void InitialFormStyle(Control parent)
        {
            // set all double buffering etc
            SetStyle(ControlStyles.DoubleBuffer, true);
            // Double buffering with all painting done in WM_PAINT, plus a redraw on resize,
            // reduces flicker when the grid is repainted.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // With a parent, the form becomes a borderless child that fills the parent and is
            // added to its controls.
            if (parent != null)
            {
                SetTopLevel(false);
                FormBorderStyle = FormBorderStyle.None;
                Dock = DockStyle.Fill;
                parent.Controls.Add(this);
            }

            // save the default appearences so we can keep it after reset
            int index = 0;
            // The slot order here must match the order ResetToDefaultProperties reads.
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.Override.RowAlternateAppearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.Appearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.Override.CardAreaAppearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.Override.HeaderAppearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.Override.RowAppearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index++] = ultraGrid1.DisplayLayout.Override.RowSelectorAppearance.Clone() as Infragistics.Win.Appearance;
            defaultAppearences[index] = ultraGrid1.DisplayLayout.Override.SelectedRowAppearance.Clone() as Infragistics.Win.Appearance;
            return;
        }

        private void OnOpenUnarchivedFiles(object sender, EventArgs e)
        {
            int selectedRowCount = 0;
            bool fileOpeningLimitOverride = false;
            // With more than 20 unarchived rows the user chooses: Cancel stops, No lifts the cap,
            // and Yes keeps the cap.
            if (unArchivedCount > 20) //we must limit how many files we open so we don't freeze for a deadlock
            {
                DialogResult result = TAMessageBox.Show(MainApp.App.MainForm, Resources.DialogBoxOpeningFilesTitle, Resources.DialogBoxErrorOpeningFiles, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,() => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ExperimentHistory_TAHistoryView_PromptDialogBoxErrorOpeningFiles());
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.No)
                {
                    fileOpeningLimitOverride = true;
                }
            }
            
            // Rows are selected exactly when they are bold, that is, when their .dsk file exists,
            // and non-bold rows are deselected as the loop passes them.
            foreach (UltraGridRow row in ultraGrid1.DisplayLayout.Rows) //read in order
            {
                row.Selected = row.Appearance.FontData.Bold == DefaultableBoolean.True; //will do a color comparison if that isn't right
                if (row.Selected)
                {
                    selectedRowCount++;
                }
                // The check runs after the increment, so with the cap in force the loop stops at
                // the 21st bold row; for example, 25 bold rows and Yes open 21 files.
                if (selectedRowCount > 20 && !fileOpeningLimitOverride)
                {
                    break;
                }
            }
            // Only bold rows lead to opening, through the same path as Open in Results Pane.
            if(selectedRowCount > 0)
                OpenInResultsPaneClick(openInResultsPane, EventArgs.Empty);
        }

        private void TAHistoryViewVisibleChanged(object sender, EventArgs e)
        {
            // Check if this form just received ownership and is becoming visible
            if (this.Visible && !historyViewed)
            {
                // The first time the view becomes visible it is refreshed and styled, and
                // historyViewed stops this from repeating. After that, showing the view again only
                // re-runs a pending search.
                OnClickRefresh(null, EventArgs.Empty);
                ShowUnarchivedRowsInBold();
                historyViewed = true;
            }
            else if (this.Visible && toolStripTextBoxSearch.Text != "")
            {
                DoSearch();
            }
        }

        private void OnOfflineFilterChanged(object sender, EventArgs e)
        {
            // The full query is run again with the new type clause added by
            // SetQueryResultsBySQLString.
            SetQueryResultsBySQLString(ProcedureHistoryAccessor.GetLocalSelectAllString(SelectedInstSerialNo));
            // The layout is saved while LayoutFilePath still names the previous type's file.
            // InitialUltraGrid then switches to the new type's file and loads it.
            SaveLayout();
            InitialUltraGrid();
        }

        private void UltraGrid1AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            // Rows brought into view by scrolling are styled here, since ShowUnarchivedRowsInBold
            // handles only visible rows.
            ShowUnarchivedRowsInBold();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The user's layout is saved when the form is disposed, while the grid still
                // exists.
                SaveLayout();
                components.Dispose();
            }
            // The static event would otherwise keep a reference to this form, so it is removed on
            // every Dispose call.
            ProcedureHistoryAccessor.HistorySynchronized -= ProcedureHistoryAccessor_HistorySynchronized;
            base.Dispose(disposing);
        }

    }
}
