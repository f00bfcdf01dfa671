/*
 * Shows a results scalar collection in a spreadsheet-style list and lets the user add, rename,
 * edit, remove, save and load user scalars. Commands come from two places: an outside menu, which
 * goes through TweakMenuItem and HandleCmd, and this control's own context menu. Both reach the
 * same private actions. Each change to the user scalars is wrapped in a transaction, with an undo
 * snapshot from SaveForUndo taken before the change. A counter goes up before each message box or
 * file dialog and down after it, so IsModalFormShown tells callers when one is open. Every
 * in-place edit ends in OnEditCompleted, which decides whether to create a scalar or update an
 * existing one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CalroVex.Common.FormHelper;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.LightListView;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.FormHelper.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using ResultsLogItemType = CalroVex.CommonComponents.ResultsHandler.ResultsLog.ResultsLogItemType;

using static CalroVex.Common.LightListView.LightListViewControl;

// ReSharper disable LocalizableElement

namespace CalroVex.CommonComponents.FormHelper.ScalarView
{
    public class ResultsScalarListView : ScalarListView
    {
        /// <summary>
        /// Value given to a scalar created from the prompt row. It is passed on as text, so 1.0
        /// becomes "1".
        /// </summary>
        private const double _defaultValue = 1.0;
        /// <summary>
        /// Number of message boxes and file dialogs this control has open. OnModalFormShown raises
        /// it, and OnModalFormClosed lowers it but never below zero.
        /// </summary>
        private int _activeModalFormCount = 0;
        /// <summary>
        /// Makes DisposeMain a no-op after its first full run, so the handlers are unsubscribed and
        /// the base is disposed only once.
        /// </summary>
        private bool _alreadyDisposed = false;

        /// <summary>
        /// Null when the bound Scalars is not a ResultsScalars. That makes CanAdd, CanRemove,
        /// CanRemoveAll, CanSave and CanLoad all false.
        /// </summary>
        private ResultsScalars ResultsScalars => Scalars as ResultsScalars;

        private bool CanAdd => ResultsScalars != null;

        private bool CanEditValue => AllowEditingValueColumn && SelectedRowObject() is ScalarWrapper;

        /// <summary>
        /// True only for a selected ScalarWrapper whose Id is in UserScalars. A prompt row, or a
        /// scalar that is not a user scalar, gives false.
        /// </summary>
        private bool CanRemove
        {
            get
            {
                var canRemove = false;
                if (ResultsScalars != null)
                {
                    if (SelectedRowObject() is ScalarWrapper scalarWrapper)
                    {
                        canRemove = ResultsScalars.UserScalars.Contains(scalarWrapper.Scalar.Id);
                    }
                }

                return canRemove;
            }
        }

        private bool CanRemoveAll => ResultsScalars != null && ResultsScalars.UserScalars.Count > 0;

        private bool CanSave => ResultsScalars != null && ResultsScalars.UserScalars.Count > 0;

        /// <summary>
        /// Load also needs CanModify, while Save only needs at least one user scalar to write.
        /// </summary>
        private bool CanLoad => ResultsScalars != null && CanModify;
        public bool IsModalFormShown => _activeModalFormCount > 0;
        public bool SupportUndoAndLog { get; set; }
        /// <summary>
        /// Gates every command in TweakMenuItem. The context menu does not check it.
        /// </summary>
        public bool CommandsEnabled { get; set; }

        public ResultsScalarListView()
        {
            DisplayCategories = true;
            SuppressUnitColumn = true;
            DisableSort = true;
            // Derived from DisableSort so the two settings cannot disagree. Here both turn sorting
            // off.
            ColumnsSortable = !DisableSort;
            ShowHeadersEvenIfEmpty = true;
            RefillWhenVisibilityChanges = true;
            // Must run before the next assignment, because contextMenuStrip1 is created inside it.
            InitializeComponent();

            // use context menu...
            ContextMenuStrip = contextMenuStrip1;

            // Both handlers are removed again in DisposeMain.
            EditCompleted += OnEditCompleted;
            RequestDeleteRow += OnRequestDeleteRow;
        }

        /// <summary>
        /// Asks ResultsScalars to add a user scalar and shows a warning box when creation fails or
        /// the name already exists. The modal counter is raised and lowered around each box. Any
        /// other result returns without a message.
        /// </summary>
        private void AddUserScalar(string scalarName, string scalarValue)
        {
            var results = ResultsScalars.AddUserScalar(scalarName, scalarValue, true);
            if (results == ResultsScalars.AddUserScalarResult.FailedToCreate)
            {
                var description = Resources.FailedToCreateScalarText;

                OnModalFormShown();
                TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.FailedToCreateScalarTitle,
                    description,
                    MessageBoxIcon.Warning);
                OnModalFormClosed();
                return;
            }

            if (results == ResultsScalars.AddUserScalarResult.AlreadyPresent)
            {
                OnModalFormShown();
                TAMessageBox.Show(
                    MainApp.App.MainForm,
                    Resources.FailedToCreateScalarTitle,
                    Resources.ScalarAlreadyExists,
                    MessageBoxIcon.Warning);
                OnModalFormClosed();
            }
        }

        /// <summary>
        /// Removes the selected row only when it is a user scalar. The undo snapshot is created
        /// inside the transaction and before the removal, so it holds the state from before the
        /// change.
        /// </summary>
        private void Remove()
        {
            if (SelectedRowObject() is ScalarWrapper scalarWrapper)
            {
                var scalar = scalarWrapper.Scalar;
                if (ResultsScalars.UserScalars.Contains(scalar.Id))
                {
                    using (Transaction.On(ResultsScalars))
                    using (SaveForUndo())
                    {
                        // GetDescriptor reads UserScalars[scalar.Id], so it has to run while the
                        // scalar is still in the collection.
                        var name = GetDescriptor(scalar.Id, false);
                        var description = string.Format(Resources.ResultsLogUserScalarDelete, name);

                        ResultsScalars.UserScalars.Remove(scalar.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Clears every user scalar under one transaction and one undo snapshot. It does not check
        /// CanRemoveAll itself, so callers control when it runs.
        /// </summary>
        private void RemoveAll()
        {
            using (Transaction.On(ResultsScalars))
            using (SaveForUndo())
            {
                ResultsScalars.UserScalars.Clear();
                var description = Resources.ResultsLogUserScalarDeleteAll;
            }
        }

        /// <summary>
        /// Saving failures are reported in a warning box, so the user is told when the file cannot
        /// be written.
        /// </summary>
        private void SaveSpecialScalars()
        {
            using (var saveDialog = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()))
            {
                // The documents path is resolved once so the same folder goes to both the dialog
                // setup and the default-result provider.
                var documentsPath = MainApp.App.Prefs.GetDocumentsPath("Scalars");
                // Raised before the dialog and lowered in the finally, so the count covers any
                // error box and stays balanced if the dialog throws.
                OnModalFormShown();
                try
                {
                    // The first lambda sets up the dialog and the second reads the chosen file
                    // name from it. The third asks the registered default-result provider for a
                    // file name, given the same documents path.
                    var (result, filename) = saveDialog.ShowDialog(
                        dialog =>
                        {
                            dialog.InitialDirectory = documentsPath;
                            // Creates the Scalars folder if it is missing, so the dialog can open
                            // inside it.
                            if (!Directory.Exists(dialog.InitialDirectory)) Directory.CreateDirectory(dialog.InitialDirectory);
                            dialog.Filter = Resources.ScalarsFilter;
                            dialog.FilterIndex = 0;
                            dialog.RestoreDirectory = true;
                        },
                        (res, dlg) => dlg.FileName,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_FormHelper_ModalDialogDefaultResultProvider>()
                            .CommonComponents_FormHelper_ScalarView_ResultsScalarListView_GetFilenameToSaveSpecialScalars(documentsPath));

                    if (result == DialogResult.OK)
                    {
                        try
                        {
                            // Any exception from writing is shown as a warning with its message
                            // and is not passed on.
                            ResultsScalars.SaveSpecialScalars(filename);
                        }
                        catch (Exception ex)
                        {
                            TAMessageBox.Show(
                                MainApp.App.MainForm,
                                "Save Scalars",
                                ex.Message,
                                MessageBoxIcon.Warning);
                        }
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// Works like SaveSpecialScalars but reads a file into ResultsScalars. It does this inside
        /// a transaction on Scalars with an undo snapshot, and shows any failure in a warning box.
        /// </summary>
        private void LoadSpecialScalars()
        {
            using (var loadDialog = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                var documentsPath = MainApp.App.Prefs.GetDocumentsPath("Scalars");
                OnModalFormShown();
                try
                {
                    var (result, filename) = loadDialog.ShowDialog(
                        dialog =>
                        {
                            dialog.InitialDirectory = documentsPath;
                            if (!Directory.Exists(dialog.InitialDirectory)) Directory.CreateDirectory(dialog.InitialDirectory);
                            dialog.Filter = Resources.ScalarsFilter;
                            dialog.FilterIndex = 0;
                            dialog.RestoreDirectory = true;
                        },
                        (res, dlg) => dlg.FileName,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_FormHelper_ModalDialogDefaultResultProvider>()
                            .CommonComponents_FormHelper_ScalarView_ResultsScalarListView_GetFilenameToLoadSpecialScalars(documentsPath));

                    if (result == DialogResult.OK)
                    {
                        try
                        {
                            // A using declaration, so the transaction stays open until the end of
                            // the try block and encloses the undo snapshot and the load.
                            using var t = Transaction.On(Scalars);

                            using (SaveForUndo())
                            {
                                ResultsScalars.LoadSpecialScalars(filename);
                                var description = string.Format(Resources.ResultsLogUserScalarLoad, filename);
                            }
                        }
                        catch (Exception ex)
                        {
                            TAMessageBox.Show(
                                MainApp.App.MainForm,
                                "Load Scalars",
                                ex.Message,
                                MessageBoxIcon.Warning);
                        }
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

        private void OnModalFormShown()
        {
            _activeModalFormCount++;
        }

        private void OnModalFormClosed()
        {
            // The check stops an unmatched close from driving the count below zero.
            if (_activeModalFormCount > 0) _activeModalFormCount--;
        }

        /// <summary>
        /// Sets the enabled state of a command this view knows and returns true. An unknown command
        /// returns false and leaves the item unchanged. Each item is enabled only when
        /// CommandsEnabled and the matching Can* property are both true.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool ret = true;
            switch (mi.MenuCmd)
            {
                case "UserScalarsAdd":
                    mi.Enabled = CommandsEnabled && CanAdd;
                    break;
                case "UserScalarsEditValue":
                    mi.Enabled = CommandsEnabled && CanEditValue;
                    break;
                case "UserScalarsRemove":
                    mi.Enabled = CommandsEnabled && CanRemove;
                    break;
                case "UserScalarsRemoveAll":
                    mi.Enabled = CommandsEnabled && CanRemoveAll;
                    break;
                case "UserScalarsSave":
                    mi.Enabled = CommandsEnabled && CanSave;
                    break;
                case "UserScalarsLoad":
                    mi.Enabled = CommandsEnabled && CanLoad;
                    break;
                default:
                    ret = false;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Runs the action for the same command strings used in TweakMenuItem. It does not check
        /// CommandsEnabled or the Can* properties again, so those take effect only through the
        /// enabled state TweakMenuItem set.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            bool ret = true;
            switch (mi.MenuCmd)
            {
                case "UserScalarsAdd":
                    AddNew();
                    break;
                case "UserScalarsEditValue":
                    EditValue();
                    break;
                case "UserScalarsRemove":
                    Remove();
                    break;
                case "UserScalarsRemoveAll":
                    RemoveAll();
                    break;
                case "UserScalarsSave":
                    SaveSpecialScalars();
                    break;
                case "UserScalarsLoad":
                    LoadSpecialScalars();
                    break;
                default:
                    ret = false;
                    break;
            }

            return ret;
        }

        private void AddLogRecord(ushort messageId, string message)
        {
            var owner = ResultsScalars.Owner;
            string zoneName = string.Empty;
            IResultsDoc results = null;

            switch (owner)
            {
                case IResultsZone zone:
                    zoneName = zone.Name;
                    results = zone.File.Doc;
                    break;
                case IResultsFile data:
                    results = data.Doc;
                    break;
            }

            results?.AddResultsLogRecord(ResultsLogItemType.Information, messageId, message, zoneName);
        }

        /// <summary>
        /// Builds a label from the scalar's displayable name, optionally a formatted value, and its
        /// units in brackets. For example, a name of Depth with units m and withValue false gives
        /// "Depth (m)".
        /// </summary>
        private string GetDescriptor(Guid scalarId, bool withValue)
        {
            var scalar = ResultsScalars.UserScalars[scalarId];
            var desc = scalar.DisplayableName;
            if (withValue)
            {
                string value = "";

                if (scalar.IsNumeric)
                {
                    // A numeric scalar with a known variable is formatted through that variable
                    // and this view's Preferences.
                    var variable = VariablesManager.Instance.FindVariable(scalar.VariableId);
                    if (variable != null)
                    {
                        value = variable.Format(scalar.GetDouble(), Preferences, null);
                    }
                    else if (scalar.IsDisplayable)
                    {
                        switch (scalar.StorageType)
                        {
                            case ValueStorageType.String:
                                var d = scalar.GetDouble();
                                value = d.ToString();
                                break;
                            case ValueStorageType.Double:
                                value = scalar.ToString();
                                break;
                            default:
                                value = "ERROR";
                                break;
                        }
                    }
                }
                else
                {
                    value = scalar.GetString();
                }
                desc += " " + value;
            }
            if (!string.IsNullOrEmpty(scalar.DisplayableUnits))
            {
                desc += " (" + scalar.DisplayableUnits + ")";
            }

            return desc;
        }

        /// <summary>
        /// Selects column 0 of the last row, where AddPromptRowAtEnd places the prompt row, then
        /// refreshes and starts editing. The name typed there reaches OnEditCompleted as a new
        /// scalar.
        /// </summary>
        private void AddNew()
        {
            CellSelected = new Point(0, LightData.Count - 1);
            RefreshSpreadsheet();
            StartEdit(true);
        }

        private void EditValue()
        {
            // Column 1 is the value column, the one whose tooltip is NumericValue. IndexOf gives
            // -1 when the selection is not in LightData.
            CellSelected = new Point(1, LightData.IndexOf(SelectedRowObject()));
            StartEdit();
        }

        /// <summary>
        /// Compares names exactly and keeps looping after a match. If several rows share the name,
        /// the last one ends up selected; if none match, the selection is unchanged.
        /// </summary>
        public void HighlightName(string name)
        {
            foreach (var item in LightData)
            {
                if (item is ScalarWrapper scalar)
                {
                    if (scalar.GetName() == name)
                    {
                        CellSelected = new Point(0, LightData.IndexOf(scalar));
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list holding only the ScalarWrapper rows of LightData.
        /// </summary>
        public List<ScalarWrapper> GetScalars()
        {
            return LightData.OfType<ScalarWrapper>().ToList();
        }

        /// <summary>
        /// Suppresses the whole menu when the value column cannot be edited. Otherwise each item is
        /// re-enabled on every opening from the current selection, CanModify, CanSave and CanLoad.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (!AllowEditingValueColumn)
            {
                e.Cancel = true;
                return;
            }

            saveToolStripMenuItem.Enabled = CanSave;
            loadToolStripMenuItem.Enabled = CanLoad;

            var scalarWrapper = SelectedRowObject() as ScalarWrapper;
            editValueToolStripMenuItem.Enabled = scalarWrapper != null && CanModify;
            removeToolStripMenuItem.Enabled = scalarWrapper != null && CanModify;
            removeAllToolStripMenuItem.Enabled = RowCount > 0 && CanModify;
            addNewToolStripMenuItem.Enabled = CanModify;
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Remove();
        }

        private void removeAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveAll();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveSpecialScalars();
        }

        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadSpecialScalars();
        }

        private void addNewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNew();
        }

        private void editValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditValue();
        }

        /// <summary>
        /// Runs when an in-place edit ends. A row that is not a ScalarWrapper is treated as new, so
        /// its text becomes the name of a scalar with value 1. For an existing scalar, column 0
        /// renames it and any other column passes the text to the wrapper.
        /// </summary>
        private void OnEditCompleted(IObjectList item, int columnChanged, int itemIndex)
        {
            var scalarWrapper = LightData[itemIndex] as ScalarWrapper;
            var newIsNew = scalarWrapper == null;
            var text = item.GetColumnObjectData(columnChanged) as string;
            if (newIsNew)
            {
                AddUserScalar(text, _defaultValue.ToString());
                return;
            }

            var scalarId = scalarWrapper.Scalar.Id;
            Scalar scalar = scalarWrapper.Scalar;

            if (columnChanged == 0)
            {
                // The comparison ignores case, so changing only the case, for example "depth" to
                // "Depth", does nothing. A real rename removes the scalar and adds it again inside
                // one transaction.
                if (text.ToLower() != scalar.DisplayableName.ToLower())
                {
                    // The value is read before the removal so the scalar added again keeps it.
                    var value = scalar.GetDouble();
                    using (Transaction.On(ResultsScalars))
                    {
                        ResultsScalars.UserScalars.Remove(scalarId);
                        AddUserScalar(text, value.ToString());
                    }
                }
            }
            else
            {
                scalarWrapper.SetColumnObjectData(columnChanged, text);
            }
        }

        protected override IObjectList GetColumn0Item(IObjectList data)
        {
            return new LightListObjectArrayItem(1);
        }

        /// <summary>
        /// Column 1 always shows the numeric-value hint. Other columns use the base tooltip.
        /// </summary>
        protected override string GetToolTip(LightListViewHeader lightHeader, IObjectList data, int x, int y)
        {
            if (x == 1) return Resources.NumericValue;

            return base.GetToolTip(lightHeader, data, x, y);
        }

        /// <summary>
        /// Deletes only when the selected cell is in the name column. Delete requests from the
        /// value column are ignored.
        /// </summary>
        public void OnRequestDeleteRow(object sender, EventArgs e)
        {
            if (CellSelected.X == 0)
            {
                Remove();
            }
        }

        protected override void DisposeMain(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            // Handlers are unsubscribed only on explicit disposal. The base call and setting the
            // flag happen in both cases.
            if (isDisposing)
            {
                // Dispose managed resources
                EditCompleted -= OnEditCompleted;
                RequestDeleteRow -= OnRequestDeleteRow;
            }

            // dispose base class
            base.DisposeMain(isDisposing);

            _alreadyDisposed = true;
        }

        /// <summary>
        /// Writes the current ResultsScalars into a new memory stream, left positioned at its end,
        /// which the caller owns. If writing fails, the stream is disposed and null is returned,
        /// which callers' using blocks accept without error.
        /// </summary>
        public MemoryStream SaveForUndo()
        {
            var s = new MemoryStream();
            try
            {
                // leaveOpen is true so disposing the writers does not close the stream being
                // returned.
                using (var w = new BinaryWriter(s, new System.Text.UTF8Encoding(), true))
                using (var writer = new LegacyTriFileFormatWriter(w, true))
                {
                    ResultsScalars.Write(writer, null);
                }

                return s;
            }
            catch
            {
                s.Dispose();
                return null;
            }
        }

        #region Component Designer generated code

        private IContainer components = null;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem loadToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem editValueToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem removeAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem addNewToolStripMenuItem;

        /// <summary>
        /// Disposes the designer container, which owns the context menu, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu in this order: add, edit value, remove, remove all, load, save,
        /// with separators in between. Each Click is wired to its handler and texts come from
        /// resources. AddPromptRowAtEnd adds the trailing entry row.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ResultsScalarListView));
            contextMenuStrip1 = new ContextMenuStrip(components);
            addNewToolStripMenuItem = new ToolStripMenuItem();
            editValueToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            removeToolStripMenuItem = new ToolStripMenuItem();
            removeAllToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            loadToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[]
            {
                addNewToolStripMenuItem,
                editValueToolStripMenuItem,
                toolStripSeparator1,
                removeToolStripMenuItem,
                removeAllToolStripMenuItem,
                toolStripSeparator2,
                loadToolStripMenuItem,
                saveToolStripMenuItem
            });
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            contextMenuStrip1.Opening += contextMenuStrip1_Opening;
            // 
            // addNewToolStripMenuItem
            // 
            addNewToolStripMenuItem.Name = "addNewToolStripMenuItem";
            resources.ApplyResources(addNewToolStripMenuItem, "addNewToolStripMenuItem");
            addNewToolStripMenuItem.Click += addNewToolStripMenuItem_Click;
            // 
            // editValueToolStripMenuItem
            // 
            editValueToolStripMenuItem.Name = "editValueToolStripMenuItem";
            resources.ApplyResources(editValueToolStripMenuItem, "editValueToolStripMenuItem");
            editValueToolStripMenuItem.Click += editValueToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // removeToolStripMenuItem
            // 
            removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(removeToolStripMenuItem, "removeToolStripMenuItem");
            removeToolStripMenuItem.Click += removeToolStripMenuItem_Click;
            // 
            // removeAllToolStripMenuItem
            // 
            removeAllToolStripMenuItem.Name = "removeAllToolStripMenuItem";
            resources.ApplyResources(removeAllToolStripMenuItem, "removeAllToolStripMenuItem");
            removeAllToolStripMenuItem.Click += removeAllToolStripMenuItem_Click;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");
            // 
            // loadToolStripMenuItem
            // 
            loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            resources.ApplyResources(loadToolStripMenuItem, "loadToolStripMenuItem");
            loadToolStripMenuItem.Click += loadToolStripMenuItem_Click;
            // 
            // saveToolStripMenuItem
            // 
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(saveToolStripMenuItem, "saveToolStripMenuItem");
            saveToolStripMenuItem.Click += saveToolStripMenuItem_Click;
            // 
            // ResultsScalarListView
            // 
            AddPromptRowAtEnd = true;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ResultsScalarListView";
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
