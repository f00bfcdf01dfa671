/*
 * Shows a list of user-defined analysis models in a grid and lets the user create, edit, delete,
 * import and export them through a context menu and double-clicks. The panel works on the list
 * passed to its constructor, so each add or remove changes the caller's list, and the panel then
 * rebuilds the grid with DisplayModels and raises Changed. Each row's Tag holds its model; the
 * trailing new-row placeholder has no Tag, which is how handlers tell the prompt row from real
 * models. A mouse-down on a cell records the rows that the next context-menu command acts on, and
 * Opening uses that record to show or hide Edit and Delete.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using CalroVex.Utils;
using CalroVex.Common.Analysis;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.UDAnalysisModelsManagementUI;

namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI
{
    public partial class UserModelPanel : UserControl
    {
        /// <summary>
        /// Index of the name column; the grid is sorted by it and its cells carry each model's
        /// description as a tooltip.
        /// </summary>
        private const int NameColumn = 0;
        private const int EquationColumn = 1;
        private const int ColumnCount = 2;

        /// <summary>
        /// The caller's own list, held by reference and not copied, so edits here are seen by the
        /// caller before Changed is raised.
        /// </summary>
        private readonly List<AnalysisUserModelRepresentation> _models;
        /// <summary>
        /// Static, so every panel instance shares it; it starts at the documents folder plus
        /// "UserDefinedAnalysisModels" and is reset to the folder of the file last picked in Import
        /// or Export.
        /// </summary>
        private static string _importDirectory = CalroVex.Utils.MainApp.App.Prefs.GetDocumentsPath(new string[] { "UserDefinedAnalysisModels" });
        /// <summary>
        /// Checked by double-click, Edit, New, Import and Export, and by DisplayModels, which
        /// writes the new-row prompt only when this is false.
        /// </summary>
        public bool EditDisabled { get; set; }

        public event EventHandler Changed;
        /// <summary>
        /// Filled by modelDataGridView_CellMouseDown and read by the context-menu Opening, Edit and
        /// Delete handlers, so it reflects the rows at the last mouse-down, not the current
        /// selection.
        /// </summary>
        private readonly List<DataGridViewRow> _rowsToActOn = new List<DataGridViewRow>();

        public UserModelPanel(List<AnalysisUserModelRepresentation> models)
        {
            _models = models;
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new list on each get from the grid's current selection; rows without a model
        /// Tag, such as the prompt row, are skipped, so the result may be empty.
        /// </summary>
        public List<AnalysisUserModelRepresentation> SelectedModels
        {
            get
            {
                var selectedModels = new List<AnalysisUserModelRepresentation>();
                foreach (DataGridViewRow selectedRow in dataGridViewModels.SelectedRows)
                {
                    if (selectedRow.Tag is AnalysisUserModelRepresentation)
                    {
                        selectedModels.Add(selectedRow.Tag as AnalysisUserModelRepresentation);
                    }
                }
                return selectedModels;
            }
        }

        void OnChanged()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null call.
            EventHandler handler = Changed;
            if (handler != null) handler(this, new EventArgs());
        }

        /// <summary>
        /// Rebuilds every row from _models, sorts by name, and, when name is given, selects each
        /// row whose name matches it exactly (case-sensitive) and scrolls to the first one.
        /// </summary>
        public void DisplayModels(string name = null)
        {
            dataGridViewModels.Rows.Clear();

            //Fill table with user models
            foreach (AnalysisUserModelRepresentation model in _models)
            {
                FillRow(model);
            }

            //Deselect all rows
            dataGridViewModels.ClearSelection();

            //Sort the table by the 1st column in ascending order
            dataGridViewModels.Sort(dataGridViewModels.Columns[NameColumn], ListSortDirection.Ascending);

            //Select and scroll to the specified model, if not null
            if (name != null)
            {
                foreach (DataGridViewRow row in dataGridViewModels.Rows)
                {
                    // Every matching row is selected, so duplicate names give several selected
                    // rows. The prompt has not been written yet, so the placeholder row's null
                    // value never matches.
                    row.Selected = (row.Cells[0].Value != null && row.Cells[0].Value.ToString().Equals(name));
                }

                // Scrolling happens only when at least one row matched; an unmatched name leaves
                // nothing selected.
                if (dataGridViewModels.SelectedRows.Count > 0)
                {
                    dataGridViewModels.FirstDisplayedScrollingRowIndex = dataGridViewModels.SelectedRows[0].Index;
                }
            }

            //Add an empty row (we allow modifying this row to add records to the table; see https://msdn.microsoft.com/en-us/library/aa984420(v=vs.71).aspx)
            if (!this.EditDisabled)
            {
                // The grid's new-row placeholder stays last after sorting, so RowCount - 1 is that
                // row; its Tag stays null, so a double-click on it opens a new model.
                dataGridViewModels.Rows[dataGridViewModels.RowCount - 1].SetValues(new object[] { Resources.UserModelPanel_EmptyRowPrompt, string.Empty });
            }
        }

        private void FillRow(AnalysisUserModelRepresentation model)
        {
            // Rows.Add() returns the new row's index, which is used to fetch the row just added.
            DataGridViewRow row = dataGridViewModels.Rows[dataGridViewModels.Rows.Add()];
            // The Tag is the link from row back to model that Delete, Edit, SelectedModels and
            // double-click rely on.
            row.Tag = model;            
            row.SetValues(new object[] {model.Name, model.DisplayEquation});
            row.Cells[NameColumn].ToolTipText = model.Description;
        }

        /// <summary>
        /// A null model means create: a fresh model is built and added to _models only if the
        /// dialog returns OK, so a cancelled create leaves the list unchanged.
        /// </summary>
        private void EditUserModel(AnalysisUserModelRepresentation model)
        {
            var av = (MainApp.App as IDocViewApp).ActiveView as IAnalyseableView;
            // Editing is refused while the active view reports analysis or auto-analysis as
            // active; a view that is not IAnalyseableView is never blocked.
            if (av != null && av.IsAnalysisOrAutoAnalysisActive)
            {
                TAMessageBox.Show(Resources.FinishEditingAnalysisFirst, "CalroVex TRIOS", MessageBoxIcon.Information, String.Empty);
                return;
            }
            bool isNew = false;
            if (model == null)
            {
                model = new AnalysisUserModelRepresentation();//Create a new empty model
                isNew = true;
            }

            //Call create/modify dialog. If recevied dialog result is OK, the model has been modified accordingly.
            //If the model is new, add it to the list; then refresh
            using (var customEqnForm = DialogWrapper.CreateFromForm(new CreateModifyForm(ref model)))
            {
                // The lambda asks the modal-dialog default result provider for a dialog result;
                // only an OK result changes the list and the grid.
                if (customEqnForm.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_UDAnalysisModelsManagementUI_ModalDialogDefaultResultProvider>().CommonComponents_UDAnalysisModelsManagementUI_UserModelPanel_GetDialogResult()) == DialogResult.OK)
                {
                    if (isNew)
                    {
                        _models.Add(model);
                    }
                    // Called without a name, so the refresh clears the selection rather than
                    // reselecting the edited model.
                    DisplayModels();
                    OnChanged();
                }
            }
        }

        private void UserModelPanel_Load(object sender, EventArgs e)
        {
            //Populate and fill rows with exising user models
            DisplayModels();
        }

        /// <summary>
        /// The bounds check skips header cells, whose row or column index is -1; a double-click on
        /// the prompt row passes a null model and so starts a new one.
        /// </summary>
        private void modelDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!this.EditDisabled)
            {
                if ((e.RowIndex >= 0 && e.RowIndex < dataGridViewModels.RowCount) &&
                    (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewModels.ColumnCount))
                {
                    var model = dataGridViewModels.Rows[e.RowIndex].Tag as AnalysisUserModelRepresentation;
                    EditUserModel(model);
                }
            }
        }

        /// <summary>
        /// Removes the model of each row recorded at the last mouse-down; the prompt row has no
        /// model and is skipped. The grid is refreshed and Changed is raised even when nothing was
        /// removed.
        /// </summary>
        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in _rowsToActOn)
            {
                var model = row.Tag as AnalysisUserModelRepresentation;
                if (model != null)
                {
                    _models.Remove(model);
                }
            }
            DisplayModels();
            OnChanged();
        }

        private void toolStripMenuItemEdit_Click(object sender, EventArgs e)
        {
            if (!EditDisabled)
            {
                // Uses only the first recorded row; Opening shows this item only when exactly one
                // row with a model was recorded.
                var model = _rowsToActOn[0].Tag as AnalysisUserModelRepresentation;
                EditUserModel(model);
            }
        }

        private void toolStripMenuItemNew_Click(object sender, EventArgs e)
        {
            if (!this.EditDisabled)
            {
                EditUserModel(null);
            }
        }

        private void toolStripMenuItemImport_Click(object sender, EventArgs e)
        {
            if (!this.EditDisabled)
            {
                // Creating the folder is best-effort: a failure is ignored and the open dialog
                // still starts with that path.
                if (!Directory.Exists(_importDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(_importDirectory);
                    }
                    catch
                    {
                    }
                }

                try
                {
                    var openFileDialog = new OpenFileDialog()
                    {
                        Title = Resources.ImportUserDefinedModels,
                        InitialDirectory = _importDirectory,
                        Filter = Resources.UDAMFileFilter,
                        FilterIndex = 0,
                        RestoreDirectory = true
                    };

                    // ShowDialog returns a (result, fileName) pair that the pattern splits; only
                    // an OK result goes on.
                    using (var dialogWrapper = DialogWrapper.CreateFromCommonDialog(openFileDialog))
                        if (dialogWrapper.ShowDialog((res, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_UDAnalysisModelsManagementUI_ModalDialogDefaultResultProvider>().CommonComponents_UDAnalysisModelsManagementUI_UserModelPanel_GetOpenFilePath()) is var (result, fileName) && result == DialogResult.OK)
                        {
                            // The remembered folder is updated before the file is checked, so it
                            // changes even when the import is rejected.
                            _importDirectory = Path.GetDirectoryName(fileName);
                            if (!string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName))
                            {
                                // The manager's own models file is refused as an import source and
                                // an error is shown instead.
                                if (fileName != UserModelManager.Instance.UserModelsFileName)
                                {
                                    using (var importDialogWrapper = DialogWrapper.CreateFromForm(new UserModelImportDialog(fileName)))
                                        if (importDialogWrapper.ShowDialog(this, (dialogResult, dlg) => dlg.Models, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_UDAnalysisModelsManagementUI_ModalDialogDefaultResultProvider>().Common_General_ModalDialogSentinel_UserModelPanel_GetModels()) is var (res, models) && res == DialogResult.OK)
                                        {
                                            // Imported models are appended as given; this code
                                            // does not check them against names already in the
                                            // list.
                                            _models.AddRange(models);
                                            DisplayModels();
                                            OnChanged();
                                        }
                                }
                                else
                                {
                                    //Cannot import into the master UDAM library (which is always installed with AnalyzerData)
                                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorMessageCaption, Resources.ImportTask_CannotImportUDAMLibrary, MessageBoxIcon.Error);
                                }
                            }
                        }
                }
                catch (Exception ex)
                {
                    // Any exception in the open dialog, the import dialog or the refresh ends up
                    // here and is shown with its message.
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorMessageCaption, Resources.OpenFileDialogError, MessageBoxIcon.Error, ex.Message);
                }
            }
        }

        private void exportToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.EditDisabled)
            {
                // Export uses the grid's current selection, not the rows recorded at mouse-down;
                // with nothing selected the error below is shown and no dialog opens.
                List<AnalysisUserModelRepresentation> models = SelectedModels;

                if (models.Count > 0)
                {
                    // OverwritePrompt is false, so picking an existing file gives no overwrite
                    // warning in this dialog.
                    using (var saveFileDialog = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()
                    {
                        Title = Resources.ExportUserDefinedModels,
                        Filter = Resources.UDAMFileFilter,
                        FilterIndex = 0,
                        CheckFileExists = false,
                        OverwritePrompt = false,
                        RestoreDirectory = true,
                        InitialDirectory = _importDirectory
                    }))
                    {
                        try
                        {
                            if (saveFileDialog.ShowDialog((dialogResult, dlg) => dlg.FileName, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_UDAnalysisModelsManagementUI_ModalDialogDefaultResultProvider>().Common_General_ModalDialogSentinel_UserModelPanel_GetSaveFileName(_importDirectory)) is var (res, fileName) && res == DialogResult.OK)
                            {
                                _importDirectory = Path.GetDirectoryName(fileName);
                                if (!string.IsNullOrWhiteSpace(fileName))
                                {
                                    // Writing to the manager's own models file is refused; any
                                    // other path gets the selected models wrapped in a list object
                                    // and saved there.
                                    if (fileName != UserModelManager.Instance.UserModelsFileName)
                                    {
                                        var temp = new AnalysisUserModelRepresentationList()
                                        {
                                            UserModels = models
                                        };
                                        temp.Save(fileName);
                                    }
                                    else
                                    {
                                        //Cannot overwrite the master UDAM library (which is always installed with AnalyzerData)
                                        TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorMessageCaption, Resources.ExportTask_CannotExportToMasterLibrary, MessageBoxIcon.Error);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Shows the exception message from the dialog or the save;
                            // ExportModels below still runs afterwards.
                            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorMessageCaption, Resources.SaveFileDialogError, MessageBoxIcon.Error, ex.Message);
                        }

                        //Write the files regardless if the user selected a file or not (E.g. safe in appdata in case the user cancels)
                        UserModelManager.Instance.ExportModels(models);
                    }
                }
                else
                {
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.ErrorMessageCaption, Resources.ExportTask_NoModelsSelected, MessageBoxIcon.Error);
                }
            }
        }


        /// <summary>
        /// Example: two recorded model rows show Delete but hide Edit; a right-click on the prompt
        /// row alone hides both, since its Tag is null. New is always shown.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            //Only allow Editing of exactly 1 row; and (above) of the 1st column exactly (not "Add new row" row)
            bool editOptionEnabled = _rowsToActOn.Count == 1 && _rowsToActOn[0].Tag != null;
            //Only allow Delete when operating on 1 or more rows; and (above) of the 1st column exactly (not "Add new row" row)
            bool deleteOptionEnabled = _rowsToActOn.Count > 0 && _rowsToActOn[0].Tag != null;

            toolStripMenuItemEdit.Visible = editOptionEnabled;
            toolStripMenuItemDelete.Visible = deleteOptionEnabled;
            toolStripMenuItemNew.Visible = true;
        }

        /// <summary>
        /// Records the selected rows if there are any, otherwise the clicked row; a click on a
        /// header with nothing selected records no rows.
        /// </summary>
        private void modelDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            _rowsToActOn.Clear();

            if (dataGridViewModels.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in dataGridViewModels.SelectedRows)
                {
                    _rowsToActOn.Add(row);
                }
            }
            else if (e.RowIndex >= 0 && e.RowIndex < dataGridViewModels.RowCount)
            {
                _rowsToActOn.Add(dataGridViewModels.Rows[e.RowIndex]);
            }
        }

        /// <summary>
        /// Disabling greys the cells and headers, clears the current cell and makes the grid
        /// read-only; enabling puts back window colours and clears ReadOnly.
        /// </summary>
        private void UserModelPanel_EnabledChanged(object sender, EventArgs e)
        {
            if (!this.Enabled)
            {
                dataGridViewModels.DefaultCellStyle.BackColor = SystemColors.Control;
                dataGridViewModels.DefaultCellStyle.ForeColor = SystemColors.GrayText;
                dataGridViewModels.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
                dataGridViewModels.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.GrayText;

                dataGridViewModels.CurrentCell = null;
                dataGridViewModels.ReadOnly = true;
                // Header colours set above take effect only with visual styles off, so this is
                // turned off while disabled and back on when enabled.
                dataGridViewModels.EnableHeadersVisualStyles = false;
            }
            else
            {
                dataGridViewModels.DefaultCellStyle.BackColor = SystemColors.Window;
                dataGridViewModels.DefaultCellStyle.ForeColor = SystemColors.ControlText;
                dataGridViewModels.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Window;
                dataGridViewModels.ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.ControlText;
                // EditMode from the designer remains EditProgrammatically, so clearing ReadOnly
                // does not let the user type into cells directly.
                dataGridViewModels.ReadOnly = false;
                dataGridViewModels.EnableHeadersVisualStyles = true;
            }
        }
    }
}
