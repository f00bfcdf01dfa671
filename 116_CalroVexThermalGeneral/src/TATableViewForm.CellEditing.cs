/*
 * Event handling and helpers for the table view's grid. The code keeps a selection frame over the
 * selected cells of one row, controls which rows become active, and sets the grid's layout and
 * colours. It also turns keystrokes into cell moves and edit mode, and responds when a cell's
 * drop-down list closes. RelocateSelectionsFrame creates the hidden panel and the frame it holds
 * the first time it runs, then hands off to UpdateFilldownFrames. That method rebuilds the shared
 * _sortedCellsSelection list and sizes the panel from the cells' on-screen rectangles.
 * HideSelectionsFrame is called around editing and drop-downs. OnAfterCellListCloseUp relies on
 * _accessor.procedureGUIDs being indexed by grid row index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Appearance = Infragistics.Win.Appearance;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using System.Drawing;

using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.Misc;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public partial class TATableViewForm : Form, ITATableView
    {
        #region Event handlers
        /// <summary>
        /// Only the first call creates the panel and frame, adds the panel to the grid's controls
        /// and starts it hidden; every call then recomputes the frame from the current selection.
        /// </summary>
        public void RelocateSelectionsFrame()
        {
            if (_hiddenPanel == null)
            {
                _hiddenPanel = new HiddenPanel();
                // The frame draws over the grid (its background control) and is tied to the panel,
                // whose bounds in grid client coordinates are what UpdateFilldownFrames adjusts.
                _selectionFrame = new TATransparentFrame(null) { BackgroundControl = ultraGrid1, AttachedHiddenPanel = _hiddenPanel };
                this.ultraGrid1.Controls.Add(_hiddenPanel);
                _hiddenPanel.Click += OnHiddenPaneClick;
                _hiddenPanel.Visible = false;
                HideSelectionsFrame(false);
            }
            UpdateFilldownFrames();
        }
        /// <summary>
        /// A click on the hidden panel, which covers the selected cells, hides the frame and starts
        /// editing the grid's active cell.
        /// </summary>
        private void OnHiddenPaneClick(object sender, EventArgs e)
        {
            HideSelectionsFrame(true);
            EnterEditMode(ultraGrid1);
        }
        /// <summary>
        /// The frame always covers one row. Runs of adjacent visible positions are found, and the
        /// panel spans from the left edge of the first run to the right edge of the last, including
        /// any gaps.
        /// </summary>
        internal void UpdateFilldownFrames()
        {
            HideSelectionsFrame(false);
            // Mark the active cell.
            Infragistics.Win.UltraWinGrid.SelectedCellsCollection selectedCell = ultraGrid1.Selected.Cells;
            // With no selected cells, only the active cell is marked, and only while it has a UI
            // element; otherwise the frame is hidden.
            if (selectedCell.Count == 0)
            {
                if (ultraGrid1.ActiveCell == null)
                    return;
                bool retVal = (ultraGrid1.ActiveCell.GetUIElement() != null) ? true : false;
                if (retVal)
                    SetSelectionCoverCell(ultraGrid1.ActiveCell);
                HideSelectionsFrame(!retVal);

                return;
            }
            // The row of the first selected cell wins. A selected cell in any other row is
            // deselected, and the cell in the same column of this row is selected in its place.
            int selectedRow = selectedCell[0].Row.Index;
            int min = _table.Columns.Count - 1;
            int max = -1;
            _sortedCellsSelection = new List<int>();
            // Need to make sure all selection are in the same row.
            foreach (Infragistics.Win.UltraWinGrid.UltraGridCell selCell in selectedCell)
            {
                Infragistics.Win.UltraWinGrid.UltraGridCell tmpCell = selCell;
                if (tmpCell.Row.Index != selectedRow)
                {
                    tmpCell.Selected = false;
                    tmpCell = ultraGrid1.Rows[selectedRow].Cells[tmpCell.Column.Index];
                    tmpCell.Selected = true;
                }
                if (tmpCell.Column.Header.VisiblePosition < min)
                    min = tmpCell.Column.Header.VisiblePosition;

                if (tmpCell.Column.Header.VisiblePosition > max)
                    max = tmpCell.Column.Header.VisiblePosition;
                // Visible positions are stored, not column indexes, so the runs follow what the
                // user sees after columns are reordered; a duplicate position ends the current run
                // and starts a new one.
                _sortedCellsSelection.Add(tmpCell.Column.Header.VisiblePosition);
            }
            _sortedCellsSelection.Sort();
            List<Rectangle> selBound = new List<Rectangle>();
            Rectangle initialBounds = new Rectangle();
            // n marks the start of a run and is only advanced by n = i. The inner loop always
            // consumes at least the first element, so the loop moves forward. Example: positions
            // [2,3,5] give run 2–3 and then run 5.
            for (int n = 0; n < _sortedCellsSelection.Count;)
            {
                int start = -1;
                Rectangle bounds = new Rectangle();

                int i = n;
                for (; i < _sortedCellsSelection.Count; i++)
                {
                    // A visible position is mapped back to its column to find the actual cell in
                    // the selected row.
                    int index = TableViewColumnSelector.GetColumnByVisiblePosition(ultraGrid1, _sortedCellsSelection[i]).Index;
                    Infragistics.Win.UltraWinGrid.UltraGridCell cellToToggle = ultraGrid1.Rows[selectedRow].Cells[index];
                    if (i == n) // first Element of new group
                    {
                        // If the first cell of a run has no UI element, for example when it is
                        // scrolled out of view, the method returns and leaves the frame where it
                        // was.
                        UIElement uIE = cellToToggle.GetUIElement();

                        if (uIE != null)
                        {
                            bounds = cellToToggle.GetUIElement().Rect;
                            start = _sortedCellsSelection[i];
                            // initialBounds takes only the first run's first cell; its X, Y and
                            // Height anchor the whole panel.
                            if (i == 0)
                                initialBounds = bounds;
                        }
                        else
                            return;
                    }
                    else if (start + 1 == _sortedCellsSelection[i])
                    {
                        start = _sortedCellsSelection[i];
                        // A consecutive cell widens the run's rectangle by its width, keeping the
                        // first cell's X, Y and height.
                        bounds.Width += cellToToggle.Width;
                    }
                    else
                    {
                        // A gap in positions ends this run; the cell at i becomes the first
                        // element of the next run.
                        break;
                    }
                }
                selBound.Add(bounds);
                // True only when the inner loop used up every position, which means the run just
                // added is the last one.
                if (i > _sortedCellsSelection.Count - 1) // Exit point
                {
                    // Example: the first cell at X=100 and a last run at X=300 with width 80 give
                    // a width of 300+80-100 = 280.
                    initialBounds.Width = bounds.X + bounds.Width - initialBounds.X;
                    // hiddenPanel is the parent of the selection frame.
                    // its size is negotiated with the total area to cover within the grid itself...i.e. client coordinates
                    Rectangle hiddenPanelBounds = new Rectangle(initialBounds.X - 2, initialBounds.Y - 4, initialBounds.Width + 4, initialBounds.Height + 8);
                    // _hiddenPanel should now have a proper size based client coordinates within the grid proper. Don't let it violate
                    // the following limits.
                    if (hiddenPanelBounds.X < RowSelectorWidth)
                    {
                        // Clipping on the left keeps the panel off the row selectors. Example:
                        // X=30 with a selector width of 40 cuts the width by 10 and moves X to 40.
                        hiddenPanelBounds.Width -= RowSelectorWidth - hiddenPanelBounds.X;
                        hiddenPanelBounds.X = RowSelectorWidth;
                    }
                    // adjust for rightmost limit.
                    if (hiddenPanelBounds.Right > this.ultraGrid1.ClientRectangle.Right - (VScrollBarPresent ? _vScrollBarWidth : 0))
                    {
                        // The right edge is pulled back to the client area's right edge, less the
                        // vertical scroll bar's width when that bar is shown.
                        hiddenPanelBounds.Width = hiddenPanelBounds.Width -
                                                  (hiddenPanelBounds.Right - (this.ultraGrid1.ClientRectangle.Right -
                                                  (VScrollBarPresent ? _vScrollBarWidth : 0)));
                    }
                    // Only when the panel's bounds are unchanged is the frame placed here
                    // directly, with the panel's grid-client bounds converted to screen
                    // coordinates.
                    if (_hiddenPanel.Bounds != hiddenPanelBounds)
                        _hiddenPanel.Bounds = hiddenPanelBounds;
                    else
                    {
                        _selectionFrame.Bounds = ultraGrid1.RectangleToScreen(_hiddenPanel.Bounds);
                    }
                    HideSelectionsFrame(false);
                    // Gives keyboard focus back to the grid so that it receives the following
                    // keys.
                    ultraGrid1.Focus();
                    break;
                }
                n = i;
            }
            Trace.WriteLine(string.Format("Selection frame bounds: {0}", _selectionFrame.Bounds));
        }
        /// <summary>
        /// Rows set to NoEdit are ignored. A row with a Tag leads to no change either way. Only a
        /// row whose Tag is null and whose index is above zero causes the row above it to be
        /// selected.
        /// </summary>
        private void OnBeforeRowActive(object sender, RowEventArgs e)
        {
            if (e.Row.Activation == Infragistics.Win.UltraWinGrid.Activation.NoEdit)
                return;
            if (e.Row.Tag != null && e.Row.Cells.Count > 0)
            {
                // The cell is looked up by column key, so the band must contain the
                // "Procedure.TestInfo._testType" column for any row with a Tag.
                Infragistics.Win.UltraWinGrid.UltraGridCell testTypeCell = e.Row.Cells["Procedure.TestInfo._testType"];
                if (string.IsNullOrEmpty(testTypeCell.Text))
                    return;
            }
            if (e.Row.Tag == null && e.Row.Index >= 0)
            {
                // let's enforce the rule only to select the _testType;
                if (e.Row.Index > 0 && ultraGrid1.Rows.Count > e.Row.Index - 1)
                    ultraGrid1.Rows[e.Row.Index - 1].Selected = true;
            }
        }
        /// <summary>
        /// Row selectors are numbered by visible index and use RowSelectorWidth, the same value
        /// that clips the selection panel. Data errors are shown on both rows and cells.
        /// </summary>
        private void OnInitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.VisibleIndex;
            e.Layout.Override.RowSelectors = DefaultableBoolean.True;
            e.Layout.Override.RowSelectorWidth = RowSelectorWidth;
            e.Layout.Override.RowSpacingBefore = 0;
            e.Layout.Override.RowSpacingAfter = 0;
            // Format the header text.
            ultraGrid1.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;
            ultraGrid1.DisplayLayout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Center;

            // Set up default error behavior
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.DataErrorCellAppearance.ForeColor = Color.Red;
            e.Layout.Override.DataErrorRowAppearance.BackColor = Color.LightYellow;
            e.Layout.Override.DataErrorRowSelectorAppearance.BackColor = Color.Green;
            e.Layout.ScrollBounds = ScrollBounds.ScrollToLastItem;

            ultraGrid1.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.False;
            // The design-view colours are skipped for the two special SequenceGuid values, in both
            // this method and ResetToDefaultProperties.
            if ((SequenceGuid != "IncompleteView") && (SequenceGuid != "ExperimentQueue"))
                SetDefaultAppearanceForDesignView();
        }
        /// <summary>
        /// Resets every override and then reapplies the stored default appearances by position, so
        /// _defaultAppearences must hold at least eight entries in exactly this order.
        /// </summary>
        public void ResetToDefaultProperties()
        {
            ultraGrid1.DisplayLayout.Override.Reset();
            int counter = 0;
            // Each default is cloned, so later changes to the grid's appearances leave the stored
            // defaults untouched.
            ultraGrid1.DisplayLayout.Override.RowAlternateAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Appearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Override.CardAreaAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Override.HeaderAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Override.RowAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Override.RowSelectorAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = _defaultAppearences[counter++].Clone() as Appearance;
            ultraGrid1.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.Default;
            // The default row height is set, and the first row is also set to 22 explicitly when
            // rows exist.
            ultraGrid1.DisplayLayout.Override.DefaultRowHeight = 22;
            if (ultraGrid1.DisplayLayout.Rows.Count != 0)
                ultraGrid1.DisplayLayout.Rows[0].Height = 22;
            if ((SequenceGuid != "IncompleteView") && (SequenceGuid != "ExperimentQueue"))
                SetDefaultAppearanceForDesignView();
        }
        /// <summary>
        /// Writes into the appearance objects already assigned to the layout. After
        /// ResetToDefaultProperties these are the clones, so the stored defaults keep their
        /// colours.
        /// </summary>
        public void SetDefaultAppearanceForDesignView()
        {
            ultraGrid1.DisplayLayout.Appearance.BackColor2 = SystemColors.Window;

            ultraGrid1.DisplayLayout.Override.HeaderAppearance.ForeColor = Color.FromArgb(255, 21, 66, 139);
            ultraGrid1.DisplayLayout.Override.HeaderAppearance.BackColor = Color.FromArgb(255, 221, 235, 255);
            ultraGrid1.DisplayLayout.Override.HeaderAppearance.BackColor2 = Color.FromArgb(255, 182, 214, 255);
            ultraGrid1.DisplayLayout.Override.HeaderAppearance.BackGradientStyle = GradientStyle.BackToFront;

            ultraGrid1.DisplayLayout.Override.RowSelectorAppearance.BackColor = Color.FromArgb(255, 221, 235, 255);
            ultraGrid1.DisplayLayout.Override.RowSelectorAppearance.BackColor2 = Color.FromArgb(255, 182, 214, 255);
            ultraGrid1.DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle = GradientStyle.Horizontal;

            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance.BackColor = Color.FromArgb(255, 251, 230, 148);
            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance.BackColor2 = Color.FromArgb(255, 247, 205, 107);
            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance.BackGradientStyle = GradientStyle.BackToFront;
            ultraGrid1.DisplayLayout.Override.SelectedRowAppearance.ForeColor = Color.Black;
        }

        private void OnUltraGridKeyDown(object sender, KeyEventArgs e)
        {
            // editMode is read before any action runs. The Up and Down branches use it to start
            // editing again on the new cell when the key was pressed while editing.
            UltraGrid ug = sender as UltraGrid;
            bool editMode = ug !=null && (ug.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit;
            if (e.KeyCode == Keys.Delete && !editMode)
            {
                // Delete outside edit mode deletes the procedure instead of clearing the cell, and
                // the grid never sees the key.
                OnDeleteProcedure(sender, EventArgs.Empty);
                e.SuppressKeyPress = true;
            }
            if (e.KeyCode == Keys.Down)
            {
                // When a fixed edit mode is in effect, Up and Down are left to the grid.
                if (ug != null && ((ug.CurrentState & UltraGridState.EditModeFixedInEffect) != UltraGridState.EditModeFixedInEffect)) // not for masked edit cell
                {
                    ug.PerformAction(UltraGridAction.BelowCell);
                    e.SuppressKeyPress = true;
                    if (editMode)
                    {
                        EnterEditMode(ug);
                    }
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (ug != null && ((ug.CurrentState & UltraGridState.EditModeFixedInEffect) != UltraGridState.EditModeFixedInEffect)) // not for masked edit cell
                {
                    ug.PerformAction(UltraGridAction.AboveCell);
                    e.SuppressKeyPress = true;
                    if (editMode)
                    {
                        EnterEditMode(ug);
                    }
                }
            }
            else
                if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
                {
                    // Left and Right move by tab only without modifiers, outside editing, and when
                    // an active cell exists. The first and last column indexes stop the move.
                    if ((ug != null) && (!e.Shift && !e.Control && !e.Alt && ultraGrid1.ActiveCell != null && 
                        ((ug.CurrentState & UltraGridState.InEdit) != UltraGridState.InEdit)))
                    {
                        if (e.KeyCode == Keys.Left && ultraGrid1.ActiveCell.Column.Index > 0)
                            ug.PerformAction(UltraGridAction.PrevCellByTab);
                        else if (e.KeyCode == Keys.Right && ultraGrid1.ActiveCell.Column.Index < ultraGrid1.DisplayLayout.Bands[0].Columns.Count-1)
                            ug.PerformAction(UltraGridAction.NextCellByTab);
                        // The key is suppressed even at the first or last column, so the grid's
                        // own arrow handling never runs here.
                        e.SuppressKeyPress = true;
                    }
                }
                else if (e.KeyCode == Keys.Return)
                {
                    // Return while editing leaves the active cell selected and redraws the frame.
                    // It then moves the mouse pointer to the grid's Location as mapped by the
                    // form's PointToScreen.
                    if (ug != null && (ug.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
                    {
                        ug.ActiveCell.Selected = true;
                        HideSelectionsFrame(false);
                        System.Windows.Forms.Cursor.Position = this.PointToScreen(ultraGrid1.Location);
                    }
                    else
                    {
                        // Outside editing, Return opens the active cell for editing; with no
                        // active cell nothing happens.
                        if(ug != null && ug.ActiveCell == null)
                            return;
                        EnterEditMode(ug);
                    }
                    e.SuppressKeyPress = true;
                }
                else
                    if (ultraGrid1.ActiveCell != null && ultraGrid1.ActiveCell.Selected)
                    {
                        // Any other key without modifiers, pressed on a selected active cell,
                        // starts editing, so typing goes straight into the cell.
                        if (!e.Shift && !e.Alt && !e.Control && e.KeyValue != 39 && e.KeyValue != 37) //Not Left or Right Arrow Key
                            EnterEditMode(ug);
                    }
        }

        /// <summary>
        /// Acts only while the grid is editing. The active cell is reselected only when its text is
        /// not empty, and the frame is redrawn either way.
        /// </summary>
        public void LeaveEditMode()
        {
            if ((ultraGrid1.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
            {
                // Select the current cell.
                if (ultraGrid1.ActiveCell != null && !string.IsNullOrEmpty(ultraGrid1.ActiveCell.Text))
                    ultraGrid1.ActiveCell.Selected = true;
                HideSelectionsFrame(false);
            }
        }

        /// <summary>
        /// After entering edit mode, a DropDownList column opens its list at once. The list is
        /// placed at the cell's screen position and given the list's current selected index and
        /// text.
        /// </summary>
        private static void EnterEditMode(UltraGrid grid)
        {
            grid.PerformAction(UltraGridAction.EnterEditMode, false, false);
            if (grid.ActiveCell == null) return;
            if (grid.ActiveCell.Column.Style == ColumnStyle.DropDownList)
            {
                if (grid.ActiveCell.Column.Style == ColumnStyle.DropDownList)
                {
                    ValueList vls = grid.ActiveCell.Column.ValueList as ValueList;
                    CellUIElement cellUIElement = (CellUIElement)grid.ActiveCell.GetUIElement(grid.ActiveRowScrollRegion, grid.ActiveColScrollRegion);
                    // The size's height of -1 leaves the drop-down's height to the list; only the
                    // width is taken from the cell.
                    Rectangle bounds = new Rectangle(cellUIElement.Rect.Location, new Size(cellUIElement.Rect.Width, -1));
                    bounds = grid.RectangleToScreen(bounds);
                    // The list opens only when the column's value list is a ValueList instance.
                    if (vls != null)
                    {
                        grid.ActiveCell.Column.ValueList.DropDown(bounds, vls.SelectedIndex, vls.SelectedItem == null ? "" : vls.SelectedItem.ToString());
                    }
                }
            }
        }
        private void OnAfterCellListCloseUp(object sender, CellEventArgs e)
        {
            try
            {
                // Filter rows and columns whose list has no items are ignored.
                if (e.Cell.Row is UltraGridFilterRow || e.Cell.Column.ValueList.ItemCount == 0)
                {
                    return;
                }
                // The row index picks the procedure GUID, so procedureGUIDs must list procedures
                // in the same order as the grid rows.
                _accessor.selectedProcedureGuid = _accessor.procedureGUIDs[e.Cell.Row.Index];
                if (e.Cell.Column.Key == "Procedure.SampleInfo.PanType")
                {
                    TAListSet<string> listSet = e.Cell.Tag as TAListSet<string>;
                    if (listSet != null)
                    {
                        int selectedIndex = -1;
                        // Finds the list index that matches the cell's text; when no item matches,
                        // the index stays below zero and the handler stops.
                        e.Cell.Column.ValueList.GetValue(e.Cell.Text, ref selectedIndex);
                        if (selectedIndex < 0)
                            return;
                        e.Cell.Column.ValueList.SelectedItemIndex = selectedIndex;
                        // When the chosen index equals the first stored selection, the pan type is
                        // unchanged and no validation runs.
                        if (listSet.selections != null && listSet.selections.Length > 0 && e.Cell.Column.ValueList.SelectedItemIndex == listSet.selections[0])
                            return; // it is already the selected value, don't waste any time!!
                        if (listSet.selections != null)
                        {
                            string errorMessage;
                            // Validates the new pan type against the table row at the same index,
                            // passing the instrument string for the chosen item.
                            ValidateCellData(_table.Rows[e.Cell.Row.Index], _table.Columns["Procedure.SampleInfo.PanType"],
                                _accessor.GetInstString(listSet.items[selectedIndex]), out errorMessage);
                        }
                    }
                }
                else if (e.Cell.Column.Key == "Procedure.TestInfo._testType")
                {
                    TATemplateListSet templateListSet = e.Cell.Tag as TATemplateListSet;
                    if (templateListSet != null && templateListSet.selections.Length == 0)
                    {
                        string prevSelect = iiAccessor.GetObjectProperty("_TestType", _accessor.CurrentTestInfo) as string;
                        // With no stored selection, the index of the current test info's _TestType
                        // within the template items becomes the single selection.
                        templateListSet.selections = new int[] { iiAccessor.GetIndexFromStringArray(templateListSet.items, prevSelect)};
                        if (templateListSet.selections.Length == 0)
                            return;
                    }
                    // A stored selection beyond the list's item count ends the handler.
                    if (templateListSet != null && templateListSet.selections[0] >= e.Cell.Column.ValueList.ItemCount)
                    {
                        return;
                    }
                    if (templateListSet != null)
                    {
                            // Select the item in the grid associated with the _testType, so the change can be seen.
                            int index = -1;
                            string selectedItem;
                            if (e.Cell.Text != "") 
                            {
                                //remove the "(x Segments)"
                                string text = e.Cell.Text.Contains("(") ? e.Cell.Text.Substring(0,e.Cell.Text.IndexOf("(", StringComparison.Ordinal)).Trim() : e.Cell.Text;
                                e.Cell.Column.ValueList.GetValue(text, ref index);
                            }
                            else
                            index = templateListSet.selections[0];
                            selectedItem = e.Cell.Column.ValueList.GetValue(templateListSet.selections[0]) as string;
                            // The list selection and the method editor are updated only when the
                            // stored selection's text differs from the cell text and the lookup
                            // succeeded.
                            if (selectedItem != e.Cell.Text && index >= 0)
                            {
                                LastSelectedCellListIndex = index;
                                e.Cell.Column.ValueList.SelectedItemIndex = index;
                                selectedItem = e.Cell.Column.ValueList.GetValue(e.Cell.Column.ValueList.SelectedItemIndex) as string;
                                e.Cell.Selected = true;

                                // If a form named TAMethodForm is open, its test combo gets the
                                // new item and its change handler is called directly.
                                TAMethodForm editorForm = Application.OpenForms["TAMethodForm"] as TAMethodForm;
                                if (editorForm != null)
                                {
                                    editorForm.cmbTests.Text = selectedItem;
                                    editorForm.OnSelectTestsChanged(editorForm.cmbTests, EventArgs.Empty);
                                }
                            }
                            if (!String.IsNullOrEmpty(e.Cell.Text))
                            {
                                e.Cell.Selected = true;
                                // Rewrites the cell as "item (segments)", taking the segment count
                                // from the row Tag through GetNumberOfSegments.
                                string s = string.Format("{0} ({1})", selectedItem,
                                    GetNumberOfSegments(e.Cell.Row.Tag as string));
                                // _blockValidating is true only during this SetValue call, which
                                // brackets the write of the display text.
                                _blockValidating = true;
                                e.Cell.SetValue(s, false, true);
                                _blockValidating = false;
                                e.Cell.Selected = true;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported as a warning (code 1075) without a dialog, and the
                // user's list choice stays in the cell.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 1075,
                    "OnAfterCellListCloseUp: " + ex.Message, ex, false);
            }
        }

        /// <summary>
        /// Hides the frame while a list is open. Rows with a negative index get no list refresh.
        /// </summary>
        private void OnBeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            HideSelectionsFrame(true);
            if (e.Cell.Row.Index < 0) return;
            if (e.Cell.Column.Key == "Procedure.TestInfo._testType")
            {
                // The test type list is refilled before every drop-down, not only when empty.
                AddValueListItems(e.Cell.Column.ValueList as ValueList, _accessor);
            }
            else if (e.Cell.Column.ValueList != null && e.Cell.Column.ValueList.ItemCount == 0
                || e.Cell.Column.Key == "Procedure.SampleInfo.ReferencePanNumber")
            {
                // Because && binds tighter than ||, ReferencePanNumber is refilled every time.
                // Other columns are refilled only when their list exists and is empty.
                AddValueListItems(e.Cell.Column.ValueList as ValueList, _accessor);
            }
        }
        #endregion
    }
}
