namespace Trios.ToolWindows
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Properties;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;
    using System.ComponentModel;
    using System.Drawing;
    using CalroVex.CommonComponents.ResultsHandler;

    /// <summary>
    /// Displays the user variable
    /// </summary>
    public partial class UserVariablePanel
    {
        #region Fields

        private static string _importDirectory = MainApp.App.Prefs.GetDocumentsPath("UserDefinedVariables");

        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="UserVariablePanel"/> class.
        /// </summary>
        /// <remarks>
        /// Use constructor to assign it to the TabbedMdiHost panel.
        /// </remarks>
        public UserVariablePanel()
        {
            InitializeComponent();
            //add the OnChanged event handler to update the variables panel
            VariablesManager.Instance.Events.OnChanged += OnVariablesChanged;
        }

        #endregion

        /// <summary>
        /// Displays the user variables stored in the variables manager collection to the data grid
        /// </summary>
        public void DisplayGlobalUserVariables()
        {
            dataGridViewVariables.Rows.Clear();

            VariableCollection variables = VariablesManager.Instance.GetVariables(VariableType.UserDefined);
            foreach ( Variable variable in variables )
            {
                UserDefinedVariable userVariable = variable as UserDefinedVariable;
                if ( userVariable != null && userVariable.IsGlobal )
                {
                    FillRow(userVariable);
                }
            }

            // save the variables to disk to ensure that the current variables are written to the
            // configuration file in the event of a crash
            Exception exception;
            if (!VariablesManager.Instance.SaveGlobalUserVariables(out exception))
            {
                if (!_failToSaveNotified)
                {
                    CalroVex.Utils.MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                        (ushort)EventCode.FailtToSaveGlobalUserVariablesEventCode,
                        Resources.FailSaveGlobalUserVariables, exception, true, false);
                    _failToSaveNotified = true;
                }
            }

            //add the new variable prompt row
            var row = dataGridViewVariables.Rows[dataGridViewVariables.RowCount - 1];
            row.SetValues(new object[] { null, Resources.UserVariablePanel_EmptyRowPrompt, string.Empty, string.Empty });
        }

        /// <summary>
        /// Fill the data grid line with the user defined variable
        /// </summary>
        /// <param name="userVariable">The user defined variable</param>
        private void FillRow(UserDefinedVariable userVariable)
        {
            //fill the row
            var newRow = new object[] { null, userVariable.Name, userVariable.Units, userVariable.GetEquationToDisplay() };
            var row = dataGridViewVariables.Rows[dataGridViewVariables.Rows.Add()];
            row.Tag = userVariable;
            row.SetValues(newRow);
        }

        /// <summary>
        /// Invokes the variable dialog with the variable for editing, and if OK is pressed, the resulting
        /// variable is added/updated, the variables panel updated, and the active document updated/redrawn if necessary.
        /// </summary>
        /// <param name="variable">The variable.  If null, creates a new UserDefinedVariable.</param>
        private void DisplayVariableAndRedraw(UserDefinedVariable variable)
        {
            var tab = EuphylliaAppWrap.Instance.ActiveView as Trios.DocTabs.SpreadTab;
            if (tab != null)
            {
                IAppViewZoneSettings dataSettings = tab.Settings.DataSettings as IAppViewZoneSettings;
                IResultsDoc resultsDoc = EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc;
                IVariablePreferences preferences = EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences;
                if ( dataSettings != null && resultsDoc != null && dataSettings.ZoneCount > 0 )
                {
                    ResultsMatrix matrix = resultsDoc.GetZone(dataSettings.GetZone(0) ).Matrix;
                    using ( var wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm( new Dialogs.UserVariablesForm(variable, true, preferences, matrix) ) )
                    {
                        DialogResult dialog = wrapper.ShowDialog( EuphylliaAppWrap.Instance.MainForm,
                            () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().ToolWindows_UserVariablePanel_PromptDisplayVariableAndRedraw(variable, preferences, matrix) );
                        if ( dialog == DialogResult.OK )
                        {
                            DisplayGlobalUserVariables();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when user variables in the full app change, so that the User Variables pane can update appropriately
        /// If the object must set properties in the UI, then it must get
        /// marshaled onto the UI thread.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="multipleEventArgs">The multiple event args.</param>
        private void OnVariablesChanged(object sender, CalroVex.CommonComponents.General.MultipleEventArgs multipleEventArgs)
        {
            if ( MainApp.App.MainForm.InvokeRequired )
            {
                // We're inside of an event handler that may be used on any thread.
                MainApp.App.MainForm.BeginInvoke( new ThreadSafeOnVariablesChanged( OnVariablesChanged ), new object[] { sender, multipleEventArgs } );
            }
            else
            {
                if ( !_ignoreChangesToVariables )
                {
                    DisplayGlobalUserVariables();
                }
            }
        }

        /// <summary>
        /// Update the global user variable when a row is double clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dataGridViewVariables_CellDoubleClick( object sender, DataGridViewCellEventArgs e )
        {
            if ( e.RowIndex >= 0 && e.RowIndex < dataGridViewVariables.RowCount && e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewVariables.ColumnCount )
            {
                UserDefinedVariable userDefinedVariable = dataGridViewVariables.Rows[e.RowIndex].Tag as UserDefinedVariable;
                DisplayVariableAndRedraw( userDefinedVariable );
            }
        }

        /// <summary>
        /// Copies the variable
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemCopy_Click( object sender, EventArgs e )
        {
            UserDefinedVariable userDefinedVariable = _rowsToActOn[0].Tag as UserDefinedVariable;
            if ( userDefinedVariable != null )
            {
                //Make a copy of the userdefined variable, core, and calcs
                UserDefinedVariable newVariable = userDefinedVariable.Clone( CloneId.None, Variable.CloneUnitType.OriginalUnitSystem ) as UserDefinedVariable;
                newVariable.Name = string.Format( "{0} Copy", newVariable.Name );

                DisplayVariableAndRedraw( newVariable );
            }
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemDelete_Click( object sender, EventArgs e )
        {
            foreach ( DataGridViewRow selectedRow in _rowsToActOn )
            {
                UserDefinedVariable userDefinedVariable = selectedRow.Tag as UserDefinedVariable;
                if ( userDefinedVariable != null )
                {
                    userDefinedVariable.IsGlobal = false;
                }
            }

            DisplayGlobalUserVariables();
        }

        private void toolStripMenuItemNew_Click(object sender, EventArgs e)
        {
            DisplayVariableAndRedraw( null );
        }

        /// <summary>
        /// Inserts the variables into the spreadsheet
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemInsert_Click( object sender, EventArgs e )
        {
            foreach ( DataGridViewRow selectedRow in _rowsToActOn )
            {
                UserDefinedVariable userDefinedVariable = selectedRow.Tag as UserDefinedVariable;
                if ( userDefinedVariable != null )
                {
                    DocTabs.SpreadTab tab = EuphylliaAppWrap.Instance.ActiveView as Trios.DocTabs.SpreadTab;
                    if ( tab != null )
                    {
                        tab.InsertUserColumn( userDefinedVariable.Id, -1, -1 );
                    }
                }
            }
        }

        /// <summary>
        /// Initialized the variables to act on
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DataGridViewCellMouseEventArgs"/> instance containing the event data.</param>
        private void dataGridViewVariables_CellMouseDown( object sender, DataGridViewCellMouseEventArgs e )
        {
            _rowsToActOn.Clear();
            if ( dataGridViewVariables.SelectedRows.Count > 0 )
            {
                foreach ( DataGridViewRow row in dataGridViewVariables.SelectedRows )
                    _rowsToActOn.Add( row );
            }
            else
            {
                if ( e.RowIndex >= 0 && e.RowIndex < dataGridViewVariables.RowCount )
                {
                    _rowsToActOn.Add( dataGridViewVariables.Rows[e.RowIndex] );
                }
            }
        }

        /// <summary>
        /// Opens the variable dialog to edit the selected variable
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemEdit_Click( object sender, EventArgs e )
        {
            UserDefinedVariable userDefinedVariable = _rowsToActOn[0].Tag as UserDefinedVariable;
            if ( userDefinedVariable != null )
            {
                DisplayVariableAndRedraw( userDefinedVariable );
            }
        }

        /// <summary>
        /// Imports the user variables
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemImport_Click( object sender, EventArgs e )
        {
            if ( !System.IO.Directory.Exists( _importDirectory ) )
            {
                try { System.IO.Directory.CreateDirectory( _importDirectory ); }
                catch { }
            }

            OpenFileDialog importDialog = new OpenFileDialog();
            importDialog.Title = Resources.ImportUserVariables;
            importDialog.InitialDirectory = _importDirectory;
            importDialog.Filter = Resources.UserVariablesFileFilter;
            importDialog.FilterIndex = 0;
            importDialog.RestoreDirectory = true;
            DialogResult result;
            string fileName;
            using(var wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(importDialog))
            {
                (result, fileName) = wrapper.ShowDialog((res, dlg) => dlg.FileName,
                    () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().ToolWindows_UserVariablePanel_PromptImportUserVariables(_importDirectory));
            }
            if ( result == DialogResult.OK )
            {
                _importDirectory = System.IO.Path.GetDirectoryName( fileName );
                if ( !string.IsNullOrWhiteSpace( fileName ) && System.IO.File.Exists( fileName ) )
                {
                    Exception exception;
                    VariableCollection variables;
                    if ( !VariablesManager.Instance.LoadVariables( fileName, out variables, out exception ) )
                    {
                        CalroVex.Utils.MainAppNotify.NotifyDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.DataFileError,
                            (ushort)EventCode.FailtToImportUserVariablesEventCode,
                            string.Format( Resources.FailImportUserVariables, fileName, exception.Message), exception );
                    }
                    else
                    {
                        _ignoreChangesToVariables = true;
                        foreach ( Variable variable in variables )
                        {
                            if ( VariablesManager.Instance.FindVariable( variable.Id ) == null )
                            {
                                VariablesManager.Instance.AddVariable( variable );
                            }
                            else
                            {
                                VariablesManager.Instance.UpdateVariable( variable, VariablesManager.ForceUpdateId.Force, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences );
                            }
                        }
                        _ignoreChangesToVariables = false;
                        DisplayGlobalUserVariables();
                    }
                }
            }
        }


        /// <summary>
        /// Export variables to a file
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemExport_Click( object sender, EventArgs e )
        {
            if ( !System.IO.Directory.Exists( _importDirectory ) )
            {
                try { System.IO.Directory.CreateDirectory( _importDirectory ); }
                catch { }
            }

            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Title = Resources.ImportUserVariables;
            saveDialog.InitialDirectory = _importDirectory;
            saveDialog.Filter = Resources.UserVariablesFileFilter;
            saveDialog.FilterIndex = 0;
            saveDialog.RestoreDirectory = true;
            using(var wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(saveDialog))
            {
                var (result, fileName) = wrapper.ShowDialog((res, dlg) => dlg.FileName,
                    () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().ToolWindows_UserVariablePanel_PromptExportUserVariables(_importDirectory));
                if(result == DialogResult.OK)
                {
                    _importDirectory = System.IO.Path.GetDirectoryName( fileName );
                    try
                    {
                        System.IO.File.Copy( VariablesManager.Instance.GlobalUserVariablesFileName, fileName, true );
                    }
                    catch ( Exception ex )
                    {
                        CalroVex.Utils.MainAppNotify.NotifyDialog( CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.DataFileError,
                            (ushort)EventCode.FailtToImportUserVariablesEventCode,
                            string.Format( Resources.FailExportUserVariables, fileName, ex.Message), ex );
                    }
                }
            }
        }

        /// <summary>
        /// Deletes all variables
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void deleteAllToolStripMenuItem_Click( object sender, EventArgs e )
        {
            if ( TAMessageBox.Show( "Delete all user variables?", "CalroVex TRIOS", MessageBoxButtons.YesNo, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_ToolWindows_UserVariablePanel_PromptDeleteAllVariable(), MessageBoxIcon.Asterisk) == DialogResult.Yes )
            {
                _ignoreChangesToVariables = true;
                foreach ( DataGridViewRow row in dataGridViewVariables.Rows )
                {
                    UserDefinedVariable userDefinedVariable = row.Tag as UserDefinedVariable;
                    if ( userDefinedVariable != null )
                    {
                        userDefinedVariable.IsGlobal = false;
                    }
                }

                _ignoreChangesToVariables = false;
                DisplayGlobalUserVariables();
            }
        }

        /// <summary>
        /// Configure the menus based on the users selection
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void contextMenuStrip1_Opening( object sender, CancelEventArgs e )
        {
            bool hasSingleRowSelection = (_rowsToActOn.Count == 1 && _rowsToActOn[0].Tag != null);
            bool hasSelection = (_rowsToActOn.Count > 0 && _rowsToActOn[0].Tag != null);

            toolStripMenuItemCopy.Visible = hasSingleRowSelection;
            toolStripMenuItemEdit.Visible = hasSingleRowSelection; 
            toolStripMenuItemDelete.Visible = hasSelection;
            toolStripMenuItemInsert.Visible = hasSelection;

            toolStripMenuItemNew.Visible = true;
        }   

        /// <summary>
        /// Handles the EnabledChanged event of the UserVariablePanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void UserVariablePanel_EnabledChanged(object sender, EventArgs e)
        {
            if ( !this.Enabled )
            {
                dataGridViewVariables.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
                dataGridViewVariables.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
                dataGridViewVariables.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
                dataGridViewVariables.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
                dataGridViewVariables.CurrentCell = null;
                dataGridViewVariables.ReadOnly = true;
                dataGridViewVariables.EnableHeadersVisualStyles = false;
            }
            else
            {
                dataGridViewVariables.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
                dataGridViewVariables.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
                dataGridViewVariables.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
                dataGridViewVariables.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
                dataGridViewVariables.ReadOnly = false;
                dataGridViewVariables.EnableHeadersVisualStyles = true;
            }
        }

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                VariablesManager.Instance.Events.OnChanged -= OnVariablesChanged;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridViewVariables;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNew;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemInsert;
        private System.Windows.Forms.DataGridViewImageColumn GlobalType;
        private System.Windows.Forms.DataGridViewTextBoxColumn EqnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitsCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn Equation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImport;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExport;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserVariablePanel));
            this.dataGridViewVariables = new System.Windows.Forms.DataGridView();
            this.GlobalType = new System.Windows.Forms.DataGridViewImageColumn();
            this.EqnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitsCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Equation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVariables)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewVariables
            // 
            this.dataGridViewVariables.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridViewVariables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewVariables.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.GlobalType,
            this.EqnName,
            this.UnitsCol,
            this.Equation});
            this.dataGridViewVariables.ContextMenuStrip = this.contextMenuStrip1;
            resources.ApplyResources(this.dataGridViewVariables, "dataGridViewVariables");
            this.dataGridViewVariables.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewVariables.Name = "dataGridViewVariables";
            this.toolTip1.SetToolTip(this.dataGridViewVariables, resources.GetString("dataGridViewVariables.ToolTip"));
            this.dataGridViewVariables.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewVariables_CellDoubleClick);
            this.dataGridViewVariables.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewVariables_CellMouseDown);
            // 
            // GlobalType
            // 
            resources.ApplyResources(this.GlobalType, "GlobalType");
            this.GlobalType.Image = global::Trios.Properties.Resources.Earth;
            this.GlobalType.Name = "GlobalType";
            // 
            // EqnName
            // 
            resources.ApplyResources(this.EqnName, "EqnName");
            this.EqnName.Name = "EqnName";
            // 
            // UnitsCol
            // 
            resources.ApplyResources(this.UnitsCol, "UnitsCol");
            this.UnitsCol.Name = "UnitsCol";
            // 
            // Equation
            // 
            this.Equation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Equation, "Equation");
            this.Equation.Name = "Equation";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEdit,
            this.toolStripMenuItemInsert,
            this.toolStripMenuItemDelete,
            this.deleteAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.toolStripMenuItemNew,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItem1,
            this.toolStripMenuItemImport,
            this.toolStripMenuItemExport});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItemEdit
            // 
            this.toolStripMenuItemEdit.Name = "toolStripMenuItemEdit";
            resources.ApplyResources(this.toolStripMenuItemEdit, "toolStripMenuItemEdit");
            this.toolStripMenuItemEdit.Click += new System.EventHandler(this.toolStripMenuItemEdit_Click);
            // 
            // toolStripMenuItemInsert
            // 
            this.toolStripMenuItemInsert.Name = "toolStripMenuItemInsert";
            resources.ApplyResources(this.toolStripMenuItemInsert, "toolStripMenuItemInsert");
            this.toolStripMenuItemInsert.Click += new System.EventHandler(this.toolStripMenuItemInsert_Click);
            // 
            // toolStripMenuItemDelete
            // 
            this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
            resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
            this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            resources.ApplyResources(this.deleteAllToolStripMenuItem, "deleteAllToolStripMenuItem");
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemNew
            // 
            this.toolStripMenuItemNew.Name = "toolStripMenuItemNew";
            resources.ApplyResources(this.toolStripMenuItemNew, "toolStripMenuItemNew");
            this.toolStripMenuItemNew.Click += new System.EventHandler(this.toolStripMenuItemNew_Click);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItemImport
            // 
            this.toolStripMenuItemImport.Name = "toolStripMenuItemImport";
            resources.ApplyResources(this.toolStripMenuItemImport, "toolStripMenuItemImport");
            this.toolStripMenuItemImport.Click += new System.EventHandler(this.toolStripMenuItemImport_Click);
            // 
            // toolStripMenuItemExport
            // 
            this.toolStripMenuItemExport.Name = "toolStripMenuItemExport";
            resources.ApplyResources(this.toolStripMenuItemExport, "toolStripMenuItemExport");
            this.toolStripMenuItemExport.Click += new System.EventHandler(this.toolStripMenuItemExport_Click);
            // 
            // UserVariablePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.dataGridViewVariables);
            this.Name = "UserVariablePanel";
            this.EnabledChanged += new System.EventHandler(this.UserVariablePanel_EnabledChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVariables)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
