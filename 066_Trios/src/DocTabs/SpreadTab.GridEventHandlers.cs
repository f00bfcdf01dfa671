/*
 * Mouse, keyboard, layout and print events of the spreadsheet tab's results grid and events grid
 * are handled here, and each is turned into selection changes, cell editing, comment editing or
 * calls to open other application windows. Double-clicks and right-clicks are hit-tested against
 * the grid's UI elements, with cells checked before column headers and row selectors. The two
 * layout handlers share column-width and key-mapping setup, and instance flags make sure the
 * one-time key mapping is added only once per grid. ReloadData discards analyses tied to the
 * current zone inside a document transaction before restoring the zone's original points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Utils;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.DocTabs
{
    public partial class SpreadTab : ResultsTabBase, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter,
        IHasPointData,
        ITextExportSupport, Trios.Spreadsheet.ISpreadsheet, Trios.Spreadsheet.ISpreadsheetStatistics, IHasResultsLog, Trios.Spreadsheet.ISpreadsheetResultsLog, IZoneVariableList, CalroVex.RibbonSupport.ICmdConsumerExtended, CalroVex.Utils.ICmdConsumer, IViewInitialized, CalroVex.Common.RenmeDor.PyThunk.ISpreadsheetHelper
    {
        /// <summary>
        /// Re-applies the tooltip only when the control, text or mouse position differs from the
        /// cached values, so repeated mouse events with the same values do not reset the tip each
        /// time.
        /// </summary>
        private void SetToolTipCache(System.Windows.Forms.Control c, string tipText, MouseEventArgs e)
        {
            if (c != _lastTipControl || _lastTipText != tipText || _lastTipPoint != e.Location)
            {
                _lastTipText = tipText;
                _lastTipControl = c;
                _lastTipPoint = e.Location;
                tipError.SetToolTip(_lastTipControl, _lastTipText);
            }
        }

        /// <summary>
        /// Empties the cache and removes every tooltip from tipError, so the next SetToolTipCache
        /// call with a real control is seen as a change and sets the tip again.
        /// </summary>
        private void FlushToolTipCache()
        {
            _lastTipText = "";
            _lastTipPoint = new System.Drawing.Point();
            _lastTipControl = null;
            tipError.RemoveAll();
        }

        #region Event handlers

        #region Grid event handlers

        /// <summary>
        /// Hit-tests the double-click position and dispatches by what was hit: a cell first, then a
        /// column header, then a row selector; a click on none of these does nothing.
        /// </summary>
        private void resultsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Infragistics.Win.UIElement element = this.ResultsGridWithThreadCheck.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));

            if (null == element)
            {
                return;
            }

            // The cell comes from the element's context, while header and row selector are found
            // among the element's ancestors, because the clicked element may be an image or text
            // inside them.
            UltraGridCell cell = element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) as Infragistics.Win.UltraWinGrid.UltraGridCell;
            Infragistics.Win.UltraWinGrid.HeaderUIElement headerElement = element.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.HeaderUIElement)) as Infragistics.Win.UltraWinGrid.HeaderUIElement;
            Infragistics.Win.UltraWinGrid.RowSelectorUIElement rowElement = element.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.RowSelectorUIElement)) as Infragistics.Win.UltraWinGrid.RowSelectorUIElement;

            if (null != cell)
            {
                DoubleClickCell(cell);
            }
            else if (null != headerElement)
            {
                DoubleClickColumn(element, headerElement, e.Location);
            }
            else if (null != rowElement)
            {
                DoubleClickRow(element, rowElement, e.Location);
            }
        }
        
        /// <summary>
        /// Returns a column object only when exactly one column is selected; with no column,
        /// several columns, or only cells or rows selected, the result is null.
        /// </summary>
        private object GetSelectedObject()
        {
            object obj = null;
            if (IsColumnSelected)
            {
                if (ResultsGridWithThreadCheck.Selected.Columns.Count == 1)
                {
                    obj = Trios.Spreadsheet.TASpreadsheetTextData.GetColumn(ResultsGridWithThreadCheck.Selected.Columns[0]);
                }
            }

            return obj;
        }

        private bool IsColumnSelected
        {
            get { return this.ResultsGridWithThreadCheck.Selected.Columns.Count > 0; }
        }

        private bool IsRowSelected
        {
            get { return this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0; }
        }

        /// <summary>
        /// When the grid performs its LastCellInGrid action, the active cell is moved to the
        /// second-to-last row in the last data column; for example, with 10 rows it lands on row
        /// index 8.
        /// </summary>
        private void grid_AfterPerformAction(object sender, AfterUltraGridPerformActionEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid grid = sender as Infragistics.Win.UltraWinGrid.UltraGrid;
            if (e.UltraGridAction == Infragistics.Win.UltraWinGrid.UltraGridAction.LastCellInGrid)
            {
                grid.ActiveCell = grid.Rows[grid.Rows.Count - 2].Cells[DataColumnMax(grid)];
            }
        }

        /// <summary>
        /// Delete removes whole rows when any row is selected and otherwise calls Delete for the
        /// selected cells; Escape clears cell, row and column selections together.
        /// </summary>
        private void resultsGrid_KeyUp(object sender, KeyEventArgs e)
        {
            HandleHomeAndEndKeys(e, this.ResultsGridWithThreadCheck);
            if (e.KeyCode == Keys.Delete)
            {
                if (this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0)
                {
                    DeleteRow();
                }
                else // assume Cell(s)
                {
                    Delete();
                }

                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape && null != this.ResultsGridWithThreadCheck && null != this.ResultsGridWithThreadCheck.Selected)
            {
                this.ResultsGridWithThreadCheck.Selected.Cells.Clear();
                this.ResultsGridWithThreadCheck.Selected.Rows.Clear();
                this.ResultsGridWithThreadCheck.Selected.Columns.Clear();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Home and End jump the active cell to the first or last row of its current column, but
        /// only outside edit mode and without Alt or Ctrl, so editing keys and modified shortcuts
        /// keep their normal meaning.
        /// </summary>
        private static void HandleHomeAndEndKeys(KeyEventArgs e, UltraGrid grid)
        {
            if (null != grid.ActiveCell && !grid.ActiveCell.IsInEditMode && !e.Alt && !e.Control)
            {
                if (e.KeyCode == Keys.Home)
                {
                    grid.ActiveCell = grid.Rows[0].Cells[grid.ActiveCell.Column.Index];
                }
                else if (e.KeyCode == Keys.End)
                {
                    grid.ActiveCell = grid.Rows[grid.Rows.Count - 1].Cells[grid.ActiveCell.Column.Index];
                }
            }
        }

        /// <summary>
        /// Delete is marked handled on key-down so the grid does not act on it itself; the actual
        /// deletion runs in resultsGrid_KeyUp.
        /// </summary>
        private void resultsGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typed characters are left to the grid, which starts editing the active cell with them;
        /// the keys this tab acts on are handled on key-down and key-up.
        /// </summary>
        private void resultsGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Sets grid-wide appearance and key mappings, widens columns whose captions do not fit,
        /// then adds the value-state appearances and the statistics summary footer caption.
        /// </summary>
        private void resultsGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Appearance.BackColor = SystemColors.Window;
            e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Default;
            e.Layout.Override.TipStyleHeader = TipStyle.Hide;
            this.ResultsGridWithThreadCheck.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            SetRowSelectorWidth(this.ResultsGridWithThreadCheck);
            e.Layout.Override.HeaderAppearance.ImageVAlign = VAlign.Top;
            e.Layout.Override.HeaderAppearance.ImageHAlign = HAlign.Left;
            e.Layout.Override.CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            // The flag is passed before it is set, so the Return mapping is added on the first
            // layout initialisation only and later calls do not add duplicates.
            InitializeGridKeyMappings(this.ResultsGridWithThreadCheck, _resultsGridAlreadyInitialized);
            _resultsGridAlreadyInitialized = true;

            // One Graphics object from the grid is reused to measure every header caption in the
            // loop and is disposed afterwards.
            using (Graphics gfx = this.ResultsGridWithThreadCheck.CreateGraphics())
            {
                // The loop includes DataColumnMax itself, so it covers data columns 0 through the
                // last data column.
                for (int i = 0; i <= DataColumnMax(this.ResultsGridWithThreadCheck); i++)
                {
                    this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].CellAppearance.TextVAlign = VAlign.Middle;
                    this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].CellAppearance.TextHAlign = HAlign.Right;

                    Infragistics.Win.UltraWinGrid.ColumnHeader header = this.ResultsGridWithThreadCheck.Rows[0].Cells[i].Column.Header;
                    if (header != null)
                    {
                        string str = header.Caption;
                        System.Drawing.Size headerSize = header.SizeResolved;
                        System.Drawing.SizeF size = RichTextHandler.Measure(gfx, str, 0, Rectangle.Empty, RichTextProcessingStates.None, this.ResultsGridWithThreadCheck.Font).RotatedSize;
                        // A column is widened only when the measured caption exceeds three
                        // quarters of the header width; the new width is the caption width plus a
                        // quarter of the old header width. For a 100-pixel header and a 90-pixel
                        // caption, 90 > 75, so the width becomes 115; a 70-pixel caption leaves it
                        // unchanged.
                        if ((double)headerSize.Width * 0.75 < size.Width)
                        {
                            this.ResultsGridWithThreadCheck.Rows[0].Cells[i].Column.Width = (int)(size.Width + (double)headerSize.Width * 0.25);
                        }
                    }
                }
            }

            UpdatePreferences();

            // Named appearances are created here so cells can refer to them by name when showing
            // their stored-value state images.
            CreateCellAppearances(e);

            UltraGridBand band = this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0];
            band.SummaryFooterCaption = Trios.Properties.Resources.SpreadsheetStatisticsCaption;
            band.Override.SummaryFooterAppearance.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Registers one appearance for each value state the grid can show: not stored, variable,
        /// modified, and variable together with modified.
        /// </summary>
        private void CreateCellAppearances(InitializeLayoutEventArgs e)
        {
            // Add cell appearances for all combinations we need to display
            AddCellAppearance(e, ResultsValueStoredFlags.NotStored);
            AddCellAppearance(e, ResultsValueStoredFlags.Variable);
            AddCellAppearance(e, ResultsValueStoredFlags.Modified);
            AddCellAppearance(e, ResultsValueStoredFlags.Variable | ResultsValueStoredFlags.Modified);
        }

        /// <summary>
        /// The appearance name and image both come from SpreadsheetImageCache for the same flags,
        /// so a name always matches its image; an existing name is left alone, which keeps repeated
        /// layout initialisation from adding duplicates.
        /// </summary>
        private void AddCellAppearance(InitializeLayoutEventArgs e, ResultsValueStoredFlags cellState)
        {
            ResultsValueFlags storedFlags = new ResultsValueFlags();
            storedFlags.SetFlag(cellState);

            string cellStateName = Trios.Spreadsheet.SpreadsheetImageCache.Instance.GetValueAppearanceName(storedFlags);
            if (!e.Layout.Appearances.Exists(cellStateName))
            {
                Infragistics.Win.Appearance appearance = e.Layout.Appearances.Add(cellStateName);
                appearance.Image = Trios.Spreadsheet.SpreadsheetImageCache.Instance.GetValueImage(storedFlags);
            }
        }

        /// <summary>
        /// Adds a Return mapping that moves to the cell below while editing, and redirects the
        /// first Home and End mappings found for the given state to the first and last row of the
        /// grid.
        /// </summary>
        private static void InitializeGridKeyMappings(UltraGrid grid, bool isInitialized)
        {
            KeyActionMappingBase[] map = grid.KeyActionMappings.GetActionMappings(Keys.Return, 0L, 0);
            if (null != map)
            {
            }

            // Key mappings live on the grid and survive re-initialising the layout, so the Return
            // mapping must only be added once per grid.
            if (!isInitialized)
            {
                GridKeyActionMapping mapping = new GridKeyActionMapping(Keys.Return,
                                                                        UltraGridAction.BelowCell,
                                                                        0,
                                                                        UltraGridState.InEdit,
                                                                        0,
                                                                        0);
                grid.KeyActionMappings.Add(mapping);
            }

            map = grid.KeyActionMappings.GetActionMappings(Keys.Home, 1L, 0);
            // Only the first mapping returned is changed; when none exists for Home with this
            // state, the default behaviour is kept.
            if (null != map)
            {
                map[0].ActionCode = UltraGridAction.FirstRowInGrid;
            }

            map = grid.KeyActionMappings.GetActionMappings(Keys.End, 1L, 0);
            if (null != map)
            {
                map[0].ActionCode = UltraGridAction.LastRowInGrid;
            }
        }

        /// <summary>
        /// Applies the same appearance, key mapping and caption-based column widening as
        /// resultsGrid_InitializeLayout, using the events grid and its own initialised flag, but
        /// adds no value-state appearances or summary footer.
        /// </summary>
        private void eventsGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Appearance.BackColor = SystemColors.Window;
            e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Default;
            e.Layout.Override.TipStyleHeader = TipStyle.Hide;
            this.EventsGridWithThreadCheck.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            SetRowSelectorWidth(this.EventsGridWithThreadCheck);
            e.Layout.Override.HeaderAppearance.ImageVAlign = VAlign.Top;
            e.Layout.Override.HeaderAppearance.ImageHAlign = HAlign.Left;
            e.Layout.Override.CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            // A separate flag from the results grid is used because each grid has its own key
            // mapping collection.
            InitializeGridKeyMappings(this.EventsGridWithThreadCheck, _eventsGridAlreadyInitialized);
            _eventsGridAlreadyInitialized = true;

            using (Graphics gfx = this.EventsGridWithThreadCheck.CreateGraphics())
            {
                for (int i = 0; i <= DataColumnMax(this.EventsGridWithThreadCheck); i++)
                {
                    this.EventsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].CellAppearance.TextVAlign = VAlign.Middle;
                    this.EventsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[i].CellAppearance.TextHAlign = HAlign.Right;

                    Infragistics.Win.UltraWinGrid.ColumnHeader header = this.EventsGridWithThreadCheck.Rows[0].Cells[i].Column.Header;
                    if (header != null)
                    {
                        string str = header.Caption;
                        System.Drawing.Size headerSize = header.SizeResolved;
                        System.Drawing.SizeF size = RichTextHandler.Measure(gfx, str, 0, Rectangle.Empty, RichTextProcessingStates.None, this.EventsGridWithThreadCheck.Font).RotatedSize;
                        // Uses the same rule as the results grid: widen to caption width plus a
                        // quarter of the header width when the caption exceeds three quarters of
                        // it.
                        if ((double)headerSize.Width * 0.75 < size.Width)
                        {
                            this.EventsGridWithThreadCheck.Rows[0].Cells[i].Column.Width = (int)(size.Width + (double)headerSize.Width * 0.25);
                        }
                    }
                }
            }

            UpdatePreferences();
        }

        /// <summary>
        /// Reads and writes the shared GridSettings value directly; no grid refresh is triggered
        /// here.
        /// </summary>
        public bool ShowBlankRowsAndColumns
        {
            get { return GridSettings.SpreadsheetShowBlankRowsAndColumns; }
            set { GridSettings.SpreadsheetShowBlankRowsAndColumns = value; }
        }

        /// <summary>
        /// The colour is held by the singleton SpreadsheetImageCache, so changing it affects every
        /// grid that draws images from that cache.
        /// </summary>
        public Color ModifiedFlashColor
        {
            get { return Trios.Spreadsheet.SpreadsheetImageCache.Instance.ModifiedFlashColor; }
            set
            {
                Trios.Spreadsheet.SpreadsheetImageCache.Instance.ModifiedFlashColor = value;
                // Column headers are regenerated with the cache reset so header images are redrawn
                // in the new colour; then the grid contents are regenerated for the cell images.
                if (null != _resultsGridData)
                {
                    _resultsGridData.RegenerateColumnHeaders(Trios.Spreadsheet.TASpreadsheetTextData.DoResetCache.Yes);
                }
                RegenerateGridContents();
            }
        }

        /// <summary>
        /// Sets images to fit within their cells and turns on per-pixel alpha blending with a full
        /// alpha level of 255, so rows, headers and cells draw fully opaque.
        /// </summary>
        public void UpdatePreferences()
        {
            this.ResultsGridWithThreadCheck.DisplayLayout.Appearance.ImageBackgroundOrigin = Infragistics.Win.ImageBackgroundOrigin.OwnerAppearance;
            this.ResultsGridWithThreadCheck.DisplayLayout.Appearance.ImageBackgroundStyle = Infragistics.Win.ImageBackgroundStyle.FitWithinCell;

            this.ResultsGridWithThreadCheck.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.PerPixelAlpha;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.AlphaLevel = 255;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.HeaderAppearance.AlphaLevel = 255;
            this.ResultsGridWithThreadCheck.DisplayLayout.Override.CellAppearance.AlphaLevel = 255;
        }

        /// <summary>
        /// Right-click picks the item under the mouse before a context menu is used, but keeps an
        /// existing selection when the clicked cell is already part of it.
        /// </summary>
        private void resultsGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Infragistics.Win.UIElement element = this.ResultsGridWithThreadCheck.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
                if (null == element)
                {
                    return;
                }

                UltraGridCell cell = element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) as Infragistics.Win.UltraWinGrid.UltraGridCell;
                if (null != cell)
                {
                    // A cell counts as already selected when it is in the selected cells, in a
                    // selected row, or in a selected column; only otherwise is the selection
                    // replaced by that single cell.
                    if (!this.ResultsGridWithThreadCheck.Selected.Cells.Contains(cell))
                    {
                        // Only update selection on a R-Mouse button if the item isn't already part of the selection.

                        bool alreadySelected = false;

                        // Rows are compared by index so a cell inside a selected row keeps a
                        // multi-row selection intact.
                        int cellRow = cell.Row.Index;
                        foreach (UltraGridRow row in this.ResultsGridWithThreadCheck.Selected.Rows)
                        {
                            if (row.Index == cellRow)
                            {
                                alreadySelected = true;
                                break;
                            }
                        }
                        if (!alreadySelected)
                        {
                            int cellColumn = cell.Column.Index;
                            foreach (Infragistics.Win.UltraWinGrid.ColumnHeader header in this.ResultsGridWithThreadCheck.Selected.Columns)
                            {
                                if (header.Column.Index == cellColumn)
                                {
                                    alreadySelected = true;
                                    break;
                                }
                            }
                        }

                        if (!alreadySelected)
                            SelectCell(cell);
                    }
                }

                // Header and row selector checks run after the cell check; a hit on either selects
                // that column or row through the helpers below.
                Infragistics.Win.UltraWinGrid.HeaderUIElement headerElement = element.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.HeaderUIElement)) as Infragistics.Win.UltraWinGrid.HeaderUIElement;
                if (null != headerElement)
                {
                    SelectColumn(headerElement);
                }

                Infragistics.Win.UltraWinGrid.RowSelectorUIElement rowElement = element.GetAncestor(typeof(Infragistics.Win.UltraWinGrid.RowSelectorUIElement)) as Infragistics.Win.UltraWinGrid.RowSelectorUIElement;
                if (null != rowElement)
                {
                    SelectRow(rowElement);
                }
            }
        }

        /// <summary>
        /// Clears other selections only when the row is not already selected, so right-clicking one
        /// row of a multi-row selection keeps the whole selection.
        /// </summary>
        private void SelectRow(Infragistics.Win.UltraWinGrid.RowSelectorUIElement rowElement)
        {
            if (!rowElement.Row.Selected)
            {
                ClearGridSelections();
                rowElement.Row.Selected = true;
            }
        }

        /// <summary>
        /// Like SelectRow, an already selected header leaves the current column selection
        /// unchanged.
        /// </summary>
        private void SelectColumn(Infragistics.Win.UltraWinGrid.HeaderUIElement headerElement)
        {
            if (!headerElement.Header.Selected)
            {
                ClearGridSelections();
                headerElement.Header.Selected = true;
            }
        }

        /// <summary>
        /// Like SelectRow, an already selected cell leaves the current cell selection unchanged.
        /// </summary>
        private void SelectCell(Infragistics.Win.UltraWinGrid.UltraGridCell cell)
        {
            if (!cell.Selected)
            {
                ClearGridSelections();
                cell.Selected = true;
            }
        }

        /// <summary>
        /// Clears all three selection kinds so exactly one kind of selection remains after the
        /// Select helpers set theirs.
        /// </summary>
        private void ClearGridSelections()
        {
            this.ResultsGridWithThreadCheck.Selected.Cells.Clear();
            this.ResultsGridWithThreadCheck.Selected.Rows.Clear();
            this.ResultsGridWithThreadCheck.Selected.Columns.Clear();
        }

        /// <summary>
        /// A double-click on a header image edits the column comments only when the image under the
        /// mouse is the comment image; other header image types do nothing, and a click outside an
        /// image opens the properties window.
        /// </summary>
        private void DoubleClickColumn(Infragistics.Win.UIElement element, Infragistics.Win.UltraWinGrid.HeaderUIElement headerElement, System.Drawing.Point mouseLocation)
        {
            Infragistics.Win.ImageUIElement imageElement = element as ImageUIElement;
            if (null != imageElement)
            {
                // single image per column in header - determine located
                Trios.Spreadsheet.SpreadsheetImageCache.ColumnImageTypes on = _resultsGridData.GetColumnImageType(imageElement, headerElement, mouseLocation.X);
                if (on == Trios.Spreadsheet.SpreadsheetImageCache.ColumnImageTypes.Comment)
                {
                    EditColumnComments(headerElement.Header);
                }
            }
            else
            {
                EuphylliaAppWrap.Instance.ShowProperties();
            }
        }

        /// <summary>
        /// A row selector image is handled by DoubleClickRowImage; elsewhere on the row selector
        /// the properties window is shown.
        /// </summary>
        private void DoubleClickRow(Infragistics.Win.UIElement element, Infragistics.Win.UltraWinGrid.RowSelectorUIElement rowElement, System.Drawing.Point mouseLocation)
        {
            Infragistics.Win.ImageUIElement imageElement = element as ImageUIElement;

            if (null != imageElement)
            {
                DoubleClickRowImage(imageElement, rowElement, mouseLocation);
            }
            else
            {
                EuphylliaAppWrap.Instance.ShowProperties();
            }
        }

        /// <summary>
        /// The X position is passed relative to the image's left edge to find which image was
        /// clicked; for an image starting at x 20 and a click at x 35, the offset is 15. Comment,
        /// point data and image types each open their own editor or window, and any other type does
        /// nothing.
        /// </summary>
        private void DoubleClickRowImage(ImageUIElement imageElement, RowSelectorUIElement rowElement, System.Drawing.Point mouseLocation)
        {
            Trios.Spreadsheet.SpreadsheetImageCache.RowImageTypes type = _resultsGridData.GetRowImageType(imageElement, rowElement, mouseLocation.X - imageElement.Rect.Left);
            if (type == Trios.Spreadsheet.SpreadsheetImageCache.RowImageTypes.Comment)
            {
                EditRowComments(rowElement.Row.Index);
            }
            else if (type == Trios.Spreadsheet.SpreadsheetImageCache.RowImageTypes.PointData)
            {
                EuphylliaAppWrap.Instance.ShowPointGraphWindow();
            }
            else if (type == Trios.Spreadsheet.SpreadsheetImageCache.RowImageTypes.Image)
            {
                EuphylliaAppWrap.Instance.ShowCameraWindow();
            }
        }

        private void DoubleClickCell(UltraGridCell cell)
        {
            EditValue(cell);
        }

        /// <summary>
        /// Edits only when exactly one cell is selected and grid data exists; otherwise nothing
        /// happens.
        /// </summary>
        private void EditValue()
        {
            if (this.ResultsGridWithThreadCheck.Selected.Cells.Count == 1 && null != _resultsGridData)
            {
                EditValue(this.ResultsGridWithThreadCheck.Selected.Cells[0]);
            }
        }

        /// <summary>
        /// Editing needs a spreadsheet column for the cell's column index; without one nothing
        /// happens, and with one that CanEditCell rejects an error beep is given instead of
        /// entering edit mode.
        /// </summary>
        private void EditValue(UltraGridCell cell)
        {
            if (null != _resultsGridData && null != cell)
            {
                Trios.Spreadsheet.SpreadsheetColumn column = _resultsGridData.GetColumn(cell.Column.Index);
                if (null != column)
                {
                    if (CanEditCell(cell))
                    {
                        // The cell must be made active first because EnterEditMode acts on the
                        // active cell.
                        this.ResultsGridWithThreadCheck.ActiveCell = cell;
                        this.ResultsGridWithThreadCheck.PerformAction(UltraGridAction.EnterEditMode);
                    }
                    else
                    {
                        Beeper.Beep(Beeper.Type.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Needs grid data with results and a zone; after a Yes answer it removes analyses on this
        /// zone, restores the zone's original points, makes the file data consistent and logs the
        /// reload, all within one document transaction.
        /// </summary>
        private void ReloadData()
        {
            if (null != _resultsGridData && null != _resultsGridData.Results && null != _resultsGridData.Results.Zone)
            {
                // The lambda supplies the answer from the registered default result provider for
                // this prompt; anything but Yes leaves the data untouched.
                if (TAMessageBox.Show(EuphylliaAppWrap.Instance.MainForm, Trios.Properties.Resources.SpreadsheetReloadDataTitle,
                                    Trios.Properties.Resources.SpreadsheetReloadData,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                	                                  () => { return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_SpreadTab_PromptSpreadsheetReloadData(); }) == DialogResult.Yes)
                {
                    using (Transaction transact = Transaction.On(base.Doc))
                    {
                        // The analysis is pointing to the original input zone data, but the
                        // RestorePoints() will create a new IResultsZoneMain, so we need to
                        // delete any analyses after getting the Input Zone ID
                        Guid inputZoneId = _resultsGridData.Results.Zone.Id;
                        foreach (IAppViewSettings views in base.Doc.Views)
                        {
                            if (views is IAnalysisAppViewSettings)
                            {
                                // The ids are copied into a new list, so the loop walks a snapshot
                                // even if RemoveAnalysis changes the view's ModelIds.
                                var viewSettingsModelIds = new List<Guid>(((IAnalysisAppViewSettings)views).ModelIds);
                                foreach (Guid modelId in viewSettingsModelIds)
                                {
                                    // Only documents that are IAnalysisDoc can look up analyses;
                                    // for other documents no analysis is removed.
                                    IAnalysisDoc doc = base.Doc as IAnalysisDoc;
                                    if (doc != null)
                                    {
                                        AnalysisModel model = doc.GetAnalysis(modelId);
                                        if (model.InputZoneId == inputZoneId)
                                        {
                                            // Analyses are only removed through views that are
                                            // IAnalyseableView; other views keep their model ids.
                                            if (views.PhysicalView is IAnalyseableView)
                                            {
                                                ((IAnalyseableView)views.PhysicalView).RemoveAnalysis(modelId);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Get the original IResultsZoneMain back.
                        _resultsGridData.Results.Zone.RestorePoints();

                        // Consistency is only restored when the results file supports
                        // IResultsFileDataLoad; other file types skip this step.
                        IResultsFileDataLoad resultsData = _resultsGridData.Results.File as IResultsFileDataLoad;
                        if (null != resultsData)
                        {
                            resultsData.MakeDataConsistent(_resultsGridData.Results);
                        }

                        // The log record is written inside the transaction, after the data has
                        // been restored.
                        AddResultsLogRecord(CalroVex.CommonComponents.ResultsHandler.ResultsLog.ResultsLogItemType.Information, (ushort)LogContent.DataReloaded, Trios.Properties.Resources.ResultsLogDataReloaded);
                    }
                }
            }
        }

        /// <summary>
        /// Prints all pages with a bold 14-point header showing the document's display name and, on
        /// a second line, the zone name, plus a right-aligned footer from resources.
        /// </summary>
        private void resultsGrid_InitializePrint(object sender, CancelablePrintEventArgs e)
        {
            e.PrintDocument.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
            e.DefaultLogicalPageLayoutInfo.PageHeader = _hostDocument.DisplayFileName() + "\n" + _resultsGridData.Results.Zone.Name;
            e.DefaultLogicalPageLayoutInfo.PageHeaderHeight = 60;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextHAlign = HAlign.Left;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.TextVAlign = VAlign.Top;
            e.DefaultLogicalPageLayoutInfo.PageHeaderAppearance.FontData.SizeInPoints = 14f;
            e.DefaultLogicalPageLayoutInfo.PageFooterHeight = 20;
            e.DefaultLogicalPageLayoutInfo.PageFooter = Trios.Properties.Resources.SpreadsheetPageFooter;
            e.DefaultLogicalPageLayoutInfo.PageFooterAppearance.TextHAlign = HAlign.Right;
        }

        #endregion
        #endregion
    }
}
