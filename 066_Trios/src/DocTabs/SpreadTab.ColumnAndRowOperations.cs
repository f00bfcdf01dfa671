/*
 * Handles column and row edits on the spreadsheet tab: editing and deleting user-defined columns,
 * redefining columns through a dialog, preparing undo data before column headers are deleted,
 * resetting columns or presentation, marking rows invalid, copying and exporting images, and
 * adding or editing row comments. Most edits are wrapped in a SpreadsheetCommand that holds
 * GridCommand or RowCommand items and are run through the host document's IUndoHelper.Do so they
 * can be undone. Every dialog is bracketed by OnModalFormShown and OnModalFormClosed, with the
 * close call in a finally block. Column edits work on a clone of _viewSettings.ColumnSettings, and
 * the new list is only installed through a replace step.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq;

using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;

using Infragistics.Win;
using Infragistics.Win.Print;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinPrintPreviewDialog;

using Divelements.SandRibbon;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.PdfPrinting;
using CalroVex.CommonComponents.Analysis;

using CalroVex.Utils;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

using CalroVex.RibbonSupport;

using Trios.Spreadsheet;
using Trios.Dialogs;
using CalroVex.Common.General.ModalDialogSentinel;
using Trios.Properties;
using CalroVex.Common.RenmeDor.PyThunk;

using ColumnHeader = Infragistics.Win.UltraWinGrid.ColumnHeader;
#endregion

namespace Trios.DocTabs
{
    public partial class SpreadTab: ResultsTabBase, ISelectableView, IViewPreferences, IPropertiesView, ISelectionStrategyFilter, IHasPointData, ITextExportSupport, ISpreadsheet, ISpreadsheetStatistics, IHasResultsLog, ISpreadsheetResultsLog, IZoneVariableList, ICmdConsumerExtended, IViewInitialized, ISpreadsheetHelper
    {

        #region Operations

        #region Private Part

        /// <summary>
        /// Opens UserVariablesForm on the selected column's variable and does nothing when that
        /// column is not user-defined; any exception from the dialog is written to Trace rather
        /// than rethrown, and the finally block still closes the modal bracket.
        /// </summary>
        private void EditUserColumn()
        {
            UserDefinedVariable udv = GetSelectedColumnAsUserDefinedVariable();
            if (udv != null)
            {
                UserDefinedVariable editVariable = udv;
                // The variable's IsGlobal flag is passed to the form as its second argument.
                bool data_Variable = udv.IsGlobal;

                IVariablePreferences variablePreferences = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;

                ResultsMatrix results = _resultsGridData.Results;

                using (var d = DialogWrapper.CreateFromForm(new UserVariablesForm(editVariable, data_Variable, variablePreferences, results)))
                {
                    this.OnModalFormShown();
                    try
                    {
                        // The first lambda reads back whether variable ids changed and the
                        // variable Guid, and the last one gets a result for the same edit from the
                        // registered ITriosModalDialogDefaultResultProvider.
                        var result = d.ShowDialog(EuphylliaAppWrap.Instance.MainForm, (_, dlg) => (dlg.VariableIdsChanged, dlg.VariableId), () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetEditUserColumnDialogResult(editVariable, variablePreferences, results));

                        System.Windows.Forms.DialogResult dlgResult;
                        bool variableIdsChanged = false;
                        Guid variableGUID;

                        (dlgResult, (variableIdsChanged, variableGUID)) = result;

                        if (dlgResult == DialogResult.OK)
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                    finally
                    {
                        this.OnModalFormClosed();
                    }
                }

            }

        }

        /// <summary>
        /// Removes the selected user-defined column by editing a cloned column list and installing
        /// it through ReplaceDataProcedureSettings; it also drops the variable from the results and
        /// from VariablesManager, and is not passed to the undo helper.
        /// </summary>
        private void DeleteUserColumn()
        {
            UserDefinedVariable variable = GetSelectedColumnAsUserDefinedVariable();
            if (variable != null)
            {
                //the column to delete is in the set clone list
                List<ColumnDataPersist> columns = _viewSettings.ColumnSettings.Clone().ColumnSettings;
                // The column index is used both as a visible-position limit and as a list index.
                // With removedPosition 3, entries at visible positions 4 and 5 move to 3 and 4,
                // then the entry at list index 3 is removed.
                int removedPosition = GetSelectedSpreadsheetColumn().ColumnIndex;

                foreach (ColumnDataPersist thisColumn in columns)
                {
                    if (thisColumn.VisiblePosition > removedPosition)
                    {
                        thisColumn.VisiblePosition--;
                    }
                }
                //remove the column
                columns.RemoveAt(removedPosition);
                // Letters must be reassigned after the removal because each entry's letter comes
                // from its list index.
                AssignColumnLetters(columns);

                //set the results object
                if (_viewSettings.DataProcedureSettings is SpreadsheetDataProcedureSettings sdps)
                {
                    var newSettings = sdps.Clone();
                    newSettings.ColumnSettings = columns;
                    ReplaceDataProcedureSettings(newSettings);

                    // RemoveVariable is only called when the results actually contain the
                    // variable.
                    if (_resultsGridData.Results.ContainsVariable(variable.Id))
                    {
                        _resultsGridData.Results.RemoveVariable(variable.Id);
                    }
                }
                //remove it from the manager
                VariablesManager.Instance.RemoveVariable(variable);
            }
        }

        /// <summary>
        /// Returns null when no column is selected, when its Variable is not an IVariable, when its
        /// type is not UserDefinedVariable, or when the wrapped variable does not cast to
        /// UserDefinedVariable.
        /// </summary>
        private UserDefinedVariable GetSelectedColumnAsUserDefinedVariable()
        {
            UserDefinedVariable retVal = null;
            SpreadsheetColumn ssCol = GetSelectedSpreadsheetColumn();
            if (ssCol != null)
            {
                IVariable spreadVariable = ssCol.Variable as IVariable;
                if (spreadVariable != null)
                {
                    if (spreadVariable.Type == VariableType.UserDefinedVariable)
                    {
                        retVal = spreadVariable.Variable as UserDefinedVariable;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Entry 0 is skipped, and entry i gets the characters for i - 1, so entries 1, 2 and 3 get
        /// GetColumnCharacters(0), (1) and (2); lists with zero or one entry are left unchanged.
        /// </summary>
        private static void AssignColumnLetters(List<ColumnDataPersist> columns)
        {
            //assign the correct column labels after the delete
            for (int i = 1; i < columns.Count; i++)
            {
                columns[i].ColumnCharacters = TASpreadsheetTextData.GetColumnCharacters(i - 1);
            }
        }

        /// <summary>
        /// Builds the "before" side of a column undo step from a clone of the current column
        /// settings and the current selection, with the property grid not shown.
        /// </summary>
        private ColumnUndoInformation GetCurrentColumnSettings()
        {
            List<int> selectedColumns = GetSelectedColumnsList();
            return new ColumnUndoInformation(_viewSettings.ColumnSettings.Clone().ColumnSettings, selectedColumns, ShowPropertyGrid.No, ColumnSettings.ProcedureType);
        }

        /// <summary>
        /// Walks the selected columns from last to first, so the list is in reverse selection
        /// order, and it stores header visible positions rather than column indices.
        /// </summary>
        private List<int> GetSelectedColumnsList()
        {
            List<int> selectedColumns = new List<int>();
            var ss = this.ResultsGridWithThreadCheck.Selected;
            for (int i = ss.Columns.Count - 1; i >= 0; i--)
            {
                var currentCol = ss.Columns[i].Column;
                selectedColumns.Add(currentCol.Header.VisiblePosition);
            }
            return selectedColumns;
        }

        /// <summary>
        /// Does nothing without grid data. The dialog receives the grid data, this tab and the
        /// procedure settings, which are null when they are not SpreadsheetDataProcedureSettings.
        /// On OK the dialog's column list becomes a ReplaceColumns step in the undo history.
        /// </summary>
        private void DefineColumns()
        {
            if (_resultsGridData != null)
            {
                var dataProcedureSettings = _viewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings;

                using (var frmColumns = DialogWrapper.CreateFromForm(new DefineColumnsForm()))
                {
                    // Starts as Cancel, so only an OK reported by the dialog leads to a change.
                    DialogResult result = DialogResult.Cancel;
                    this.OnModalFormShown();
                    List<ColumnDataPersist> columns;
                    try
                    {

                        (DialogResult res, List<ColumnDataPersist> Columns) = frmColumns.ShowDialog(this,
                                frm =>
                                    {
                                        frm.SpreadsheetData = _resultsGridData;
                                        frm.Tab = this;
                                        frm.DataProcedureSettings = dataProcedureSettings;
                                    },
                                (_, dlg) => dlg.Columns,
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetDefineColumnsDialogResult(_resultsGridData, dataProcedureSettings));

                        result = res;
                        columns = Columns;
                    }
                    finally
                    {
                        this.OnModalFormClosed();
                    }
                    if (result == DialogResult.OK)
                    {
                        SpreadsheetCommand command = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetDefineColumns_Undo);

                        ColumnUndoInformation old = GetCurrentColumnSettings();
                        // The new state carries an empty selection list.
                        ColumnUndoInformation columnUndoInformation = new ColumnUndoInformation(columns, new List<int>(), ShowPropertyGrid.No, ColumnSettings.ProcedureType);
                        command.IndividualCommandList.Add(new GridCommand(this, old, columnUndoInformation, GridCommand.CommandId.ReplaceColumns));

                        this._hostDocument.IUndoHelper.Do(command);
                        // Runs after the command has gone through the undo helper, so the update
                        // sees the replaced column list.
                        this.ForceColumnUpdate();
                    }
                }
            }
        }
        #endregion Delete Column

        #region ColumnHeader

        // Sort the list, deleting each column, which will not shift any columns still to be deleted
        public ColumnUndoInformation BeforeDeleteColumn(ColumnHeader[] columns)
        {
            // An empty header array gives null, so the caller receives no undo information.
            if (columns.Length < 1)
            {
                return null;
            }

            List<int> selected = new List<int>();
            List<SpreadTab.ColumnPosition> list;
            // All removals and renumbering are done on a clone, and the result is only returned as
            // undo information.
            List<ColumnDataPersist> columns2 = _viewSettings.ColumnSettings.Clone().ColumnSettings;
            List<ColumnHeader> sortedCols = new List<ColumnHeader>(columns);
            sortedCols.Sort(new ColumnHeaderPositionComparer());

            for (int i = sortedCols.Count - 1; i >= 0; i--)
            {
                // Starts from the grid column's Index. If the column's Tag is a SpreadsheetColumn
                // whose VariableId differs from the entry at that index, the list is searched by
                // variable Guid; the last match wins, and the index stays -1 when nothing matches.
                int current = sortedCols[i].Column.Index;

                Guid columnGuid = columns2[current].Variable;
                if (sortedCols[i].Column.Tag is SpreadsheetColumn spreadColumn)
                {
                    Guid colVariableGuid = spreadColumn.VariableId;
                    if (columnGuid != colVariableGuid)
                    {
                        current = -1;
                        for (int n = 0; n < columns2.Count; n++)
                        {
                            if (columns2[n].Variable == colVariableGuid)
                            {
                                current = n;
                            }
                        }
                    }
                }
                // Only indices above 0 are removed, so entry 0 and columns that could not be found
                // stay. Only removed columns add their visible position to the selection.
                if (current > 0)
                {
                    columns2.RemoveAt(current);
                    selected.Add(sortedCols[i].Column.Header.VisiblePosition);
                }
            }

            // Index 0 keeps its settings and the remaining entries are relettered after the
            // removals.
            AssignColumnLetters(columns2);

            List<SpreadTab.ColumnPosition> undoPositions = new List<SpreadTab.ColumnPosition>();
            // Collects list index and visible position for kept entries whose ColumnIndex exists
            // in band 0 and whose grid column is not hidden. Entries that are out of range or
            // hidden keep their old VisiblePosition.
            for (int j = 0; j < columns2.Count; j++)
            {
                ColumnDataPersist kept = columns2[j];

                if (kept.ColumnIndex >= this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns.Count)
                {
                    continue;
                }

                if (!this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[kept.ColumnIndex].Hidden)
                {
                    list = undoPositions;
                    list.Add(new SpreadTab.ColumnPosition(j, kept.VisiblePosition));
                }
            }

            // After sorting, visible positions are renumbered from 1 in the comparer's order, so
            // three visible entries get 1, 2 and 3 with no gaps.
            undoPositions.Sort(new SpreadTab.ColumnPositionComparer());

            for (int m = 0; m < undoPositions.Count; m++)
            {
                columns2[undoPositions[m].ColumnIndex].VisiblePosition = m + 1;
            }

            // Walks backward so RemoveAt does not skip entries. It drops positions beyond the
            // remaining count: with 5 entries left, a selection of [6, 3] becomes [3].
            for (int k = selected.Count - 1; k >= 0; k--)
            {
                if (selected[k] > columns2.Count)
                {
                    selected.RemoveAt(k);
                }
            }

            // When nothing is left selected but entries remain, the last list index is selected
            // instead.
            if (selected.Count == 0
                 && columns2.Count > 0)
            {
                selected.Add(columns2.Count - 1);
            }

            return new ColumnUndoInformation(columns2, selected, ShowPropertyGrid.No, ColumnSettings.ProcedureType);
        }

        /// <summary>
        /// Clears the grid selection first, then replaces the column settings wholesale; the
        /// selection list held in the undo information is not applied here.
        /// </summary>
        internal void ReplaceColumns(ColumnUndoInformation undoInformation)
        {
            this.ClearSelection();
            ViewSettings.ColumnSettings = undoInformation.Settings;
        }

        #endregion ColumnHeader


        /// <summary>
        /// Takes the factory or stored procedure settings and copies their column list into a new
        /// list. That list becomes a ReplaceColumns step against a snapshot of the current columns,
        /// so a reset can be undone.
        /// </summary>
        private void ResetVariablesToDefaults(bool useFactoryDefaults)
        {
            SpreadsheetCommand command = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetResetColumns_Undo);
            ColumnUndoInformation old = GetCurrentColumnSettings();
            SpreadsheetDataProcedureSettings set = GetDataProcedureSettings(useFactoryDefaults);
            List<ColumnDataPersist> columns = new List<ColumnDataPersist>();
            foreach (ColumnDataPersist column in set.ColumnSettings)
            {
                columns.Add(column);
            }
            ColumnUndoInformation settings = new ColumnUndoInformation(columns, new List<int>(), ShowPropertyGrid.No, ColumnSettings.ProcedureType);
            command.IndividualCommandList.Add(new GridCommand(this, old, settings, GridCommand.CommandId.ReplaceColumns));
            this._hostDocument.IUndoHelper.Do(command);
        }

        private void ResetPresentationToDefaults(bool useFactorySettings)
        {
            SpreadsheetCommand command = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetPresentationSettings_Undo);
            // The replacement step is added to the command before the command is run through the
            // undo helper.
            ReplacePresentationSettings(useFactorySettings, command);
            this._hostDocument.IUndoHelper.Do(command);
        }

        private void MarkInvalid()
        {
            // Acts only when rows are selected; SetSelectedRowsInvalid checks this again and also
            // needs grid data.
            if (this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0)
                MarkRowsInvalid();
        }

        private void ClearInvalid()
        {
            if (this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0)
                ClearRowsInvalid();
        }

        private void MarkRowsInvalid()
        {
            SetSelectedRowsInvalid(true, Resources.SpreadsheetRowMarkInvalid_Undo);
        }

        private void ClearRowsInvalid()
        {
            SetSelectedRowsInvalid(false, Resources.SpreadsheetRowClearInvalid_Undo);
        }

        /// <summary>
        /// The results-log text and id pairs mirror each other, so undoing a mark logs the clear
        /// action and undoing a clear logs the mark action.
        /// </summary>
        private void SetSelectedRowsInvalid(bool newState, string undoText)
        {
            if (this.ResultsGridWithThreadCheck.Selected.Rows.Count > 0 && _resultsGridData != null)
            {
                var command = new SpreadsheetRowCommand(this.ResultsGridWithThreadCheck, _resultsGridData, undoText);
                if (newState)
                {
                    command.ResultsLogDoCommand = Resources.ResultsLogMarkInvalid;
                    command.ResultsLogDoCommandId = 12024;
                    command.ResultsLogUndoCommand = Resources.ResultsLogClearMarkInvalid;
                    command.ResultsLogUndoCommandId = 12025;
                }
                else
                {
                    command.ResultsLogDoCommand = Resources.ResultsLogClearMarkInvalid;
                    command.ResultsLogDoCommandId = 12025;
                    command.ResultsLogUndoCommand = Resources.ResultsLogMarkInvalid;
                    command.ResultsLogUndoCommandId = 12024;
                }


                bool changesExist = false;

                // A RowCommand is added only for rows whose MarkedInvalid flag differs from the
                // new state. If three rows are selected and one is already invalid, marking adds
                // two commands. When nothing changes, no command is run, so no empty undo step is
                // recorded.
                foreach (UltraGridRow row in this.ResultsGridWithThreadCheck.Selected.Rows)
                {
                    bool oldState = _resultsGridData.GetPointFlag(row.Index, ResultsPointStoredFlags.MarkedInvalid);
                    if (oldState != newState)
                    {
                        var cmd = new RowCommand(row.Index, oldState, newState, RowCommand.CommandId.MarkInvalid);
                        command.IndividualCommandList.Add(cmd);
                        changesExist = true;
                    }
                }
                if (changesExist)
                {
                    this._hostDocument.IUndoHelper.Do(command);
                }
            }
        }

        /// <summary>
        /// A single image is copied as it is and is not disposed. Several attachments are stacked
        /// vertically into a new bitmap as wide as the first image found and as tall as that
        /// image's height times the attachment count. Three 100×50 images give a 100×150 bitmap,
        /// with draws at y 0, 50 and 100. Attachments without an image leave their slot blank. Only
        /// the combined bitmap created here is disposed.
        /// </summary>
        private void CopyImages()
        {
            AttachmentList imagesList = this.GetSelectedImages();
            if (imagesList != null && imagesList.Count > 0)
            {
                //extract pure images
                Image combined = null;
                if (imagesList.Count == 1)
                {
                    if (imagesList[0].TheAttachment is ImageWrapper && (imagesList[0].TheAttachment as ImageWrapper).GetImage() != null) combined = (imagesList[0].TheAttachment as ImageWrapper).GetImage();
                }
                else
                {
                    //combine them
                    Graphics g = null;
                    for (int i = 0; i < imagesList.Count; i++)
                    {
                        Image temp = null;

                        if (imagesList[i].TheAttachment is ImageWrapper && (imagesList[i].TheAttachment as ImageWrapper).GetImage() != null) temp = (imagesList[i].TheAttachment as ImageWrapper).GetImage();
                        if (temp != null)
                        {
                            if (combined == null)
                                combined = new Bitmap(temp.Size.Width, temp.Size.Height * imagesList.Count);
                            if (g == null)
                                g = Graphics.FromImage(combined);
                            g.DrawImage(temp, new Point(0, i * temp.Size.Height));
                        }
                    }
                    if (g != null)
                        g.Dispose();
                }
                //set clipboard to images
                if (combined != null)
                    System.Windows.Forms.Clipboard.SetImage(combined);
                if (imagesList.Count > 1 && combined != null)
                    combined.Dispose();
            }
        }

        private void ExportImages()
        {
            ExportImages(this.GetSelectedImages());
        }

        private void ExportAllImages()
        {
            ExportImages(this.GetAllImages());
        }

        /// <summary>
        /// A null or empty list does nothing; otherwise export runs inside the modal bracket.
        /// </summary>
        private void ExportImages(AttachmentList pointImageList)
        {
            if (pointImageList != null && pointImageList.Count > 0)
            {
                this.OnModalFormShown();
                try
                {
                    _hostDocument.ExportImages(pointImageList);
                }
                finally
                {
                    this.OnModalFormClosed();
                }
            }
        }


        /// <summary>
        /// occurs when user clicks the 'add comment' button on the ribbon
        ///  adds a comment to a row
        /// </summary>
        private void AddComment()
        {
            // The row check comes first, so a single selected row takes precedence over a single
            // selected column; any other selection does nothing.
            if (this.ResultsGridWithThreadCheck.Selected.Rows.Count == 1)
            {
                AddRowComment();
            }
            else if (this.ResultsGridWithThreadCheck.Selected.Columns.Count == 1)
            {
                AddColumnComment();
            }
        }

        private void EditComments()
        {
            // Uses the same precedence as AddComment: exactly one row first, then exactly one
            // column.
            if (this.ResultsGridWithThreadCheck.Selected.Rows.Count == 1)
            {
                EditRowComments();
            }
            else if (this.ResultsGridWithThreadCheck.Selected.Columns.Count == 1)
            {
                EditColumnComments();
            }
        }

        /// <summary>
        /// On OK, every selected row gets the entered text appended to a clone of its comments. The
        /// old list (cloned) and the new list form a Comment RowCommand for each row, and all of
        /// them are run together as one undo step.
        /// </summary>
        private void AddRowComment()
        {
            if (_resultsGridData != null)
            {
                using (var frmComment = DialogWrapper.CreateFromForm(new CommentForm()))
                {
                    this.OnModalFormShown();
                    try
                    {
                        (DialogResult res, string commentText) = frmComment.ShowDialog(this, frm => frm.Text = Resources.SpreadsheetRow_AddComment_Title, (_, dlg) => dlg.Comment, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetAddRowCommentDialogResult());

                        if (res == DialogResult.OK)
                        {
                            SpreadsheetCommand command = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetRow_AddComment_Undo);

                            // The comments are collected inside a transaction opened on the
                            // results cast to ITransactionable; the command is run only after that
                            // transaction is disposed.
                            using (var transaction = Transaction.On(_resultsGridData.Results as ITransactionable))
                            {
                                foreach (UltraGridRow row in this.ResultsGridWithThreadCheck.Selected.Rows)
                                {
                                    CommentList oldComments = _resultsGridData.Results.GetPointComments(row.Index);
                                    CommentList newComments = AddCommentToClone(oldComments, commentText);
                                    RowCommand rowCommand = new RowCommand(row.Index, oldComments.Clone(), newComments, RowCommand.CommandId.Comment);
                                    command.IndividualCommandList.Add(rowCommand);
                                }
                            }

                            this._hostDocument.IUndoHelper.Do(command);
                        }
                    }
                    finally
                    {
                        this.OnModalFormClosed();
                    }
                }
            }
        }

        /// <summary>
        /// The original list is left unchanged. The new comment carries Environment.UserName as its
        /// author and Guid.Empty as its id.
        /// </summary>
        private static CommentList AddCommentToClone(CommentList originalComments, string text)
        {
            CommentList comments = (CommentList)originalComments.Clone();

            comments.Add(new Comment(text, Environment.UserName, Guid.Empty));

            return comments;
        }

        private void EditRowComments()
        {
            // Uses the first selected row; EditComments reaches this only when exactly one row is
            // selected.
            EditRowComment(Resources.SpreadsheetRowEditComments_Title, Resources.SpreadsheetRowEditComments_Undo, this.ResultsGridWithThreadCheck.Selected.Rows[0].Index);
        }

        /// <summary>
        /// Overload for a caller that already knows the row index.
        /// </summary>
        private void EditRowComments(int rowIndex)
        {
            EditRowComment(Resources.SpreadsheetRowEditComments_Title, Resources.SpreadsheetRowEditComments_Undo, rowIndex);
        }

        /// <summary>
        /// Reads the row's current comments, shows them in EditCommentForm, and on OK records a
        /// Comment RowCommand from those comments to the dialog's returned list. Without grid data
        /// it does nothing.
        /// </summary>
        private void EditRowComment(string title, string undoText, int rowIndex)
        {
            if (_resultsGridData != null)
            {
                CommentList comments = _resultsGridData.Results.GetPointComments(rowIndex);

                using (var frmComment = DialogWrapper.CreateFromForm(new EditCommentForm()))
                {
                    this.OnModalFormShown();
                    try
                    {
                        (DialogResult res, CommentList newComments) = frmComment.ShowDialog(this, frm =>
                                                    {
                                                        frm.Text = title;
                                                        frm.Comments = comments;
                                                    }, (_, dlg) => dlg.Comments, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetEditRowCommentDialogResult(comments));

                        if (res == DialogResult.OK)
                        {
                            SpreadsheetCommand command = new SpreadsheetCommand(this.ResultsGridWithThreadCheck, _resultsGridData, undoText);
                            RowCommand rowCommand = new RowCommand(rowIndex, comments, newComments, RowCommand.CommandId.Comment);
                            command.IndividualCommandList.Add(rowCommand);
                            this._hostDocument.IUndoHelper.Do(command);
                        }
                    }
                    finally
                    {
                        this.OnModalFormClosed();
                    }
                }
            }
        }

        #endregion Private Part

    }//class SpreadTab
}
