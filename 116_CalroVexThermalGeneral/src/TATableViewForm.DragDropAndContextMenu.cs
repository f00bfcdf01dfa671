/*
 * Handles row drag-and-drop and the right-click menu for the procedure grid of a table view. A
 * drop is checked in OnDragDrop, which settles a target row from _dropIndex and the drop point and
 * passes the dragged rows to DoDragAndDrop. A copy turns into insert or append calls on _accessor;
 * a move reorders grid rows, then rebuilds _accessor.procedureGUIDs and the data rows from the new
 * grid order. Menu handlers read _rightClickedCell, _rightClidkedColumn and _sortedCellsSelection,
 * which must be set before they run. They either forward to the toolbar button handler, clear a
 * column's values, or copy one row's cells up or down through FillSelectedCells and CopyCell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using CalroVex.ThermalCommon;
using CalroVex.ThermalGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public partial class TATableViewForm : Form, ITATableView
    {
        #region OnDragDrop
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            // A drop is refused while the table has errors, and the message depends on whether the
            // linked view is the design view or the running queue.
            if (GridTable.HasErrors)
            {
                TAMessageBox.Show(_accessor.LinkedTableView, Resources.DataError,
                    _accessor.LinkedTableView.TableType.ToString() == "DesignView"
                        ? Resources.CorrectDesignViewErrorFirst
                        : Resources.CorrectRunningQueueErrorFirst, MessageBoxIcon.Hand);
                return;
            }
            string[] formats = e.Data.GetFormats();

            //the dragged data has to be the UltraGrid type.
            if (formats != null && formats.Length > 0)
            {
                // Only the first reported data format is checked, so a drop is accepted only when
                // that format holds grid rows.
                if (!(e.Data.GetData(formats[0]) is SelectedRowsCollection))
                {
                    e.Effect = DragDropEffects.None;
                    return ;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
                return ;
            }
            try
            {
                //The control's gird of this TableViewForm.
                UltraGrid grid = ultraGrid1;
                // The point is shifted up by the column header height before converting it from
                // screen to grid client coordinates, so that Y is measured from the first data
                // row.
                Point gridPnt = grid.PointToClient(new Point(e.X, e.Y - grid.Rows[0].Cells[0].Column.Header.Height));

                //if the drag point is not on any row or on the header,
                //set the drop index to the last position of all rows.
                if (_dropIndex < 0)
                {
                    //insert the procedure between two rows, set the dropIndex to the lower row's index.
                    if (gridPnt.Y > 20)
                    {
                        // Hit-tests the raw drop point. A hit on no named element, or on a data
                        // row, sends the drop to the last row; any other hit leaves -1, which
                        // DoDragAndDrop treats as append.
                        AccessibleObject hoverElement = ultraGrid1.DisplayLayout.UIElement.HitTest(e.X, e.Y);

                        if (hoverElement.Name == null || hoverElement.Name.IndexOf("DataTable row", StringComparison.Ordinal) >= 0)
                        {
                            _dropIndex = ultraGrid1.Rows.Count - 1;
                        }
                        else
                            _dropIndex = -1;

                    }
                    else
                        _dropIndex = 0;
                }
                else if (_dropIndex == ultraGrid1.Rows.Count - 1)
                {
                    // A drop on the last row becomes -1, so the rows are appended after it rather
                    // than placed at its index.
                    _dropIndex = -1;
                }
                // The selection is read again by type rather than by the first format name;
                // theSelectedItemIndex is -1, so every selected row is used.
                var selectedRows = (SelectedRowsCollection)e.Data.GetData(typeof(SelectedRowsCollection));

                //move the rows.
                DoDragAndDrop(sender as UltraGrid, selectedRows, -1, _dropIndex, e.Effect);
                // Drag state is cleared only after a successful drop. An exception skips this and
                // is only reported, with no dialog.
                if (_pbDropGuidLine != null) _pbDropGuidLine.Visible = false;
                _isDraging = false;
                e.Effect = DragDropEffects.None;
                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Stop, 1010, Resources.TATableViewForm_OnDragDrop_OnDragDrop_threw_exception__ + ex.Message, ex, false);
            }
        }

        #endregion OnDragDrop

        #region DoDragAndDrop

        /// <summary>
        /// Moves or copies the dragged rows. For a copy, dropIndexIn &gt;= 0 inserts at that row
        /// and anything else appends. For a move, a negative dropIndexIn means the last row.
        /// theSelectedItemIndex &gt;= 0 moves just that one row instead of the selection.
        /// </summary>
        internal void DoDragAndDrop(UltraGrid grid, SelectedRowsCollection selRows, int theSelectedItemIndex, int dropIndexIn, DragDropEffects effect)
        {
            if (selRows == null || selRows.Count == 0) return;
            // Selections are stored before any change, so RestoreRowSelection can reapply them
            // once the rows have shifted.
            StoreRowSelections(grid, selRows, effect);
            // GUIDs are taken from the grid's current selection, in its order, and not from
            // selRows.
            var guids = new string[ultraGrid1.Selected.Rows.Count];
            for (int i = 0; i < guids.Length; i++)
                guids[i] = ultraGrid1.Selected.Rows[i].Tag as string;
            if (effect == DragDropEffects.Copy)
            {
                if (dropIndexIn >= 0) // copy or drop to an exact location.
                {
                    UIElement element = grid.Rows[dropIndexIn].Cells[0].GetUIElement();
                    // If the drop row has no UI element, for example when it is scrolled out of
                    // view, the copy is abandoned.
                    if (element == null) return;
                    int newY = element.Rect.Y + element.Rect.Height + 5;

                    if (_pbDropGuidLine.Location.Y < newY)
                    {
                        UIElement evAfter = grid.Rows[dropIndexIn].Cells[0].GetUIElement();

                        // Each copied procedure is inserted at the next row down. With dropIndexIn
                        // 3 and three GUIDs, they go in at the rows indexed 3, 4 and 5. The guide
                        // line needs those rows to exist.
                        for (var index = 0; index < guids.Length; index++)
                        {
                            if (index > 0)
                                dropIndexIn = dropIndexIn + 1;
                            _accessor.procedureGUIDs = _accessor.InsertProcedure(grid.Rows[dropIndexIn].Tag as string, guids[index], SequenceGuid);
                        }
                    }
                    else
                    {
                        for (var index = 0; index < guids.Length; index++)
                        {
                            // Every procedure is appended, but only the last call's returned list
                            // is stored in procedureGUIDs.
                            if (index == guids.Length - 1)
                            {
                                _accessor.procedureGUIDs = _accessor.AppendProcedure(guids[index], SequenceGuid);
                            }
                            else
                            {
                                _accessor.AppendProcedure(guids[index], SequenceGuid);
                            }
                        }
                    }
                }
                else
                {
                    for (var index = 0; index < guids.Length; index++)
                    {
                        if (index == guids.Length - 1)
                        {
                            _accessor.procedureGUIDs = _accessor.AppendProcedure(guids[index], SequenceGuid);
                        }
                        else
                        {
                            _accessor.AppendProcedure(guids[index], SequenceGuid);
                        }                        
                    }
                }
                RestoreRowSelection(grid, effect);
            }
            else if (effect == DragDropEffects.Move)
            {
                // Builds the list of rows to move: one row when theSelectedItemIndex is given,
                // otherwise the whole selection in its collection order.
                var rows = theSelectedItemIndex >= 0 ? new UltraGridRow[1] : new UltraGridRow[selRows.Count];
                for (int i = 0; i < rows.Length; i++)
                    rows[i] = theSelectedItemIndex >= 0 ? grid.Rows[theSelectedItemIndex] : selRows[i];
                // This branch runs when the target index is above the first selected row, which is
                // an upward move.
                if (dropIndexIn >= 0 && dropIndexIn < selRows[0].Index) // if the dropIndex below the item, i.e. drag a upper item to a low position.
                {
                    // Moving in reverse to one fixed index keeps the original order. With A and B
                    // at rows 5 and 6 dropped on 1, B goes to 1, then A goes to 1 and pushes B to
                    // 2.
                    for (int i = rows.Length - 1; i >= 0; i--) // reverse the movement
                    {
                        grid.Rows.Move(rows[i], dropIndexIn);
                    }
                }
                else
                {
                    // Moving in forward order to one fixed index also keeps the order. With A and
                    // B at rows 1 and 2 moved to 5, A lands on 5, then B lands on 5 and pushes A
                    // to 4.
                    for (int i = 0; i < rows.GetLength(0); i++) // same as the position below.
                    {
                        if (dropIndexIn < 0) dropIndexIn = grid.Rows.Count - 1;
                        grid.Rows.Move(rows[i], dropIndexIn);
                        // The first moved row becomes the accessor's selected procedure.
                        if (i == 0) _accessor.SelectedProcedureGuid = rows[i].Tag as string;
                    }
                }
                // The accessor's GUID order is rebuilt from the grid after the move, and the data
                // rows are refilled to match.
                _accessor.procedureGUIDs = SetProcedureGuidList();
                FillDataRows();
                RestoreRowSelection(grid, effect);
            }
        }


        #endregion

        #region Operations on the context menu

        /// <summary>
        /// The following menu handlers reuse the toolbar button handler with the matching button,
        /// so menu and toolbar run the same logic.
        /// </summary>
        private void OnResetASequence(object sender, EventArgs e)
        {
            OnClickButton(btnClearAll, e);
        }
        private void OnLoadASequenceFromFile(object sender, EventArgs e)
        {
            OnClickButton(btnOpenSequenceFromFile, e);
        }

        private void OnSaveASequenceToFile(object sender, EventArgs e)
        {
            OnClickButton(btnSaveSequenceToFile, e);
        }

        private void OnAppendAProcedure(object sender, EventArgs e)
        {
            OnClickButton(btnAppend, e);
        }
        private void OnInsertProcedure(object sender, EventArgs e)
        {
            OnClickButton(btnInsert, e);
        }
        private void OnDeleteProcedure(object sender, EventArgs e)
        {
            OnClickButton(btnDelete, e);
        }
        private void OnMoveSelectionUp(object sender, EventArgs e)
        {
            OnClickButton(btnMoveUp, e);
        }
        private void OnMoveSelectionDown(object sender, EventArgs e)
        {

            OnClickButton(btnMoveDown, e);
        }
        private void OnContextMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Reset on every menu click, so _coping stays true only after the copy-runs item was
            // the one clicked.
            _coping = e.ClickedItem.Name == "copyRunsToolStripMenuItem";
        }

        private void OnClearDataInColumn(object sender, EventArgs e)
        {
            // Clears every row of the selected columns, or of the right-clicked column when none
            // is selected. Each value is reset to its type's empty value: "", 0, 0.0 or false.
            if (_rightClidkedColumn == null) return;

            if (ultraGrid1.Selected.Columns.Count == 0)
                ultraGrid1.Selected.Columns.Add(_rightClidkedColumn.Header);
            foreach (var header in ultraGrid1.Selected.Columns)
            {
                // The internal test-type column is skipped and never cleared.
                if (header.Column.Key == "Procedure.TestInfo._testType")
                    continue;
                for (int i = 0; i < ultraGrid1.Rows.Count; i++)
                {
                    string guid = ultraGrid1.Rows[i].Tag as string;
                    var cell = ultraGrid1.DisplayLayout.Rows[i].Cells[header.Column.Index];

                    string nameInstance;
                    object nodeInstance;

                    GetNameInstanceFromColumnKey(header.Column.Key, _accessor, guid, out nameInstance, out nodeInstance);

                    // A row whose node cannot be resolved stops the whole clear for the remaining
                    // rows and columns, and re-enables validation first.
                    if (nodeInstance == null)
                    {
                        _blockValidating = false;
                        return;
                    }
                    Type type;
                    object set = iiAccessor.GetData(nodeInstance, nameInstance, out type);
                    if (type == typeof(TAStringSet))
                    {
                        bool canClear = true;
                        // Sample names are kept on rows whose test type matches a calibration
                        // template name.
                        if (ultraGrid1.Rows[i].Tag != null && cell.Column.Key == "Procedure.SampleInfo.Name")
                        {
                            var procNode = _accessor.GetProcedure(ultraGrid1.Rows[i].Tag as string, _accessor.CurrentSequence);
                            var ti = iiAccessor.GetObjectField("TestInfo", procNode);
                            string tType = iiAccessor.GetObjectProperty("_TestType", ti) as string;
                            if (tType != null)
                            {
                                foreach (string templateName in _calibrationTemplates )
                                {
                                    if ( tType == templateName && cell.Column.Key == "Procedure.SampleInfo.Name")
                                        canClear = false;
                                }
                            }
                        }

                        if (canClear)
                        {
                            // The underlying set is changed first. The cell then shows the set's
                            // own text or value, with the last SetValue argument true.
                            iiAccessor.SetObjectProperty("value", set, new object[] { "" });
                            var asis = set as TAStringSet;
                            if (asis != null)
                            {
                                cell.SetValue(asis.value, false, true);
                            }
                        }
                    }
                    else if (type == typeof(TAIntSet))
                    {
                        iiAccessor.SetObjectProperty("value", set, new object[] { 0 });
                        var tis = set as TAIntSet;
                        if (tis != null)
                        {
                            cell.SetValue(tis.ValueText, false, true);
                        }
                    }
                    else if (type == typeof(TADoubleSet))
                    {
                        iiAccessor.SetObjectProperty("value", set, new object[] { 0.0 });
                        var tds = set as TADoubleSet;
                        if (tds != null)
                        {
                            cell.SetValue(tds.ValueF, false, true);
                        }
                    }
                    else if (type == typeof(TABoolSet))
                    {
                        iiAccessor.SetObjectProperty("value", set, new object[] { false });
                        var tbs = set as TABoolSet;
                        if (tbs != null)
                        {
                            cell.SetValue(tbs.ValueText, false, true);
                        }
                    }
                    else if (type == typeof(TAListSet<string>))
                    {
                        // A string list column ends the whole operation, leaving later rows and
                        // columns untouched.
                        return;
                    }
                    else
                    {
                        _blockValidating = false;
                        // Any other set type re-enables validation and then throws.
                        throw new Exception(Resources.TATableViewForm_OnClearDataInColumn_Unimplmented_data_type);
                    }
                    // The cell keeps a reference to the changed set.
                    cell.Tag = set;
                }
            }

        }

        #endregion


        #region customise column attributes
        private void OnCustmizeColmuns(object sender, EventArgs e)
        {
            // Opens the column selector as a modal dialog, with the column under the mouse
            // preselected if there is one, and disposes it after it closes.
            HideSelectionsFrame(true);
            Point p = ultraGrid1.PointToClient(Cursor.Position);
            UIElement element = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(p);
            if (element != null)
            {
                var columnSelector = new TableViewColumnSelector(ultraGrid1, _accessor, true);
                var column = (UltraGridColumn) element.GetContext(typeof (UltraGridColumn));
                columnSelector.selectedColumn = column;
                columnSelector.ShowDialog();
                columnSelector.Dispose();
            }
        }
        #endregion


        #region context menu about filling data

        /// <summary>
        /// Copies the right-clicked cell's row, in each selected column, down to the last row. With
        /// no column selection, only the clicked column is filled. The selections are cleared
        /// afterwards.
        /// </summary>
        private void OnFillDown(object sender, EventArgs e)
        {
            if (_rightClickedCell == null) return;
            if (_sortedCellsSelection.Count == 0)
                _sortedCellsSelection.Add(_rightClickedCell.Column.Header.VisiblePosition);
            FillSelectedCells(ultraGrid1, _rightClickedCell.Row.Index, ultraGrid1.Rows.Count - 1, TATransparentFrame.DragDirection.dragingDown);
            ultraGrid1.Selected.Cells.Clear();
            _sortedCellsSelection.Clear();
        }

        private void OnFillUp(object sender, EventArgs e)
        {
            // Same as fill down, but copies upward to row 0.
            if (_rightClickedCell == null) return;
            if (_sortedCellsSelection.Count == 0)
                _sortedCellsSelection.Add(_rightClickedCell.Column.Header.VisiblePosition);
            FillSelectedCells(ultraGrid1, _rightClickedCell.Row.Index, 0, TATransparentFrame.DragDirection.dragingUp);
            ultraGrid1.Selected.Cells.Clear();
            _sortedCellsSelection.Clear();
        }

        private void OnApplyToAllRows(object sender, EventArgs e)
        {
            if (_rightClickedCell == null) return;
            if (_sortedCellsSelection.Count == 0)
                _sortedCellsSelection.Add(_rightClickedCell.Column.Header.VisiblePosition);
            // Applies the clicked row's values to every row: first upward to row 0, then downward
            // to the last row.
            FillSelectedCells(ultraGrid1, _rightClickedCell.Row.Index, 0, TATransparentFrame.DragDirection.dragingUp);
            FillSelectedCells(ultraGrid1, _rightClickedCell.Row.Index, ultraGrid1.Rows.Count - 1, TATransparentFrame.DragDirection.dragingNone);
            ultraGrid1.Selected.Cells.Clear();
            _sortedCellsSelection.Clear();
        }


        /// <summary>
        /// Copies the cells of row selRowIndex, in each selected visible column, to every row up to
        /// endRowIndex in either direction. When the two indexes are equal, nothing is copied.
        /// </summary>
        public void FillSelectedCells(UltraGrid grid, int selRowIndex, int endRowIndex, TATransparentFrame.DragDirection dragDirection)
        {
            List<int> list = SortedCellsSelection;
            foreach (int position in list)
            {
                object method = null;
                object testInfo = null;
                int colIdx = TableViewColumnSelector.GetColumnByVisiblePosition(grid, position).Index;
                UltraGridCell gridCellFrom = grid.Rows[selRowIndex].Cells[colIdx];
                // These columns are treated as read-only and are not filled; two of them only when
                // their condition holds.
                if (gridCellFrom.Column.Key == "Procedure.SampleInfo.ReferenceSize" ||
                    (gridCellFrom.Column.Key == "Procedure.SampleInfo.ReferencePanMass" && _accessor.IsASEnabled) ||
                    (_accessor.Startup.InstType == "NGDSC" && gridCellFrom.Column.Key == "Procedure.SampleInfo.PanType"))  // ReadOnly
                {
                    continue;
                }
                // For test-type columns, the source row's method and test-info objects are fetched
                // once so that CopyCell can clone them into each target row.
                if (gridCellFrom.Column.Key == "Procedure.TestInfo.TestType" ||
                    gridCellFrom.Column.Key == "Procedure.TestInfo._testType")
                {
                    string nameInstance;
                    GetNameInstanceFromColumnKey("Procedure.Test.Segments", _accessor, grid.Rows[selRowIndex].Tag as string, out nameInstance, out method);
                    GetNameInstanceFromColumnKey("Procedure.TestInfo.TemplateName", _accessor, grid.Rows[selRowIndex].Tag as string, out nameInstance, out testInfo);

                }
                // Step fill applies when Shift is held or _stepFill is set. It only changes
                // pan-number columns, which get an offset equal to their distance from the source
                // row.
                bool step = (Control.ModifierKeys & Keys.Shift) == Keys.Shift || _stepFill;
                if (selRowIndex < endRowIndex)
                {
                    for (int rowIndex = selRowIndex + 1; rowIndex <= endRowIndex; rowIndex++)
                    {
                        if (gridCellFrom.Column.Key == "Procedure.SampleInfo.SamplePanNumber" & step)
                        //  StepFill
                        {
                            CopyCell(grid, method, testInfo, colIdx, gridCellFrom, rowIndex, rowIndex - selRowIndex);
                        }
                        else
                        {
                            if (gridCellFrom.Column.ValueList != null && gridCellFrom.Column.ValueList.ItemCount > 0)
                            {
                                int valueIndex = -1;
                                string testName = gridCellFrom.Text;
                                // The test-type text may show a display suffix in parentheses, so
                                // only the text before "(" is looked up. For example, "Heat (Std)"
                                // becomes "Heat".
                                if (gridCellFrom.Column.Key == "Procedure.TestInfo._testType" &&
                                    testName.Contains("(")) // get OMNI name not DisplayName
                                    testName = testName.Substring(0, testName.IndexOf("(", StringComparison.Ordinal))
                                        .Trim();
                                gridCellFrom.Column.ValueList.GetValue(testName, ref valueIndex);
                                // If the text is not found in the value list, the whole fill stops
                                // here, including the remaining columns, and the active cell is
                                // not cleared.
                                if (valueIndex < 0) return;
                                gridCellFrom.Column.ValueList.SelectedItemIndex = valueIndex;
                            }
                            CopyCell(grid, method, testInfo, colIdx, gridCellFrom, rowIndex, 0);
                        }
                    }
                }
                else if (selRowIndex > endRowIndex)
                {
                    // The upward fill goes from the row next to the source toward row 0.
                    // CopyCell's decrement relies on this order, because it reads the row below,
                    // which was just written.
                    for (int rowIndex = selRowIndex - 1; rowIndex >= endRowIndex; rowIndex--)
                    {
                        if (gridCellFrom.Column.Key == "Procedure.SampleInfo.SamplePanNumber" & step)
                        //  StepFill
                        {
                            CopyCell(grid, method, testInfo, colIdx, gridCellFrom, rowIndex, rowIndex - selRowIndex);
                        }
                        else
                        {
                            if (gridCellFrom.Column.ValueList != null && gridCellFrom.Column.ValueList.ItemCount > 0)
                            {
                                int valueIndex = -1;
                                string testName = gridCellFrom.Text;
                                if (gridCellFrom.Column.Key == "Procedure.TestInfo._testType" &&
                                    testName.Contains("(")) // get OMNI name not DisplayName
                                    testName = testName.Substring(0, testName.IndexOf("(", StringComparison.Ordinal))
                                        .Trim();
                                gridCellFrom.Column.ValueList.GetValue(testName, ref valueIndex);
                                if (valueIndex < 0) return;
                                gridCellFrom.Column.ValueList.SelectedItemIndex = valueIndex;
                            }
                            CopyCell(grid, method, testInfo, colIdx, gridCellFrom, rowIndex, 0);
                        }
                    }
                }
            }
            // Clears the active cell so no cell is left in edit mode after the fill.
            grid.ActiveCell = null;

        }
        /// <summary>
        /// Writes the source cell's value into row index. Pan numbers are stepped by increment,
        /// test types copy the whole method and test info, sample names skip calibration rows, and
        /// any other column copies the plain value.
        /// </summary>
        private void CopyCell(UltraGrid grid, object method, object testInfo, int columnIndex, UltraGridCell gCell, int index, int increment)
        {
            if (gCell.Column.Key == "Procedure.SampleInfo.SamplePanNumber" && increment != 0)
            {
                int newPanNumber;
                var tadata = gCell.Tag as TAIntSet;
                // Without the TAIntSet tag there is no maximum to wrap at, so the cell is left
                // unchanged.
                if (tadata == null) return;
                // Forward steps wrap within 1..max. With value 7, max 8 and increment 2, (7 + 2 -
                // 1) % 8 + 1 gives 1.
                if (increment > 0)
                    newPanNumber = (((int)gCell.Value + increment - 1) % tadata.max) + 1;
                else
                {
                    // Backward steps decrement the value in the row below, wrapping from 1 to max.
                    // With the row below at 1 and max 8, the result is 8.
                    newPanNumber = (int)grid.Rows[index + 1].Cells[columnIndex].Value;
                    if (newPanNumber == 1)
                        newPanNumber = tadata.max;
                    else
                        newPanNumber--;
                }
                grid.Rows[index].Cells[columnIndex].Value = newPanNumber;
            }
            else if (gCell.Column.Key == "Procedure.TestInfo.TestType" || gCell.Column.Key == "Procedure.TestInfo._testType")
            {
                var procNode = _accessor.GetProcedure(grid.Rows[index].Tag as string, _accessor.CurrentSequence);
                var ti = iiAccessor.GetObjectField("TestInfo", procNode);
                // The target's instrument mode and test type are replaced only when they differ,
                // by object comparison, from the source test info.
                if (iiAccessor.GetObjectProperty("_InstrumentMode", ti) != iiAccessor.GetObjectProperty("_InstrumentMode", testInfo))
                    iiAccessor.SetObjectProperty("_InstrumentMode", ti, new[] { iiAccessor.GetObjectProperty("_InstrumentMode", testInfo) });
                if (iiAccessor.GetObjectProperty("_TestType", ti) != iiAccessor.GetObjectProperty("_TestType", testInfo))
                    iiAccessor.SetObjectProperty("_TestType", ti, new[] { iiAccessor.GetObjectProperty("_TestType", testInfo) });
                grid.Rows[index].Cells[columnIndex].Value = gCell.Value;
                if (grid.Rows[index].Cells[columnIndex].ValueList == null)
                {
                    // A cell without a value list gets the layout's list for this column key, and
                    // a new list under that key is added if none exists.
                    grid.Rows[index].Cells[columnIndex].ValueList = ultraGrid1.DisplayLayout.ValueLists.IndexOf(grid.Rows[index].Cells[columnIndex].Column.Key) >= 0
                                                                        ? ultraGrid1.DisplayLayout.ValueLists[grid.Rows[index].Cells[columnIndex].Column.Key]
                                                                        : ultraGrid1.DisplayLayout.ValueLists.Add(grid.Rows[index].Cells[columnIndex].Column.Key);
                }
                AddValueListItems(grid.Rows[index].Cells[columnIndex].ValueList as Infragistics.Win.ValueList, _accessor);
                var tatns = iiAccessor.GetObjectField("_testType", testInfo) as TATemplateListSet;
                if (tatns != null && tatns.selections.Length != 0)
                {
                    // The first template selection of the source is applied through the close-up
                    // handler, as if the user had picked it from the list.
                    var cea = new CellEventArgs(grid.Rows[index].Cells[columnIndex]);
                    cea.Cell.Column.ValueList.SelectedItemIndex = tatns.selections[0];
                    OnAfterCellListCloseUp(grid, cea);
                }

                // The method is cloned with Helpers.CloneObject and adjusted for the target row's
                // instrument before it is stored as that procedure's Test.
                var cloneMethod = Helpers.CloneObject(method);
                cloneMethod = _accessor.SetMethodToInstrument(grid.Rows[index].Tag as string, cloneMethod);
                iiAccessor.SetObjectField("Test", procNode, new[] { cloneMethod });

                var cloneTestInfo = Helpers.CloneObject(testInfo);
                cloneTestInfo = _accessor.SetTestInfoToInstrument(grid.Rows[index].Tag as string, cloneTestInfo);
                iiAccessor.SetObjectField("TestInfo", procNode, new[] { cloneTestInfo });

                // The data row is refilled from the procedure before the source method's Layout is
                // copied onto the target's Test.
                FillADataRow(_table.Rows[index], index, grid.Rows[index].Tag as string);
                var test = iiAccessor.GetObjectField("Test", procNode);
                if (test != null)
                    iiAccessor.SetObjectField("Layout", test, new[] { iiAccessor.GetObjectField("Layout", method) });
            }
            else if (gCell.Column.Key == "Procedure.SampleInfo.Name")
            {
                var procNode = _accessor.GetProcedure(grid.Rows[index].Tag as string, _accessor.CurrentSequence);
                var ti = iiAccessor.GetObjectField("TestInfo", procNode);
                string templateName = iiAccessor.GetObjectProperty("_TestType", ti) as string;

                // Rows whose test type is a calibration template keep their sample name.
                if (_calibrationTemplates.Any(name => templateName == name))
                {
                    return;
                }
                grid.Rows[index].Cells[columnIndex].Value = gCell.Value;
            }
            else
                grid.Rows[index].Cells[columnIndex].Value = gCell.Value;

        }
        #endregion

        #region Context Menu opening
        private void OnCellContextMenuOpening(object sender, CancelEventArgs e)
        {
            // Shows the cell menu, trimmed to fit the right-clicked column and the user's rights.
            // The menu is cancelled over the filter row.
            if (_rightClickedCell == null) return;

            var item = sender as Control;
            if (item != null)
            {
                // The sender's location is taken as a screen point and turned into grid
                // coordinates for the hit test.
                _mousedownPt = item.Location;
            }
            Point p = ultraGrid1.PointToClient(_mousedownPt);
            UIElement element = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(p);
            if (element != null
            && (element.GetContext(typeof(UltraGridFilterRow)) is UltraGridFilterRow
                    || element.GetContext(typeof(UltraGridFilterCell)) is UltraGridFilterCell)
                    )
            {
                e.Cancel = true;
            }
            else
            {
                bool methodFlag = _rightClickedCell.Column.Key == "Procedure.TestInfo.TestType" ||
                                  _rightClickedCell.Column.Key == "Procedure.TestInfo._testType";

                // Users at the AllSettings or InstrumentControl level count as having instrument
                // control.
                bool hasInstrumentControlLevel = (iiAccessor.GetUserLevel(_accessor) == UserLevels.AllSettings ||
                              iiAccessor.GetUserLevel(_accessor) == UserLevels.InstrumentControl);
                // Method editing is blocked when the instrument is online and busy, and the
                // selected procedure is the scheduled one.
                bool isDirty = !_accessor.Startup.InstOffline &&
                                       _accessor.Startup.InstrumentState == ProcedureState.busy &&
                                       _accessor.ScheduledProcGuid == _accessor.SelectedProcedureGuid;
                var c = sender as ContextMenuStrip;
                if (c != null)
                {
                    c.Items["EditMethodToolStripMenuItem"].Visible = methodFlag && !isDirty;
                    // Editing stored signals is offered only on method columns, to users without
                    // instrument control, and while the procedure is not in use.
                    c.Items["editStroredSignalsToolStripMenuItem"].Visible = methodFlag && !hasInstrumentControlLevel && !isDirty;
                }
                // The increment and decrement fill items appear only on the pan-number column, and
                // the plain fill items are hidden on method columns.
                bool panNumberFilldown = _rightClickedCell.Column.Key == "Procedure.SampleInfo.SamplePanNumber";
                filldownIncrementPanNumberToolStripMenuItem.Visible = panNumberFilldown;
                fillupAndDecrementToolStripMenuItem.Visible = panNumberFilldown;
                filldownSelectedDataToolStripMenuItem.Visible = !methodFlag;
                fillupSelectedDataToolStripMenuItem.Visible = !methodFlag;
                applyToAllRowsToolStripMenuItem.Visible = !methodFlag;
                toolStripSeparator7.Visible = !methodFlag;
            }
        }

        #endregion Context Menu opening

     
    }
}
