/*
 * Handles column comments, row bookmarks, opening the source files behind analyzed rows, cell
 * appearance attributes, image attachments and variable and presentation templates for the
 * spreadsheet tab. Comment edits and variable loads are wrapped in a SpreadsheetCommand holding
 * individual commands and passed to the host document's undo helper, while bookmark changes are
 * written straight into the results matrix inside a Transaction. Each dialog is shown through
 * DialogWrapper with a lambda that supplies a result from the default result provider found
 * through the modal dialog locator, and each display is bracketed by OnModalFormShown and
 * OnModalFormClosed in try/finally. Results_Changed and VariablePreferences_PreferenceChanged
 * react to data events and refresh the grid, queuing the work on UIOperationQueue when called off
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RibbonSupport;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;

using Trios;
using Trios.Dialogs;
using Trios.Misc;
using Trios.Spreadsheet;

using EuphylliaAppWrap = Trios.EuphylliaAppWrap;
using Point = System.Drawing.Point;
using Trios.Properties;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk;

namespace Trios.DocTabs
{
    #region TabDoc SpreadTab

    /// <summary>
    /// This document tab holds the TA Spreadsheet control.
    /// </summary>
    public partial class SpreadTab : ResultsTabBase,
        ISelectableView, IViewPreferences, IPropertiesView, Infragistics.Win.ISelectionStrategyFilter,
        IHasPointData, ITextExportSupport, ISpreadsheet, ISpreadsheetStatistics,
        IHasResultsLog, ISpreadsheetResultsLog, IZoneVariableList, ICmdConsumerExtended, ICmdConsumer, IViewInitialized,
        ISpreadsheetHelper
    {
        #region Column Commands

        /// <summary>
        /// Appends one comment, typed once, to every selected column. All the per-column changes go
        /// into a single SpreadsheetCommand, so one undo reverts every column together.
        /// </summary>
        private void AddColumnComment()
        {
            if (_resultsGridData != null)
            {

                using (var addColumnCommentDialog = DialogWrapper.CreateFromForm(new CommentForm()))
                {
                    // OnModalFormClosed sits in the finally block, so it runs even if showing the
                    // dialog throws.
                    OnModalFormShown();
                    try
                    {
                        // The tuple holds the dialog result and the text read from the form's
                        // Comment property; the last lambda supplies the default provider's result
                        // for this dialog.
                        var (dialogResult, comment) = addColumnCommentDialog.ShowDialog(this, dlg => dlg.Text = Resources.SpreadsheetColumn_AddComment_Title, (res, dlg) => dlg.Comment,
                                                                                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetAddColumnCommentDialogResult());
                        if (dialogResult == DialogResult.OK)
                        {
                            SpreadsheetCommand cmd = new SpreadsheetCommand(ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetColumn_AddComment_Undo);

                            foreach (Infragistics.Win.UltraWinGrid.ColumnHeader ch in ResultsGridWithThreadCheck.Selected.Columns)
                            {
                                // GetColumn can return null for a grid column index; such columns
                                // are skipped and get no command.
                                SpreadsheetColumn col = _resultsGridData.GetColumn(ch.Column.Index);
                                if (col != null)
                                {
                                    // Comments belong to the result variable, not to the grid
                                    // column, so they are looked up by the column's VariableIndex.
                                    CommentList oldList = _resultsGridData.Results.GetVariableComments(col.VariableIndex);

                                    CommentList newList = AddCommentToClone(oldList, comment);

                                    // The old list is passed as a clone taken after the new list
                                    // was built, so the command keeps its own copy for undo.
                                    cmd.IndividualCommandList.Add(new ColumnCommand(ch.Column.Index, oldList.Clone(), newList, ColumnCommand.CommandId.Comment));
                                }
                            }

                            // Do runs and records the command; with no columns selected the
                            // command passed here holds no individual commands.
                            _hostDocument.IUndoHelper.Do(cmd);
                        }
                    }
                    finally
                    {
                        OnModalFormClosed();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when exactly one column is selected; zero or several selected columns do
        /// nothing.
        /// </summary>
        private void EditColumnComments()
        {
            if (ResultsGridWithThreadCheck.Selected.Columns.Count == 1)
            {
                EditColumnComment(Resources.SpreadsheetColumnEditComments_Title, Resources.SpreadsheetColumnEditComments_Undo,
                                  ResultsGridWithThreadCheck.Selected.Columns[0].Column.Index);
            }
        }

        /// <summary>
        /// Takes the header directly, so it edits that header's column whatever the current
        /// selection is.
        /// </summary>
        private void EditColumnComments(HeaderBase header)
        {
            EditColumnComment(Resources.SpreadsheetColumnEditComments_Title, Resources.SpreadsheetColumnEditComments_Undo, header.Column.Index);
        }

        /// <summary>
        /// Shared by both EditColumnComments overloads. The current comment list of the column's
        /// variable is shown in EditCommentForm, and on OK the whole list is replaced through one
        /// ColumnCommand that holds the old and new lists. Unlike AddColumnComment, the old list is
        /// not cloned here, and the dialog receives that same list object.
        /// </summary>
        private void EditColumnComment(string title, string undoText, int columnIndex)
        {
            if (_resultsGridData != null)
            {

                using (var editColumnCommentDialog = DialogWrapper.CreateFromForm(new EditCommentForm()))
                {
                    // When the column is null, the dialog wrapper is created and disposed but no
                    // dialog is shown.
                    SpreadsheetColumn column = _resultsGridData.GetColumn(columnIndex);
                    if (column != null)
                    {
                        CommentList oldList = _resultsGridData.Results.GetVariableComments(column.VariableIndex);

                        OnModalFormShown();
                        try
                        {
                            // The default provider gets the old list, so its result can be based
                            // on the existing comments.
                            var (dialogResult, newComments) = editColumnCommentDialog.ShowDialog(
                                this,
                                dlg =>
                                    {
                                        dlg.Text = title;
                                        dlg.Comments = oldList;
                                    },
                                (res, dlg) => dlg.Comments,
                                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetEditColumnCommentDialogResult(oldList));
                            if (dialogResult == DialogResult.OK)
                            {
                                SpreadsheetCommand cmd = new SpreadsheetCommand(ResultsGridWithThreadCheck, _resultsGridData, undoText);
                                cmd.IndividualCommandList.Add(new ColumnCommand(columnIndex, oldList, newComments, ColumnCommand.CommandId.Comment));
                                _hostDocument.IUndoHelper.Do(cmd);
                            }
                        }
                        finally
                        {
                            OnModalFormClosed();
                        }
                    }
                }
            }
        }

        #endregion // Column Commands

        #region Bookmarks

        /// <summary>
        /// Bookmarks every selected row, using the grid row's Index directly as the point index in
        /// the results matrix. All changes happen inside one Transaction on the results. Only
        /// whole-row selections count; selected cells are ignored.
        /// </summary>
        private void SetBookmark()
        {
            if (ResultsGridWithThreadCheck.Selected.Rows.Count > 0 && _resultsGridData != null)
            {
                using (Transaction tr = Transaction.On(_resultsGridData.Results))
                {
                    foreach (UltraGridRow r in ResultsGridWithThreadCheck.Selected.Rows)
                    {
                        _resultsGridData.Results.SetPointBookmarked(r.Index, true);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SetBookmark: clears the bookmark on each selected row inside one Transaction.
        /// </summary>
        private void ClearBookmark()
        {
            if (ResultsGridWithThreadCheck.Selected.Rows.Count > 0 && _resultsGridData != null)
            {
                using (Transaction tr = Transaction.On(_resultsGridData.Results))
                {
                    foreach (UltraGridRow r in ResultsGridWithThreadCheck.Selected.Rows)
                    {
                        _resultsGridData.Results.SetPointBookmarked(r.Index, false);
                    }
                }
            }
        }

        /// <summary>
        /// Repeatedly asks for the next bookmark from index 0 and clears it, stopping when a
        /// negative index comes back. Example: bookmarks at 3 and 7 give 3 (cleared), then 7
        /// (cleared), then -1, which ends the loop. Restarting from 0 each time works because every
        /// point found has just been cleared.
        /// </summary>
        private void ClearAllBookmarks()
        {
            if (_resultsGridData != null)
            {
                using (Transaction tr = Transaction.On(_resultsGridData.Results))
                {
                    int i = _resultsGridData.Results.GetNextBookmark(0);
                    while (i >= 0)
                    {
                        _resultsGridData.Results.SetPointBookmarked(i, false);
                        i = _resultsGridData.Results.GetNextBookmark(0);
                    }
                }
            }
        }

        /// <summary>
        /// Searches forward from the row given by GetBookmarkSearchStartIndex; a negative result is
        /// ignored by SelectRowAndScrollIntoView, so the selection stays as it was.
        /// </summary>
        private void NextBookmark()
        {
            if (_resultsGridData != null)
            {
                int i = _resultsGridData.Results.GetNextBookmark(GetBookmarkSearchStartIndex());
                SelectRowAndScrollIntoView(ResultsGridWithThreadCheck, i);
            }
        }

        /// <summary>
        /// Same as NextBookmark but searching backwards; a negative result leaves the selection
        /// unchanged.
        /// </summary>
        private void PreviousBookmark()
        {
            if (_resultsGridData != null)
            {
                int i = _resultsGridData.Results.GetPreviousBookmark(GetBookmarkSearchStartIndex());
                if (i >= 0)
                {
                    SelectRowAndScrollIntoView(ResultsGridWithThreadCheck, i);
                }
            }
        }

        /// <summary>
        /// The start index is the first entry in the selected rows, otherwise the row of the first
        /// selected cell, otherwise 0. Example: with nothing selected, the search starts at 0.
        /// </summary>
        private int GetBookmarkSearchStartIndex()
        {
            int index;
            if (ResultsGridWithThreadCheck.Selected.Rows.Count > 0)
            {
                index = ResultsGridWithThreadCheck.Selected.Rows[0].Index;
            }
            else
            {
                index = ResultsGridWithThreadCheck.Selected.Cells.Count > 0 ? ResultsGridWithThreadCheck.Selected.Cells[0].Row.Index : 0;
            }
            return index;
        }

        /// <summary>
        /// Clears the whole grid selection, selects only the given row and scrolls it into the
        /// active row scroll region. A negative index does nothing. Any non-negative index must be
        /// a valid row of grid.Rows.
        /// </summary>
        private static void SelectRowAndScrollIntoView(UltraGrid grid, int rowIndex)
        {
            if (rowIndex >= 0)
            {
                ClearSelection(grid);

                grid.Rows[rowIndex].Selected = true;
                grid.ActiveRowScrollRegion.ScrollRowIntoView(grid.Rows[rowIndex]);
            }
        }

        #endregion // Bookmarks

        #region IViewPreferences Members

        /// <summary>
        /// UpdateView is set before the base call, so the flag is already on during whatever the
        /// base activation does.
        /// </summary>
        public override void OnViewActivated(bool viewTypeChanged)
        {
            UpdateView = true;
            base.OnViewActivated(viewTypeChanged);
        }

        /// <summary>
        /// UpdateView is cleared before the base deactivation runs.
        /// </summary>
        public override void OnViewDeactivated(bool viewTypeChanged)
        {
            UpdateView = false;
            base.OnViewDeactivated(viewTypeChanged);
        }
        #endregion

        #region Open analyzed files

        /// <summary>
        /// Collects the source file paths of the rows in the current selection, drops the paths
        /// whose file does not exist, and loads the rest as Results documents. It then reports rows
        /// with no path and files that were not found. Nothing happens unless the results contain
        /// the AnalyzedFilePath variable.
        /// </summary>
        private void AnalysisOpenFile()
        {
            if (_resultsGridData != null)
            {
                using (Transaction tr = Transaction.On(_resultsGridData.Results))
                {
                    ResultsMatrix results = _resultsGridData.Results;
                    if (results.ContainsVariable(VariableConstants.AnalyzedFilePath))
                    {
                        List<string> filePaths = new List<string>();
                        StringBuilder rowsWithNoPath = new StringBuilder();
                        StringBuilder missingFiles = new StringBuilder();

                        // Which rows are used depends on the selection: selected rows; every grid
                        // row when a column is selected; otherwise the rows of the selected cells.
                        if (IsRowSelected)
                        {
                            foreach (UltraGridRow r in ResultsGridWithThreadCheck.Selected.Rows)
                            {
                                AnalysisOpenFileRegisterPath(results, r.Index, filePaths, ref rowsWithNoPath);
                            }
                        }
                        else if (IsColumnSelected)
                        {
                            foreach (UltraGridRow r in ResultsGridWithThreadCheck.Rows)
                            {
                                AnalysisOpenFileRegisterPath(results, r.Index, filePaths, ref rowsWithNoPath);
                            }
                        }
                        else
                        {
                            // Several selected cells in one row give the same row index more than
                            // once. Paths stay unique because of the Contains check in the helper,
                            // but a row with no path is listed once per selected cell.
                            foreach (UltraGridCell cell in ResultsGridWithThreadCheck.Selected.Cells)
                            {
                                AnalysisOpenFileRegisterPath(results, cell.Row.Index, filePaths, ref rowsWithNoPath);
                            }
                        }

                        // Iterates backwards so that RemoveAt does not shift entries that have not
                        // been checked yet. Each missing path is moved into the missing-files
                        // message.
                        for (int i = filePaths.Count - 1; i >= 0; i--)
                        {
                            if (!File.Exists(filePaths[i]))
                            {
                                missingFiles.Append(Environment.NewLine);
                                missingFiles.Append(filePaths[i]);
                                filePaths.RemoveAt(i);
                            }
                        }

                        if (filePaths.Count > 0)
                        {
                            // All existing files are loaded in one call.
                            EuphylliaAppWrap.Instance.DocumentsManager.LoadFiles(DocumentType.Results, filePaths.ToArray());
                        }

                        if (rowsWithNoPath.Length > 0)
                        {
                            // The no-path and missing-file reports are separate message boxes, so
                            // both can appear one after the other.
                            TAMessageBox.Show(Resources.SpreadSheetNoAnalysisSource + Environment.NewLine + Environment.NewLine + rowsWithNoPath.ToString(),
                                              Resources.SpreadSheetFailedToOpenAnalysisTitle, MessageBoxIcon.Information, "");
                        }

                        if (missingFiles.Length > 0)
                        {
                            TAMessageBox.Show(Resources.SpreadSheetAnalysisSourceMoved + Environment.NewLine + missingFiles.ToString(),
                                              Resources.SpreadSheetFailedToOpenAnalysisTitle, MessageBoxIcon.Information, "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the row's host file path (only when that variable exists) and then its analyzed
        /// file path, each only if it is non-empty and not already in the list. The row counts as
        /// having no path only when both are empty. Example: rows 4 and 9 without paths build the
        /// text "4; 9". The index is formatted with the invariant culture.
        /// </summary>
        private void AnalysisOpenFileRegisterPath(ResultsMatrix results, int index, List<string> filePaths, ref StringBuilder rowsWithNoPath)
        {
            bool noPath = true;

            // The host path variable is optional, so its presence is checked here;
            // AnalyzedFilePath was already checked by the caller.
            string path = results.ContainsVariable(VariableConstants.AnalyzedHostFilePath) ? results.GetString(VariableConstants.AnalyzedHostFilePath, index) : string.Empty;
            if (!string.IsNullOrEmpty(path))
            {
                noPath = false;
                if (!filePaths.Contains(path))
                {
                    filePaths.Add(path);
                }
            }

            path = results.GetString(VariableConstants.AnalyzedFilePath, index);
            if (!string.IsNullOrEmpty(path))
            {
                noPath = false;
                if (!filePaths.Contains(path))
                {
                    filePaths.Add(path);
                }
            }

            if (noPath)
            {
                if (rowsWithNoPath.Length > 0)
                {
                    rowsWithNoPath.Append("; ");
                }
                rowsWithNoPath.Append(index.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion // Open analyzed files

        #region Implementing Rows Commands

        /// <summary>
        /// Column headers are regenerated with a cache reset before ResizeColumns, so the new
        /// widths are computed from the new headers. Cached points are also reset, and Invalidate
        /// forces a repaint.
        /// </summary>
        void VariablePreferences_PreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            if (_resultsGridData != null)
            {
                // If any moving column "spot state" changes, then our calculated column widths will be off.
                _resultsGridData.RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.Yes);

                _resultsGridData.ResetCachedPoints();
                Invalidate();

                ResizeColumns();
            }
        }

        /// <summary>
        /// Checks the combined event args in priority order. A metadata or point-metadata change
        /// rebuilds the zone list. Otherwise, a Clear event resets DelayedUpdateEnabled to whether
        /// the host document is online or holds start-up results. Off the UI thread, both kinds of
        /// work are queued on UIOperationQueue instead of run directly.
        /// </summary>
        void Results_Changed(object sender, MultipleEventArgs e)
        {
            bool needsColumnSyncUpdate = false;

            SingleEventArgs args = e.GetLastOccurrence(CommonComponentsEventTypes.ResultsMatrixMetaDataChanged);
            if (args != null)
            {
                needsColumnSyncUpdate = true;
            }
            else
            {
                args = e.GetLastOccurrence(CommonComponentsEventTypes.ResultsMatrixPointMetaDataChanged);
                if (args != null)
                {
                    needsColumnSyncUpdate = true;
                }
                else
                {
                    args = e.GetLastOccurrence(CommonComponentsEventTypes.Clear);
                    if (args != null && _hostDocument != null && _resultsGridData != null)
                    {
                        if (InvokeRequired)
                        {
                            // The lambda reads the host document's state when it runs from the
                            // queue, not when it is queued.
                            UIOperationQueue.Enqueue(() => _resultsGridData.DelayedUpdateEnabled = _hostDocument.IsOnline || _hostDocument.IsStartUpResults);
                        }
                        else
                        {
                            _resultsGridData.DelayedUpdateEnabled = _hostDocument.IsOnline || _hostDocument.IsStartUpResults;
                        }
                    }
                }
            }

            if (needsColumnSyncUpdate)
            {
                if (InvokeRequired)
                {
                    // Off the UI thread, no rebuild is queued when the stored delegate is null.
                    if (_initializeZoneListDelegate != null)
                    {
                        UIOperationQueue.Enqueue(_initializeZoneListDelegate.Invoke);
                    }
                }
                else
                {
                    InitializeZoneList();
                }
            }

            // Checked on its own, whatever the earlier branches found, so an app view settings
            // change is always forwarded to viewSettings_Changed.
            if (e.GetLastOccurrence(AppViewSettingsEventArgs.AppViewSettingsEventType) != null)
            {
                viewSettings_Changed(sender, e);
            }
        }
        #endregion

        #region IAttributes Members

        /// <summary>
        /// The getter resolves the actual back color of the first row's cell in column index 1, the
        /// second column, so that overrides are taken into account. When there are no such cells,
        /// it falls back to the row appearance override. The setter writes the row appearance
        /// override and every summary in band 0, so summary rows keep the same color.
        /// </summary>
        public Color CellBackgroundColor
        {
            get
            {
                Color cellBackground;
                if (AnyCells)
                {
                    AppearanceData appearanceData = new AppearanceData();

                    ResultsGridWithThreadCheck.DisplayLayout.Rows[0].ResolveCellAppearance(ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns[1], ref appearanceData, AppearancePropFlags.BackColor);

                    cellBackground = appearanceData.BackColor;
                }
                else
                {
                    cellBackground = ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.BackColor;
                }

                return cellBackground;
            }
            set
            {
                ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.BackColor = value;
                foreach (SummarySettings ss in ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Summaries)
                {
                    ss.Appearance.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Unlike CellBackgroundColor, the getter resolves the first row's appearance rather than a
        /// specific cell's. The setter applies the color to the row override and to every summary
        /// in band 0.
        /// </summary>
        public Color CellTextColor
        {
            get
            {
                Color cellForeground;
                if (AnyCells)
                {
                    AppearanceData appearanceData = new AppearanceData();

                    ResultsGridWithThreadCheck.DisplayLayout.Rows[0].ResolveAppearance(ref appearanceData, AppearancePropFlags.ForeColor);

                    cellForeground = appearanceData.ForeColor;
                }
                else
                {
                    cellForeground = ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.ForeColor;
                }

                return cellForeground;
            }
            set
            {
                ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.ForeColor = value;
                foreach (SummarySettings ss in ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Summaries)
                {
                    ss.Appearance.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// The getter returns null when there are no cells and the row override has no font data.
        /// The setter passes the existing FontData of the row override and of each band-0 summary
        /// to UndoAttribute.SetFontData together with the new value.
        /// </summary>
        public FontData CellFont
        {
            get
            {
                FontData cellFont = null;
                if (AnyCells)
                {
                    AppearanceData appearanceData = new AppearanceData();

                    ResultsGridWithThreadCheck.DisplayLayout.Rows[0].ResolveAppearance(ref appearanceData, AppearancePropFlags.FontData);

                    cellFont = appearanceData.FontData;
                }
                else
                {
                    if (ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.HasFontData)
                    {
                        cellFont = ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.FontData;
                    }
                }

                return cellFont;
            }
            set
            {
                UndoAttribute.SetFontData(ResultsGridWithThreadCheck.DisplayLayout.Override.RowAppearance.FontData, value);
                foreach (SummarySettings ss in ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Summaries)
                {
                    UndoAttribute.SetFontData(ss.Appearance.FontData, value);
                }
            }
        }

        /// <summary>
        /// Requires at least one row, at least one band and more than one column in band 0, which
        /// covers the Columns[1] lookup in CellBackgroundColor.
        /// </summary>
        public bool AnyCells
        {
            get
            {
                return ResultsGridWithThreadCheck.DisplayLayout.Rows.Count > 0 && ResultsGridWithThreadCheck.DisplayLayout.Bands.Count > 0 && ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns.Count > 1;
            }
        }
        #endregion

        #region IImages Members

        /// <summary>
        /// Returns null when no rows are selected or there is no data. Otherwise it returns a list,
        /// possibly empty, holding the image of each selected row that has exactly one image
        /// attachment; rows with zero or several images add nothing.
        /// </summary>
        public AttachmentList GetSelectedImages()
        {
            AttachmentList images = null;
            if (ResultsGridWithThreadCheck.Selected.Rows.Count > 0 && _resultsGridData != null)
            {
                foreach (UltraGridRow r in ResultsGridWithThreadCheck.Selected.Rows)
                {
                    if (images == null) images = new AttachmentList();
                    AttachmentList ai = _resultsGridData.Results.GetPointAttachments(r.Index, AttachmentType.Image);
                    if (ai != null && ai.Count == 1) images.Add(ai[0]);
                }
            }
            return images;
        }

        /// <summary>
        /// Unlike GetSelectedImages, this never returns null. It scans every point and takes the
        /// image only from points with exactly one image attachment.
        /// </summary>
        public AttachmentList GetAllImages()
        {
            AttachmentList images = new AttachmentList();
            if (_resultsGridData != null)
            {
                for (int i = 0; i < _resultsGridData.Results.PointCount; i++)
                {
                    AttachmentList ai = _resultsGridData.Results.GetPointAttachments(i, AttachmentType.Image);
                    if (ai != null && ai.Count == 1) images.Add(ai[0]);
                }
            }
            return images;
        }

        #endregion

        #region Save and load analysis

        /// <summary>
        /// On OK, saves the current data procedure settings to the chosen file and adds that file
        /// to the variables templates MRU list.
        /// </summary>
        private void SaveAsVariables()
        {
            string initialDir = GetInitialDirectory();

            var fileDialog = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = initialDir,
                Filter = Resources.SpreadsheetVariablesFilter,
                FilterIndex = 0,
                RestoreDirectory = true
            };

            using (var saveAsVariablesDialog = DialogWrapper.CreateFromCommonDialog(fileDialog))
            {
                OnModalFormShown();
                try
                {
                    var (dialogResult, fileName) = saveAsVariablesDialog.ShowDialog((res, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetSaveAsVariablesFilename(initialDir));
                    if (dialogResult == DialogResult.OK)
                    {
                        SaveDataProcedureSettings(fileName, Settings.DataProcedureSettings as SpreadsheetDataProcedureSettings);
                        TemplatesMruList.Add(fileName);
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// The documents path for "Spreadsheet" comes from preferences and is created if it does
        /// not exist, so the file dialogs can open there.
        /// </summary>
        private string GetInitialDirectory()
        {
            string initialDir = MainApp.App.Prefs.GetDocumentsPath("Spreadsheet");
            if (!Directory.Exists(initialDir))
            {
                Directory.CreateDirectory(initialDir);
            }

            return initialDir;
        }

        /// <summary>
        /// Shows the open dialog and passes the chosen file to the LoadVariables overload below;
        /// cancelling does nothing.
        /// </summary>
        private void LoadVariables()
        {
            string initialDir = GetInitialDirectory();

            var fileDialog = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = initialDir,
                Filter = Resources.SpreadsheetVariablesFilter,
                FilterIndex = 0,
                RestoreDirectory = true
            };

            using (var loadVariablesDialog = DialogWrapper.CreateFromCommonDialog(fileDialog))
            {
                OnModalFormShown();
                try
                {
                    var (dialogResult, fileName) = loadVariablesDialog.ShowDialog((res, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetLoadVariablesFilename(initialDir));
                    if (dialogResult == DialogResult.OK)
                    {
                        LoadVariables(fileName);
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// Settings are loaded into a fresh object, and only a successful load records a
        /// GridCommand; a failed load changes nothing in the grid. The file is added to the MRU
        /// list whether or not loading succeeded.
        /// </summary>
        private void LoadVariables(string fileName)
        {
            // This is for UNDO
            SpreadsheetCommand cmd = new SpreadsheetCommand(ResultsGridWithThreadCheck, _resultsGridData, Resources.SpreadsheetVariableSettings_Undo);

            // This is for REDO
            SpreadsheetDataProcedureSettings newSettings = new SpreadsheetDataProcedureSettings();
            bool loaded = LoadDataProcedureSettings(fileName, newSettings);
            if (loaded)
            {
                // The current column settings are cloned before Do runs, so the command keeps the
                // state that undo restores.
                cmd.IndividualCommandList.Add(new GridCommand(this, GetColumnSettings(ResultsGridWithThreadCheck).Clone(), newSettings, GridCommand.CommandId.Variables));
                _hostDocument.IUndoHelper.Do(cmd);
            }

            TemplatesMruList.Add(fileName);
        }

        /// <summary>
        /// Calls the SaveDataProcedureSettings overload that takes no file name, with the current
        /// data procedure settings.
        /// </summary>
        private void SetAsDefaultVariables()
        {
            SaveDataProcedureSettings(Settings.DataProcedureSettings as SpreadsheetDataProcedureSettings);
        }

        /// <summary>
        /// Same flow as SaveAsVariables, but for presentation settings, with its own file filter
        /// and MRU list.
        /// </summary>
        private void SaveAsPresentation()
        {
            string initialDir = GetInitialDirectory();

            var fileDialog = new System.Windows.Forms.SaveFileDialog
            {
                InitialDirectory = initialDir,
                Filter = Resources.SpreadsheetPresentationFilter,
                FilterIndex = 0,
                RestoreDirectory = true
            };

            using (var saveAsPresentationDialog = DialogWrapper.CreateFromCommonDialog(fileDialog))
            {
                OnModalFormShown();
                try
                {
                    var (dialogResult, fileName) = saveAsPresentationDialog.ShowDialog((res, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_SpreadTab_GetSaveAsPresentationFilename(initialDir));
                    if (dialogResult == DialogResult.OK)
                    {
                        SavePresentationSettings(fileName, Settings.PresentationSettings as SpreadsheetPresentationSettings);
                        PresentationTemplatesMruList.Add(fileName);
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }
        #endregion // Save and load analysis
    }
    #endregion // SpreadTab
}
