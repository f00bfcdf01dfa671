/*
 * Handles the overview grid's events: cell edits, mouse clicks, selection, tooltips, visibility
 * and row drag-and-drop. Cell edits are checked by ValidateCellData, and reference-pan edits are
 * then written back through iiAccessor to one procedure or to every procedure of the sequence.
 * Mouse handlers record the right-clicked cell, column and drop index, and the context menus and
 * drop logic use them later. The flags _blockValidating, BlockUpdateSelections and BlockRowSelect
 * are raised around calls that would otherwise set off these handlers again. During a drag,
 * OnDragOver keeps _dropIndex and the drop guide line up to date, and OnPasteRuns uses _dropIndex.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.Common.DataExportSchema;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc.BaseInterface;

#endregion Using directives

namespace CalroVex.ThermalGeneral
{
   /// <summary>
   /// Main Class for the Overview tableView
   /// </summary>
   public partial class TATableViewForm : Form, ITATableView
   {
      #region TableViewEvents

      void OnTableCellValueChanging(object sender, DataColumnChangeEventArgs e)
      {
         // While _blockValidating is raised, changes made by this handler's own write-backs return
         // here at once; only the _testType column is still processed.
         if (_blockValidating && e.Column.ColumnName != "Procedure.TestInfo._testType") return;
         Type columnType = e.ProposedValue.GetType();

         // The proposed value goes on only if its type matches the column or it is DBNull, and
         // only when the accessor holds at least one procedure and _drIndex points inside that
         // list.
         if ((columnType == e.Column.DataType || columnType == typeof(DBNull))
             && _accessor.procedureGUIDs.Length > 0)
         {
            if (_drIndex < 0 || _drIndex >= _accessor.procedureGUIDs.Length)
               return;

            // DBNull becomes the column type's default: "" for string, 0d for double, 0 for int.
            // Any other column type throws, so a new column type needs a branch here.
            if (columnType == typeof(DBNull))
            {
               if (e.Column.DataType == typeof(String))
                  e.ProposedValue = "";
               else if (e.Column.DataType == typeof(double))
                  e.ProposedValue = 0d;
               else if (e.Column.DataType == typeof(int))
                  e.ProposedValue = 0;
               else
                  throw new NotImplementedException(ThermalResources.Properties.Resources.TATableViewForm_OnTableCellValueChanging_The_data_type_has_not_been_implemented);
            }
            Object value = e.ProposedValue;
            // A reference pan number is validated by its first character only; for a proposed
            // "3..." the value checked is the int 3.
            if (e.Column.ColumnName == "Procedure.SampleInfo.ReferencePanNumber")
            {
               string panNumber = e.ProposedValue as string;
               if (!string.IsNullOrEmpty(panNumber))
               {
                  value = Convert.ToInt32(panNumber.Substring(0, 1));
               }
            }
            // FillingProcGuid is set to the edited row's procedure before validation, so
            // ValidateCellData can use it.
            FillingProcGuid = _accessor.procedureGUIDs[_drIndex];
            string vmsg;
            bool valid = ValidateCellData(e.Row, e.Column, value, out vmsg);
            if (valid)
            {
               this.Cursor = Cursors.WaitCursor;
               // With AS enabled, a pan number change looks up that entry in the reference pan
               // array and applies it to the edited row's procedure. TableViewDataChanged is then
               // raised for that procedure.
               if (e.Column.ColumnName == "Procedure.SampleInfo.ReferencePanNumber" && _accessor.IsASEnabled)
               {
                  string panNumber = e.ProposedValue as string;
                  if (!string.IsNullOrEmpty(panNumber))
                  {
                     int number = Convert.ToInt32(panNumber.Substring(0, 1));
                     ReferenceData refPanInfo = iiAccessor.GetReferncePanInfoArray(_accessor)[number];
                     if (_drIndex >= 0 && _drIndex < _accessor.procedureGUIDs.Length)
                     {
                        // The flag stays raised during the write-back, so column changes it raises
                        // return early at the top of this handler; it is lowered once the event is
                        // raised.
                        _blockValidating = true;
                        iiAccessor.setPanRefToAProcedure(refPanInfo, _accessor, _drIndex, _accessor.selectedSequenceGuid, _accessor.procedureGUIDs[_drIndex]);
                        if (TableViewDataChanged != null)
                        {
                           TableViewDataChanged(_accessor, new ProcedureContentChangedEventArgs("", _sequenceGuid, _accessor.procedureGUIDs[_drIndex], null));
                        }
                        _blockValidating = false;
                     }
                  }
               }
               else if (
               e.Column.ColumnName == "Procedure.SampleInfo.ReferenceSize" ||
               (e.Column.ColumnName == "Procedure.SampleInfo.ReferencePanMass" && _accessor.IsASEnabled))
               {
                  // A reference size edit, or a pan mass edit with AS enabled, changes the shared
                  // reference pan entry chosen by this row's ReferencePanNumber. That entry is
                  // then pushed to all procedures of the sequence.
                  _blockValidating = true;
                  if (_drIndex >= 0 && _drIndex < ultraGrid1.Rows.Count)
                  {
                     object rowProc = _accessor.GetProcedureByGuid(ultraGrid1.Rows[_drIndex].Tag as string);
                     object sampleInfo = iiAccessor.GetObjectField("SampleInfo", rowProc);

                     if (sampleInfo != null)
                     {
                        object refNumber = iiAccessor.GetObjectField("ReferencePanNumber", sampleInfo);
                        if (refNumber is TAIntSet)
                        {
                           TAIntSet intSet = refNumber as TAIntSet;
                           if (intSet != null)
                           {
                              int number = intSet.value;
                              ReferenceData[] PanInfoArray = iiAccessor.GetReferncePanInfoArray(_accessor);
                              // The pan number must be a valid index into the array, or nothing is
                              // written. The cast to double relies on the earlier type check,
                              // where DBNull already became 0d.
                              if (number >= 0 && number < PanInfoArray.Length)
                              {
                                 if (e.Column.ColumnName == "Procedure.SampleInfo.ReferenceSize")
                                    PanInfoArray[number].ReferenceSize = (double)e.ProposedValue;
                                 else
                                    PanInfoArray[number].ReferencePanMass = (double)e.ProposedValue;

                                 // The array is stored back before the entry is spread, so every
                                 // procedure in the sequence gets the updated values.
                                 iiAccessor.SetReferncePanInfoArray(_accessor, PanInfoArray);
                                 iiAccessor.setPanRefToAllProcedures(PanInfoArray[number], _accessor, _sequenceGuid);
                              }
                           }
                        }
                     }
                  }
                  _blockValidating = false;
               }
               else if (_accessor.Startup.InstType == "NGDSC" && e.Column.ColumnName == "Procedure.SampleInfo.PanType" && _accessor.IsASEnabled)
               {
                  _blockValidating = true;
                  if (_drIndex >= 0 && _drIndex < ultraGrid1.Rows.Count)
                  {
                     object rowProc = _accessor.GetProcedureByGuid(ultraGrid1.Rows[_drIndex].Tag as string);
                     object sampleInfo = iiAccessor.GetObjectField("SampleInfo", rowProc);

                     // If ReferencePanNumber is not a TAIntSet, pan entry 0 is updated.
                     int number = 0;
                     object refNumber = iiAccessor.GetObjectField("ReferencePanNumber", sampleInfo);
                     if (refNumber is TAIntSet)
                     {
                        TAIntSet intSet = refNumber as TAIntSet;
                        if (intSet != null)
                        {
                           number = intSet.value;
                        }
                     }
                     ReferenceData[] PanInfoArray = iiAccessor.GetReferncePanInfoArray(_accessor);
                     // The chosen pan type comes from the active cell's tag: its list item at the
                     // first selection index.
                     TAListSet<string> panType = ultraGrid1.ActiveCell.Tag as TAListSet<string>;
                     if (panType != null)
                     {
                        PanInfoArray[number].PanType = panType.items[panType.selections[0]];
                     }

                     iiAccessor.SetReferncePanInfoArray(_accessor, PanInfoArray);
                     iiAccessor.setPanRefToAllProcedures(PanInfoArray[number], _accessor, _sequenceGuid);
                  }
                  _blockValidating = false;
               }

               this.Cursor = Cursors.Default;
            }
         }
      }

      /// <summary>
      /// Moving a column changes cell positions, so the selection frame is placed again.
      /// </summary>
      void OnAfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
      {
         RelocateSelectionsFrame();
      }

      /// <summary>
      /// A row resize changes cell bounds, so the selection frame is placed again.
      /// </summary>
      void OnAfterRowResize(object sender, RowEventArgs e)
      {
         RelocateSelectionsFrame();
      }

      /// <summary>
      /// OnAfterSelectChange
      /// When a new row is selected within the Grid, show the corresponding overview
      /// in the specific table view window.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnAfterSelectChange(object sender, AfterSelectChangeEventArgs e)
      {
         UltraGrid grid = sender as UltraGrid;
         if (grid != null)
         {
            SelectedCellsCollection cells = grid.Selected.Cells;

            // With no cells selected, the selected rows are passed to the procedure list form.
            // BlockUpdateSelections is raised during the call so that a change coming back from
            // that form is not sent again.
            if (cells.Count == 0 && !BlockUpdateSelections)
            {
               TAProcedureListForm plf = GetProcedureListFormBySeqID(_sequenceGuid);
               if (plf != null)
               {
                  BlockUpdateSelections = true;

                  plf.UpdateSelectedItem(ultraGrid1.Selected.Rows.All);

                  BlockUpdateSelections = false;
               }
            }
            // The frame is moved only while the fill-down hover flag set in OnMouseMove is on.
            if (_filldownSelKeyDown)
               RelocateSelectionsFrame();
            // Selecting exactly one cell selects its row's item in the procedure list form.
            if (cells.Count == 1)
               SelectItemInProcedureListForm(cells[0].Row.Index);
         }
      }

      void OnMouseDown(object sender, MouseEventArgs e)
      {
         UltraGrid grid = sender as UltraGrid;
         if (grid != null)
         {
            // A grid with one row while the accessor has no procedures, outside IncompleteView, is
            // turned into a real first procedure on any click: the table is cleared and an empty
            // procedure is appended.
            if (grid.Rows.Count == 1 && _accessor.procedureGUIDs.Length == 0 && _sequenceGuid != "IncompleteView")
            {
               _table.Rows.Clear();
               _accessor.procedureGUIDs = _accessor.AppendProcedure(String.Empty, SequenceGuid);
               UpdateButtonStates();
            }
            else if (e.Button == MouseButtons.Right)
            {
               Point pt = ultraGrid1.PointToScreen(e.Location);
               var _accessObject = ultraGrid1.DisplayLayout.UIElement.HitTest(pt.X, pt.Y);
               // The hit element's name ends in a 1-based row number. For "DataTable row 3", " row
               // " is found at index 9, Substring(14) gives "3", and _dropIndex becomes 2.
               if (_accessObject != null && _accessObject.Name != null && _accessObject.Name.IndexOf("DataTable row ", StringComparison.Ordinal) == 0)
               {
                  int index = _accessObject.Name.IndexOf(" row ", StringComparison.Ordinal);
                  if (index > 0)
                  {
                     _dropIndex = Convert.ToInt32(_accessObject.Name.Substring(index + 5)) - 1;
                     // While _coping is set, the drop guide line is moved 5 pixels above the row
                     // that was right-clicked.
                     if (_coping)
                     {
                        Rectangle pos = grid.RectangleToClient(_accessObject.Bounds);
                        _pbDropGuidLine.Location = new Point(0, pos.Y - 5);

                     }
                  }
               }

               // The right-clicked cell or column is stored for OnMouseUp and the menus. A
               // right-clicked column header is also added to the selected columns.
               var _uiElement = ((UltraGrid)sender).DisplayLayout.UIElement.ElementFromPoint(e.Location);
               if (_uiElement != null)
               {
                  if (_uiElement.GetContext(typeof(UltraGridCell)) != null)
                  {
                     _rightClickedCell = _uiElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                  }
                  else if (_uiElement.GetContext(typeof(UltraGridColumn)) != null)
                  {
                     _rightClidkedColumn = _uiElement.GetContext(typeof(UltraGridColumn)) as UltraGridColumn;
                     if (_rightClidkedColumn != null)
                     {
                        ultraGrid1.Selected.Columns.Add(_rightClidkedColumn.Header);
                     }
                  }
               }


            }
         }

      }

      void OnAfterRowActived(object sender, EventArgs e)
      {
         // Rows without a procedure GUID tag, or a hidden grid, are ignored.
         if (ultraGrid1.ActiveRow.Tag == null || !ultraGrid1.Visible) return;
         this.Cursor = Cursors.WaitCursor;
         // The accessor's selected procedure changes only when it differs from the active row.
         // BlockUpdateSelections is raised during the change so the selection is not pushed back
         // to the procedure list.
         if (!BlockRowSelect && _accessor.SelectedProcedureGuid != ultraGrid1.ActiveRow.Tag as string)
         {
            BlockUpdateSelections = true;

            _accessor.SelectedProcedureGuid = ultraGrid1.ActiveRow.Tag as string;

            BlockUpdateSelections = false;
         }
         // BlockRowSelect holds for a single activation only and is cleared here every time.
         BlockRowSelect = false;
         HideSelectionsFrame(true);

         UpdateButtonStates();
         this.Cursor = Cursors.Default;
      }


      /// <summary>
      /// OnMouseUp
      /// Check to see if the right button is clicked and a remove item is right clicked, then display the Row context menu
      /// Check to see if the a cell is clicked, and a overview cell is right clicked, then we display the Cell menu
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnMouseUp(object sender, MouseEventArgs e)
      {
         Point p = new Point(e.X, e.Y);
         if (e.Button == MouseButtons.Right)
         {
            // If the row-selector context area is right-clicked, display the Columns Selector dialog
            if (e.X < RowSelectorWidth && e.Y < ultraGrid1.DisplayLayout.Bands[0].Columns[0].Header.Height)
            {
               HideSelectionsFrame(true);
               TableViewColumnSelector arse = new TableViewColumnSelector(ultraGrid1, _accessor, true)
               {
                  selectedColumn = ultraGrid1.DisplayLayout.Bands[0].Columns[0]
               };
               arse.ShowDialog();
            }
            else
            {
               var _uiElement = ((UltraGrid)sender).DisplayLayout.UIElement.ElementFromPoint(p);
               if (_uiElement != null)
               {
                  if (_uiElement.GetContext(typeof(UltraGridCell)) != null)
                  {
                     // _rightClickedCell comes from OnMouseDown. A cell in a NoEdit row, or an
                     // NGDSC cell in a NoEdit column, returns without showing any menu.
                     if (_rightClickedCell != null)
                     {
                        //Can not edit this cell
                        if (_rightClickedCell.Row.Activation == Infragistics.Win.UltraWinGrid.Activation.NoEdit ||
                           (_accessor.Startup.InstType == "NGDSC" && _rightClickedCell.Column.CellActivation == Infragistics.Win.UltraWinGrid.Activation.NoEdit))
                           return;

                        ultraGrid1.ActiveCell = _rightClickedCell;

                        // Edit mode starts only when no modifier key is held, so Ctrl or Shift
                        // right-clicks leave the cell selected without editing.
                        if (ModifierKeys == Keys.None)
                           EnterEditMode(ultraGrid1);

                        if (ultraGrid1.ActiveCell != null)
                           ultraGrid1.ActiveCell.Selected = true;
                     }

                     CellMenuStrip.Show(ultraGrid1, p);
                  }
                  else if (_uiElement.GetContext(typeof(UltraGridRow)) != null)
                  {
                     HideSelectionsFrame(true);
                     RowMenuStrip.Show(ultraGrid1, p);
                  }

                  else if (_uiElement.GetContext(typeof(UltraGridColumn)) != null)
                  {
                     HideSelectionsFrame(true);
                     ColumnMenuStrip.Show(ultraGrid1, p);
                  }


               }
            }
         }
         else if (e.Button == MouseButtons.Left)
         {
            var _uiElement = ((UltraGrid)sender).DisplayLayout.UIElement.ElementFromPoint(p);
            if (_uiElement != null)
            {
               // A left click on a row can change which actions apply, so the button states are
               // refreshed.
               if (_uiElement.GetContext(typeof(UltraGridRow)) != null)
               {
                  UpdateButtonStates();
               }
            }
         }
      }


      /// <summary>
      /// OnTooltipPopup
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnTooltipPopup(object sender, PopupEventArgs e)
      {
      }

      /// <summary>
      /// Mouse entering the overview, stay there long enough, and we will show them the tooltip
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnMouseEnterElement(object sender, UIElementEventArgs e)
      {
         // Tooltips are shown only for the sequence currently selected in the accessor.
         if (_sequenceGuid != _accessor.selectedSequenceGuid)
            return;
         UltraGrid grid = sender as UltraGrid;
         if (grid != null)
         {
            UltraGridCell gcell = e.Element.GetContext(typeof(UltraGridCell)) as UltraGridCell;

            // Any element that is not a cell, or a cell with a negative row index, clears the
            // tooltip.
            if (gcell != null && gcell.Row.Index >= 0)
            {
               string str = GetCellTipText(gcell);
               // The tooltip title is the column's label, found by its column key in ColumnLabels.
               tooltipProvider.ToolTipTitle = ColumnLabels[gcell.Column.Key];
               tooltipProvider.SetToolTip(grid, str);
            }
            else tooltipProvider.SetToolTip(grid, "");
         }
      }

      private string GetCellTipText(UltraGridCell gCell)
      {
         string protoName;
         object protoInsance;

         // Rows without a procedure GUID tag get no tooltip text.
         string procGUID = gCell.Row.Tag as string;
         if (procGUID == null)
            return string.Empty;

         GetNameInstanceFromColumnKey(gCell.Column.Key, _accessor, procGUID, out protoName, out protoInsance);
         Type type;
         Object cellData = iiAccessor.GetData(protoInsance, protoName, out type);
         string tipText = string.Empty;
         // Only the test type columns get text: a numbered list of the procedure's segments. All
         // other columns return an empty string.
         if (gCell.Column.Key == "Procedure.TestInfo.TestType" || gCell.Column.Key == "Procedure.TestInfo._testType")
         {
            object objSegment;
            string SegmentsName;
            GetNameInstanceFromColumnKey("Procedure.Test.Segments", _accessor, procGUID, out SegmentsName, out objSegment);
            if (objSegment != null)
            {
               object objSegmentsCol = iiAccessor.GetObjectField("Segments", objSegment);
               if (objSegmentsCol != null)
               {
                  // The text is cached in the segments collection's TooltipText property. It is
                  // rebuilt when the cache is empty and the cell holds a list set, and on every
                  // call for a design accessor.
                  tipText = iiAccessor.GetObjectProperty("TooltipText", objSegmentsCol) as string;
                  if (string.IsNullOrEmpty(tipText) && (cellData is TAListSet<string> || cellData is TATemplateListSet) || _accessor.IsDesignAccessor())
                  {
                     tipText = Resources.TATableViewForm_GetCellTipText_;
                     int count = iiAccessor.CollectionGetCount(objSegmentsCol);
                     for (int i = 0; i < count; i++)
                     {
                        object objSegment1 = iiAccessor.CollectionGetItem(objSegmentsCol, i);
                        string segStr = iiAccessor.GetFormatedSegmentString(objSegment1);
                        // Each segment adds one line; two segments give "1. first\r2. second\r"
                        // after the resource prefix.
                        tipText += $"{i + 1}. {segStr}\r";
                     }
                     iiAccessor.SetObjectProperty("TooltipText", objSegmentsCol, new object[] { tipText });
                  }
               }

            }

         }
         return tipText;
      }

      /// <summary>
      /// Mouse moving within the grid
      /// Used to track the cursor so we can highlight the cells close to certain cell
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnMouseMove(object sender, MouseEventArgs e)
      {
         UltraGrid grid = sender as UltraGrid;
         Point p = new Point(e.X, e.Y);
         var _uiElement = ((UltraGrid)sender).DisplayLayout.UIElement.ElementFromPoint(p);
         if (_uiElement != null)
         {
            UltraGridCell mCell = _uiElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            // Filter row cells are ignored.
            if (mCell is UltraGridFilterCell) return;
            // When the pointer first reaches a selected or active cell, the fill-down flag is set
            // once and its row becomes the selection frame's anchor. The frame is placed only for
            // rows tagged with a procedure.
            if (mCell != null && grid != null)
               if (!_filldownSelKeyDown && (mCell.Selected || (grid.ActiveCell != null && mCell == grid.ActiveCell)))
               {
                  _filldownSelKeyDown = true;
                  if (_selectionFrame != null)
                     _selectionFrame.AnchorRow = mCell.Row.Index;
                  if (mCell.Row.Tag != null)
                     RelocateSelectionsFrame();
               }
            if (ultraGrid1.ActiveCell != null)
            {
               FilldownSelKeyDown = false;
               UIElement element = ultraGrid1.ActiveCell.GetUIElement();
               // The frame is shown while the pointer is over the active cell and that cell's row
               // has a procedure tag. It is hidden over an untagged row or when the pointer leaves
               // the grid's bounds.
               if (element != null && element.Rect.Contains(e.Location))
               {
                  if (mCell != null && mCell.Row.Tag != null)
                  {
                     HideSelectionsFrame(false);
                     RelocateSelectionsFrame();
                  }
                  else
                     HideSelectionsFrame(true);
               }
               else if (!ultraGrid1.Bounds.Contains(e.Location))
               {
                  HideSelectionsFrame(true);
               }
            }
         }
      }



      /// <summary>
      /// OnDoubleClickHeader
      /// Show the header customizer form from double click the Column headers
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnDoubleClickHeader(object sender, DoubleClickHeaderEventArgs e)
      {
         // Any double click on a header opens the column customizer.
         OnCustmizeColmuns(this, new EventArgs());
      }


      /// <summary>
      /// OnClickCell
      /// Single click on a cell
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnClickCell(object sender, ClickCellEventArgs e)
      {
         // A click on a cell makes its row the anchor for fill-down.
         if (_selectionFrame != null)
            _selectionFrame.AnchorRow = e.Cell.Row.Index;
      }

      void OnGridVisible(object sender, EventArgs e)
      {
         // The tool strip is enabled only when the view is bound to a sequence. Nothing else runs
         // while the form is hidden or unbound.
         toolStrip1.Enabled = !String.IsNullOrEmpty(_sequenceGuid);
         if (!Visible || String.IsNullOrEmpty(_sequenceGuid)) return;
         TASequenceViewForm seqView = Application.OpenForms["TASequenceViewForm"] as TASequenceViewForm;
         // The first visible table view becomes the accessor's linked view, and the sequence view
         // form is switched to this sequence when it shows another one.
         if (_accessor.LinkedTableView == null)
            _accessor.LinkedTableView = this;
         if (seqView != null && seqView.ActiveSeqName != _sequenceGuid)
         {
            seqView.Accessor = _accessor;
            seqView.ActiveSeqName = _sequenceGuid;
         }
         // Rows are reloaded only when the grid's row list differs from the accessor's procedure
         // GUIDs, the active document allows table rows to be loaded, and a current procedure
         // exists.
         if(!iiAccessor.IsTwoListsSame(_accessor.procedureGUIDs, ultraGrid1.Rows))
         {
            MainApp.App.MainForm.Cursor = Cursors.WaitCursor;            
            var docViewApp = MainApp.App as IDocViewApp;
            if (docViewApp != null)
            {
               var doc = docViewApp.ActiveDoc as SyteRobleDoc;
               if (doc != null && doc.AllowLoadTableRows)
               {
                  if (_accessor.CurrentProcedure != null)
                  {
                     // NoExperimentViewUpdate is raised while rows are reloaded and lowered right
                     // after.
                     iiAccessor.NoExperimentViewUpdate = true;
                     UpdateDataRows(ultraGrid1, _accessor.procedureGUIDs);
                     iiAccessor.NoExperimentViewUpdate = false;
                  }
               }
            }
            MainApp.App.MainForm.Cursor = Cursors.Default;
         }
         // Read-only columns are set again on every visible pass, whether or not rows were
         // reloaded.
         SetColumnsReadOnly();
      }

      static string[] GetGridGuidList(UltraGrid grid)
      {
         // Returns one entry per grid row in row order; a tag that is not a string gives null.
         string[] gridRowGuids = new string[grid.Rows.Count];

         for (int i = 0; i < gridRowGuids.Length; i++)
         {
            gridRowGuids[i] = grid.Rows[i].Tag as string;
         }

         return gridRowGuids;
      }


      /// <summary>
      /// Copy one or more overview tables to Clipboard for exporting to spreadsheet
      /// </summary>
      public void CopyTableForExcel()
      {
         // Copying with headers is switched on only for this copy, and the default is restored
         // afterwards. All rows remain selected after the call.
         ultraGrid1.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.CopyWithHeaders;

         ultraGrid1.Selected.Rows.AddRange((UltraGridRow[])ultraGrid1.Rows.All);
         ultraGrid1.PerformAction(UltraGridAction.Copy);

         ultraGrid1.DisplayLayout.Override.ResetAllowMultiCellOperations();
      }
      #endregion TableViewEvents


      #region EventHandler
      /// <summary>
      /// OnCopyRuns
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void OnCopyRuns(object sender, EventArgs e)
      {
      }

      void OnPasteRuns(object sender, EventArgs e)
      {
         // A paste needs a drop index from a right-click or drag. The target row is deselected
         // first so it is not pasted onto itself.
         if (_dropIndex < 0) return;
         ultraGrid1.Rows[_dropIndex].Selected = false;
         if (ultraGrid1.Selected.Rows.Count == 0)
            return;
         DoDragAndDrop(ultraGrid1, ultraGrid1.Selected.Rows, -1, _dropIndex, DragDropEffects.Copy);
         UpdateButtonStates();
      }


      void OnSelectionDrag(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // The drop index is cleared at the start of each drag, so a paste only uses a target
         // picked during this drag.
         _dropIndex = -1;
         UltraGrid grid = sender as UltraGrid;
         if (grid != null && grid.Selected.Rows.Count == 0)
            return;


         // The drag data is the selected rows collection; OnDragOver accepts only this type as the
         // first data format.
         ultraGrid1.DoDragDrop(ultraGrid1.Selected.Rows, DragDropEffects.Copy | DragDropEffects.Move);
      }

      void OnDragOver(object sender, DragEventArgs e)
      {
         var grid = sender as UltraGrid;
         // Drops are refused in IncompleteView, and when no rows are selected.
         if (_sequenceGuid == "IncompleteView")
         {
            e.Effect = DragDropEffects.None;
            _isDraging = false;
         }
         else if (grid == null || grid.Selected.Rows.Count == 0 )
         {
            e.Effect = DragDropEffects.None;
            _isDraging = false;
         }
         else
         {
            try
            {

               string[] formats = e.Data.GetFormats();

               if (formats == null || formats.Length == 0 || !(e.Data.GetData(formats[0]) is SelectedRowsCollection))
               {
                  e.Effect = DragDropEffects.None;
                  return;
               }

               if (e.Data.GetDataPresent(formats[0]))
               {
                  // In KeyState, 1 is the left button and 8 is Ctrl, so 9 means Ctrl with the left
                  // button held: a copy. Any other state means a move.
                  e.Effect = (e.KeyState == 9 ? DragDropEffects.Copy : DragDropEffects.Move);
               }

               // The first DragOver of a drag records its start point. The guide line compares
               // against it to decide whether the drop goes below or above a row.
               if (!_isDraging)
               {
                  _isDraging = true;
                  _begingDragPoint = grid.PointToClient(new Point(e.X, e.Y));
               }

               Point p = grid.PointToClient(new Point(e.X, e.Y));

               // Dragging within 20 pixels of an edge scrolls by one line; in a 400-pixel grid, y
               // 385 scrolls down.
               if (p.Y < 20)
                  grid.ActiveRowScrollRegion.Scroll(RowScrollAction.LineUp);
               else if (p.Y > grid.Height - 20)
                  grid.ActiveRowScrollRegion.Scroll(RowScrollAction.LineDown);

               var _uiElement = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(p);
               UltraGridRow row = _uiElement != null ? _uiElement.GetContext(typeof(UltraGridRow), true) as UltraGridRow : null;
               _dropIndex = row != null ? row.Index : -1;
               System.Diagnostics.Trace.WriteLine("Drop index = " + _dropIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));

               //Select all means only do Copy/Paste
               if ((e.Data.GetData(formats[0]) as SelectedRowsCollection) != null)
               {
                  //Switching procedure to the beginning of the overview (top row) requires taking teh instrument offline first.
                  if (
                    (!_accessor.Startup.InstOffline &&
                      ((SelectedRowsCollection)(e.Data.GetData(formats[0])))[0].Index == 0 &&
                      _accessor.Startup.InstrumentState != ProcedureState.Running &&
                      ((SelectedRowsCollection)(e.Data.GetData(formats[0])))[0].Tag as string == _accessor.ScheduledProcGuid &&
                      e.Effect == DragDropEffects.Move))
                  {
                     e.Effect = DragDropEffects.None;
                     _isDraging = false;
                     _pbDropGuidLine.Visible = false;
                     return;
                  }
                  // Dropping is refused onto row 0 when it holds the scheduled procedure and the
                  // instrument is not running. It is also refused above all rows, where no row is
                  // hit and y is under 30.
                  if(_dropIndex == 0 && (ultraGrid1.Rows[_dropIndex].Tag as string == _accessor.ScheduledProcGuid && _accessor.Startup.InstrumentState != ProcedureState.Running) || (_dropIndex < 0 && p.Y < 30))
                  {
                     e.Effect = DragDropEffects.None;
                     _isDraging = false;
                     _pbDropGuidLine.Visible = false;
                     return;
                  }


                  if (_dropIndex >= 0)
                  {
                     _pbDropGuidLine.Width = grid.ClientRectangle.Width;
                     var scrollOverElement = grid.DisplayLayout.UIElement.HitTest(e.X, e.Y);
                     if (scrollOverElement != null)
                     {
                        Rectangle pos = grid.RectangleToClient(scrollOverElement.Bounds);
                        if (row != null)
                        {
                           // The line is moved only below one row height plus half the font
                           // height. With a 20-pixel row and a 13-pixel font that is y 26; nearer
                           // the top the line stays where it was.
                           int r = row.Height + grid.Font.Height / 2;
                           // Prevent move overview upon the beginning of other overview.
                           if (p.Y >= r)
                              _pbDropGuidLine.Location = p.Y > _begingDragPoint.Y ? new Point(0, pos.Y + pos.Height - 3) : new Point(0, pos.Y - 5);

                        }
                     }
                     else
                     {
                        if (row != null)
                        {
                           // Without a hit element, the line is placed at the bottom of the target
                           // row's first cell.
                           var pos = row.Cells[0].GetUIElement().Rect;
                           _pbDropGuidLine.Location = new Point(pos.X, pos.Y + pos.Height - 5);
                        }
                     }

                     _pbDropGuidLine.Visible = true;

                  }
                  else
                     _pbDropGuidLine.Visible = true;
               }
            }
            catch (Exception ex)
            {
               // Any exception here is only logged at verbose level, with no dialog, so a failure
               // in one DragOver does not end the drag.
               MainAppNotify.NotifyNoDialog(NotificationLevel.Verbose, 1009, Resources.TATableViewForm_OnDragOver_OnDragOver_threw_exception_ + ex.Message, ex, false);
            }
         }
      }

      #endregion

   }
}
